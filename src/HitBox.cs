using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// A region of a weapon that deals hits while Active; Technique turns it on when its effect
    /// fires.
    /// </summary>
    public class HitBox : MonoBehaviour
    {
        public bool Active;
    }
}
