/*
 * Marks a spot that Motor.StartUsingStation snaps an actor to, supplying the anchor transform, the
 * animator mount ID and the events invoked on mount and dismount.
 */
using BrireLor;
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Station : MonoBehaviour
    {
        #region Fields

        public Transform MountingAnchor;
        public int MountingAnimationID;

        public UnityEvent StartMounting;
        public UnityEvent EndMounting;

        public int CameraX;

        public int CameraY;

        #endregion

        #region Methods

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        #endregion
    }
}
