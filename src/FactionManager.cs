using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// An actor's factions. Empty component with no behaviour yet.
    /// </summary>
    public class FactionManager : MonoBehaviour
    {
    }
}
