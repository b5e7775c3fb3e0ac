using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Picks what the player is looking at. Empty component with no behaviour yet.
    /// </summary>
    public class Selector : MonoBehaviour
    {
    }
}
