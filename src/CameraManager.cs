/*
 * Positions the active camera each frame and chooses which mount transform it follows.
 * RotateHorizontal and RotateVertical either add to the first-person angles CameraX and CameraY
 * or, in third person, leave a one-frame angle in orbitX and orbitY. LateUpdate applies that angle
 * to two orbit offset vectors and then clears it, so orbiting lasts only while these methods keep
 * being called. SwitchCamera steps activeCameraIndex through first person, the right, center and
 * left mounts, then the auto and station mount lists, setting ActiveMount and parenting the camera
 * to it. LateUpdate also eases the bracket, arm and camera toward ActiveMount, or snaps them onto
 * it once they are too far away.
 */
using UnityEngine;
using System;

namespace BrireLor
{
    public class CameraManager : MonoBehaviour
    {
        public RuntimeManager RuntimeManager;
        public Motor Motor;
        public GameObject ActiveCamera;
        public float CameraZoom = 1.0f;
        public bool FirstPersonActive;
        public Transform CameraTarget;

        public GameObject CameraMountingBracket;
        public GameObject CameraExtendingArm;

        public Transform ActiveMount;
        public Transform MenuMount;
        public Transform FirstPersonMount;

        public Transform LeftMount;
        public Transform RightMount;
        public Transform CenterMount;
        /// <summary>
        /// SwitchCamera reaches these after the four fixed slots, so index 4 selects AutoMounts[0].
        /// </summary>
        public System.Collections.Generic.List<Transform> AutoMounts;
        /// <summary>
        /// These follow AutoMounts in the cycle; with two auto mounts, index 6 selects
        /// StationMounts[0].
        /// </summary>
        public System.Collections.Generic.List<Transform> StationMounts;

        public GameObject[] NonPlayerCameras;

        /// <summary>
        /// Degrees per second for each unit of input; at 200 and a 60 fps frame of about 0.0167 s,
        /// full input turns about 3.3 degrees.
        /// </summary>
        public float speedX = 200.0f;
        public float speedY = 100.0f;

        public float maxX = 90.0f;
        public float maxY = 90.0f;

        public float firstPersonMinY = -80.0f;
        /// <summary>
        /// RotateVertical uses this as the limit on both sides of zero, so CameraY is held near
        /// plus or minus 90.
        /// </summary>
        public float firstPersonMaxY = 90.0f;
        public float firstPersonMinX = 90.0f;
        public float firstPersonMaxX = 90.0f;

        /// <summary>
        /// First-person yaw and pitch in degrees, built up by the Rotate methods and added into the
        /// camera rotation in LateUpdate.
        /// </summary>
        public float CameraX;
        public float CameraY;
        public float CameraXOffset;
        public float CameraYOffset;

        public float lerpSpeed = 3.5f;
        public float lerpStopDistanceThreshold = 0.01f;

        public bool lerping;
        public Vector3 lerpStartPosition;
        public Vector3 lerpTargetPosition;
        public float lerpStartTime;
        public float lerpDistance;
        /// <summary>
        /// LateUpdate follows ActiveMount only while this is positive, and only once the bracket is
        /// farther than this from the mount.
        /// </summary>
        public float focusRadius = 1.0f;
        public float focusCentering = 0.5f;
        
        /// <summary>
        /// Beyond this distance LateUpdate stops easing and snaps the bracket, arm and camera
        /// straight onto ActiveMount.
        /// </summary>
        public float focusMaximumDistance = 10.0f;
        public float minZoom = 2f;

        /// <summary>
        /// One-frame orbit angles in degrees, written by the Rotate methods and reset by LateUpdate
        /// after use.
        /// </summary>
        public float orbitX = 0f;
        public float orbitY = 0f;    

		public bool shouldRealign = false;

        /// <summary>
        /// Offsets from CameraTarget: the x offset turns about world up and the y offset about
        /// world right, and their sum places the camera.
        /// </summary>
        private Vector3 xOrbitOffset;     
        private Vector3 yOrbitOffset;
        private bool rotatingX = false;
        private bool rotatingY = false;
        
