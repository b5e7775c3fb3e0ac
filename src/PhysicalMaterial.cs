using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// What a weapon is made of. Empty component with no behaviour yet.
    /// </summary>
    public class PhysicalMaterial : MonoBehaviour
    {
    }
}
