using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// An actor's awareness of threats. Empty component with no behaviour yet.
    /// </summary>
    public class ThreatAwareness : MonoBehaviour
    {
    }
}