        private int activeCameraIndex = 0;

        void Start()
        {
            // Adds a half turn to the first-person yaw, because LateUpdate sums CameraXOffset with
            // CameraX.
            CameraXOffset = 180;
            // With CameraZoom at 1, both offsets start at (0, 1.5, 4), and since they are summed
            // the camera first sits at (0, 3, 8) from the target.
            xOrbitOffset = new Vector3(0f, 1.5f, CameraZoom * 4);
            yOrbitOffset = new Vector3(0f, 1.5f, CameraZoom * 4);
        }

        void Update()
        {
            // Cleared at the start of each frame, so the flags show only Rotate calls made since
            // this Update ran.
            rotatingX = false;
            rotatingY = false;
        }

        void LateUpdate()
        {
            if (focusRadius > 0f)
            {
                // The bracket-to-mount distance picks one of three cases: within focusRadius
                // nothing moves, up to focusMaximumDistance the bracket eases in, and beyond that
                // everything snaps.
                float distance = Vector3.Distance(CameraMountingBracket.transform.position, ActiveMount.transform.position);
                if (distance > focusRadius)
                {
                    if (distance < focusMaximumDistance)
                    {
                        // With a lerp fraction of focusRadius / distance, the bracket closes
                        // exactly focusRadius units per frame; with a radius of 1 and a distance
                        // of 4, t is 0.25 and it ends 3 units away.
                        CameraMountingBracket.transform.position = Vector3.Lerp(CameraMountingBracket.transform.position, ActiveMount.transform.position, focusRadius / distance);
                        CameraExtendingArm.transform.position = CameraMountingBracket.transform.position;
                        ActiveCamera.transform.position = CameraExtendingArm.transform.position;
                        ActiveCamera.transform.rotation = Quaternion.Euler(ActiveMount.rotation.y + CameraY, ActiveMount.rotation.x + CameraX + CameraXOffset, ActiveMount.rotation.z);
                    }
                    else
                    {
                        CameraMountingBracket.transform.rotation = ActiveMount.transform.rotation;
                        CameraMountingBracket.transform.position = ActiveMount.transform.position;
                        CameraExtendingArm.transform.rotation = CameraMountingBracket.transform.rotation;
                        CameraExtendingArm.transform.position = CameraMountingBracket.transform.position;
                        ActiveCamera.transform.rotation = CameraExtendingArm.transform.rotation;
                        ActiveCamera.transform.position = CameraExtendingArm.transform.position;
                    }
                }
            }

            // The Rotate methods already scale orbitX and orbitY by speed, so they are degrees;
            // once applied they are cleared, so the camera stops when the stick is let go.
            xOrbitOffset = Quaternion.AngleAxis(orbitX, Vector3.up) * xOrbitOffset;
            yOrbitOffset = Quaternion.AngleAxis(orbitY, Vector3.right) * yOrbitOffset;
            orbitX = 0f;
            orbitY = 0f;
            
            // This runs after the focus code, so the orbit position overrides where that code
            // placed the camera; LookAt then aims at the target.
            ActiveCamera.transform.position = CameraTarget.transform.position + xOrbitOffset + yOrbitOffset;
            ActiveCamera.transform.LookAt(CameraTarget.transform.position);
            
            Debug.Log($"xOrbitOffset - {xOrbitOffset} / yOrbitOffset - {yOrbitOffset} - orbitX - {orbitX} / orbitY - {orbitY}");
        }

        public void SwitchActiveCamera(Camera targetCamera)
        {
 
        }

        public void ZoomIn()
        {

        }

        public void ZoomOut(bool request = true)
        {

        }

        public void ResetCameraPosition()
        {

        }

