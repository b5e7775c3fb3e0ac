/*
 * A MonoBehaviour with empty Start and Update hooks, so it adds no behaviour.
 */
using UnityEngine;

namespace BrireLor
{
    public class CameraMountManager : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
