using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// Holds the actor the player controls.
    /// </summary>
    public class RuntimeManager : MonoBehaviour
    {
        public GameObject PlayerActorInstance;
    }
}