        public void RotateHorizontal(float amount)
        {
            rotatingX = true;
            if(FirstPersonActive)
            {
                // CameraX keeps accumulating while it lies within plus or minus firstPersonMaxX;
                // once a step carries it past, the next call pulls it back to one degree inside,
                // so 91 becomes 89.
                if((CameraX > 0 && CameraX <= firstPersonMaxX) || (CameraX < 0 && CameraX >= -firstPersonMaxX) || CameraX == 0)
                {
                    // First-person turning uses scaled time and stops when Time.timeScale is zero,
                    // while the orbit branch uses unscaled time and keeps turning during a pause.
                    CameraX += amount * Time.deltaTime * speedX;
                }
                else
                {
                    CameraX = (CameraX > 0 ? 1 : -1) * (firstPersonMaxX - 1);
                }
            }
            else
            {
                orbitX = amount * Time.unscaledDeltaTime * speedX;
            }
        }

        public void RotateVertical(float amount)
        {
            rotatingY = true;
            if(FirstPersonActive)
            {
                if((CameraY > 0 && CameraY <= firstPersonMaxY) || (CameraY < 0 && CameraY >= -firstPersonMaxY) || CameraY == 0)
                {
                    // The input is subtracted, so positive input lowers CameraY, which feeds the
                    // first Euler angle of the LateUpdate rotation.
                    CameraY -= amount * Time.deltaTime * speedY;
                }
                else
                {
                    CameraY = (CameraY > 0 ? 1 : -1) * (firstPersonMaxY - 1);
                }
            }
            else
            {
                orbitY = amount * Time.unscaledDeltaTime * speedY;
            }
        }

        /// <summary>
        /// Moves one slot per call through 0 first person, 1 right, 2 center and 3 left, then the
        /// auto and station mounts, and wraps after the last; with one auto and one station mount,
        /// a call at index 5 returns to 0.
        /// </summary>
        public void SwitchCamera()
        {
            // Only need for Left, Right and Center Mount + Any Auto / Station Mounts
            if (activeCameraIndex - 3 == AutoMounts.Count + StationMounts.Count)
                activeCameraIndex = 0;
            else
                activeCameraIndex++;

            // The start time, the start position and the later lerpDistance describe the move
            // toward the new mount's position.
            lerping = true;
            lerpStartTime = Time.time;
            lerpStartPosition = ActiveCamera.transform.position;
            // Cleared here so that only the first-person slot turns it back on.
            FirstPersonActive = false;

            switch (activeCameraIndex)
            {
                case 0:
                {
                    FirstPersonActive = true;
                    lerpTargetPosition = FirstPersonMount.position;
                    ActiveMount = FirstPersonMount;

                    break;
                }
                case 1:
                {
                    lerpTargetPosition = RightMount.position;
                    ActiveMount = RightMount;

                    break;
                }
                case 2:
                {
                    lerpTargetPosition = CenterMount.position;
                    ActiveMount = CenterMount;

                    break;
                }
                case 3:
                {
                    lerpTargetPosition = LeftMount.position;
                    ActiveMount = LeftMount;

                    break;
                }
                default:
                {
                    // Auto mounts come first, then station mounts.
                    if (activeCameraIndex - 4 >= AutoMounts.Count)
                    {
                        // Subtracting AutoMounts.Count re-bases the index into StationMounts; with
                        // three auto mounts, index 7 selects StationMounts[0].
                        lerpTargetPosition = StationMounts[activeCameraIndex - 4 - AutoMounts.Count].position;
                        ActiveMount = StationMounts[activeCameraIndex - 4 - AutoMounts.Count];
                    }
                    else
                    {
                        lerpTargetPosition = AutoMounts[activeCameraIndex - 4].position;
                        ActiveMount = AutoMounts[activeCameraIndex - 4];
                    }

                    break;
                }
            }

            lerpDistance = Vector3.Distance(ActiveCamera.transform.position, lerpTargetPosition);
            // Parenting makes the camera move with the mount; SetParent keeps the world position
            // by default, so the camera does not jump at this point.
            ActiveCamera.transform.SetParent(ActiveMount);
        }

    }
}
