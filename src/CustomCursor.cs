/*
 * A MonoBehaviour whose Start and Update hooks are empty and add no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    public class CustomCursor : MonoBehaviour
    {
        void Start()
        {
            
        }

        void Update()
        {

        }
    }
}
