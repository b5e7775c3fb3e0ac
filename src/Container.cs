using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Items held by a container WorldObject. Parallel lists, like the inventory in Statistics:
    /// ItemQuantities gives the count of the item ID at the same index.
    /// </summary>
    public class Container : MonoBehaviour
    {
        public List<int> ItemIDs;
        public List<int> ItemQuantities;
    }
}
