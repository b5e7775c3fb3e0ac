/*
 * Moves, turns and animates an actor each frame from drive flags, ties sprinting to the actor's
 * stamina, and hands equipment actions to the EquipmentManager. Update first matches the Animator
 * to whether the actor is alive, plays any pending stagger and charges sprint stamina. It then
 * calls Run, Strafe and Rotate for each drive flag that is set. Those calls mark Moving, and
 * Update zeroes the animation magnitude when nothing moved this frame. While StartUsingStation has
 * set UsingStation, Run, Strafe and RotateToDirection do nothing until StopUsingStation clears it.
 */
using UnityEngine;

namespace BrireLor
{
    public class Motor : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Also the rotation step, in degrees per frame, for DriveRotateLeft and DriveRotateRight,
        /// and the magnitude written to the animator when not sprinting.
        /// </summary>
        public float BaseSpeed = 1f;
        public float NonAnimatedSpeedMult = 0.1f;
        /// <summary>
        /// Update overwrites this with Actor.Stats.Alive every frame, so an inspector value holds
        /// only until the first frame; when false, the moves skip all animator writes.
        /// </summary>
        public bool Animated = true;
        public Animator Animator;
        public EquipmentManager EquipmentManager;
        public StatisticsManager Actor;
        public CameraManager CameraManager;
        /// <summary>
        /// StartSprint sets this only while stamina is above zero, and Update clears it once
        /// stamina reaches zero.
        /// </summary>
        public bool Sprinting = false;

        public bool Swimming;

        /// <summary>
        /// Run and Strafe set this to true; Update clears it at its end, so the idle reset runs on
        /// the next frame with no movement.
        /// </summary>
        public bool Moving = false;

        public bool UsingStation;
        public Station TargetStation;

        /// <summary>
        /// These flags are read each Update; opposite flags may both be set, and then both moves
        /// run in the same frame.
        /// </summary>
        public bool DriveForward;
        public bool DriveBackward;
        public bool DriveLeft;
        public bool DriveRight;
        public bool DriveRotateLeft;
        public bool DriveRotateRight;

        private float currentMoveSpeed;

        #endregion

        #region AnimationVariables

        /// <summary>
        /// These must match parameter names in the assigned Animator controller for the SetTrigger,
        /// SetFloat, SetInteger and SetBool calls to take effect.
        /// </summary>
        private string AnimationStaggerField = "Stagger";
        private string AnimationVerticalField = "InputVertical";
        private string AnimationHorizontalField = "InputHorizontal";
        private string AnimationMagnitudeField = "InputMagnitude";

        private string MountingAnimationIdVariableName = "MountType";
        private string MountingStartVariableName = "MountingStart";
        private string MountingEndVariableName = "MountingEnd";
        private string MountingActiveVariableName = "Mounted";
        /// <summary>
        /// Written to the magnitude parameter in place of BaseSpeed while sprinting, by Update and
        /// by each move, so the animator can select the sprint blend.
        /// </summary>
        private float sprintMagnitude = 1.5f;

        #endregion

        #region Methods

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            #region Stagger & Fall

            // Animator and Actor must be assigned, because both are dereferenced every frame; once
            // the actor dies, the Animator is disabled.
            this.Animator.enabled = Actor.Stats.Alive;
            Animated = Actor.Stats.Alive;

            if (Actor.Stats.Alive)
            {
                // Stagger fires once: the trigger is set and the flag cleared, so
                // StatisticsManager.ReceiveStagger must set Staggered again to replay it.
                if (Actor.Stats.Staggered)
                {
                    this.Animator.SetTrigger(AnimationStaggerField);
                    Actor.Stats.Staggered = false;
                }
                if (this.Sprinting)
                {
                    this.Animator.SetFloat(this.AnimationMagnitudeField, this.sprintMagnitude);
                    // The recovery rate is added to the charge to offset the regeneration in
                    // StatisticsManager.Update. With the defaults, 0.2 + 2 = 2.2 is charged, a net
                    // drop of 2 per frame while both run.
                    if (Actor.Stats.Stamina <= 0)
                    {
                        this.Sprinting = false;
                    }
                    else
                        Actor.ExpendStamina(Actor.Stats.StaminaRecoveryRate + Actor.Stats.SprintCost);
                }
            }

            // Forward passes half of BaseSpeed while backward passes all of it. With BaseSpeed 1,
            // forward moves 0.5 units per second with vertical input 0.5, and backward moves 1
            // unit per second with input -1.
            if (this.DriveForward)
                this.Run(this.BaseSpeed / 2);

            if (this.DriveBackward)
                this.Run(-this.BaseSpeed);

            // With BaseSpeed 1, each strafe moves 1 unit per second, and the horizontal input is
            // -1 for left and 1 for right.
            if (this.DriveLeft)
                this.Strafe(-this.BaseSpeed);

            if (this.DriveRight)
                this.Strafe(this.BaseSpeed);

            // The turn is a fixed number of degrees per frame, not scaled by deltaTime, so the
            // turn rate follows the frame rate.
            if (this.DriveRotateLeft)
                this.Rotate(-this.BaseSpeed);

            if (this.DriveRotateRight)
                this.Rotate(this.BaseSpeed);

            if (!this.Moving)
            {
                currentMoveSpeed = 0;
                this.Animator.SetFloat(AnimationMagnitudeField, 0f);
            }
            this.Moving = false;
            #endregion
        }

        /// <summary>
        /// Positive values move along the actor's own -Z, because the vector is negated. The
        /// displacement is value * BaseSpeed * deltaTime, so BaseSpeed counts twice when value is
        /// derived from it.
        /// </summary>
        public void Run(float value)
        {
            if (!this.UsingStation)
            {
                this.Moving = true;
                // Both paths move in the actor's local frame. The Rigidbody path rotates the
                // vector itself and moves through physics; Translate uses its default self space.
                // The component lookup runs on every call.
                var rigidBody = gameObject.GetComponent<Rigidbody>();

                if (rigidBody != null)
                    rigidBody.MovePosition(rigidBody.transform.position + rigidBody.transform.rotation * Vector3.forward * -value * this.BaseSpeed * Time.deltaTime);
                else
                    this.transform.Translate(Vector3.forward * -value * this.BaseSpeed * Time.deltaTime);

                if (Animated)
                {
                    Animator.SetFloat(AnimationVerticalField, value);
                    Animator.SetFloat(AnimationMagnitudeField, this.Sprinting ? this.sprintMagnitude : this.BaseSpeed);
                }
                // Only Run asks the camera to realign; Strafe and the rotations do not.
                CameraManager.shouldRealign = true;
            }
        }

        public void StartSprint()
        {
            if (Actor.Stats.Stamina > 0)
            {
                Sprinting = true;
            }
        }

        /// <summary>
        /// Positive values move toward the actor's own -X (Vector3.left), and the displacement
        /// scales the same way as in Run.
        /// </summary>
        public void Strafe(float value)
        {
            if (!this.UsingStation)
            {
                this.Moving = true;

                var rigidBody = gameObject.GetComponent<Rigidbody>();

                if (rigidBody != null)
                    rigidBody.MovePosition(rigidBody.transform.position + rigidBody.transform.rotation * Vector3.left * value * this.BaseSpeed * Time.deltaTime);
                else
                    this.transform.Translate(Vector3.left * value * this.BaseSpeed * Time.deltaTime);


                if (Animated)
                {
                    Animator.SetFloat(AnimationHorizontalField, value);
                    Animator.SetFloat(AnimationMagnitudeField, this.Sprinting ? this.sprintMagnitude : this.BaseSpeed);
                }
            }
        }

        public void Jump()
        {
        }

        public void Crouch()
        {
        }

        /// <summary>
        /// Adds value to the current yaw in degrees and keeps pitch and roll; with yaw 90 and
        /// BaseSpeed 1, the new yaw is 91.
        /// </summary>
        public void Rotate(float value)
        {
            this.RotateToDirection(new Vector3(this.transform.eulerAngles.x, this.transform.eulerAngles.y + value, this.transform.eulerAngles.z));
        }

        public void RotateToDirection(Vector3 direction, bool onlyHead = true)
        {
            if (!this.UsingStation)
            {
                // Only direction.y is applied, with x and z taken from the current rotation; the
                // horizontal input becomes 1 when direction.x is positive and -1 otherwise.
                this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.eulerAngles.x, direction.y, this.transform.eulerAngles.z));

                if (Animated)
                {
                    Animator.SetFloat(AnimationHorizontalField, direction.x > 0 ? 1 : -1);
                    Animator.SetFloat(AnimationMagnitudeField, this.Sprinting ? this.sprintMagnitude : this.BaseSpeed);
                }
            }


        }

        /// <summary>
        /// Snaps the actor to the station anchor and sets the mount parameters before invoking
        /// StartMounting, so target and its MountingAnchor must be non-null. Calling this while
        /// already mounted replaces TargetStation without invoking the old station's EndMounting.
        /// </summary>
        public void StartUsingStation(Station target)
        {
            TargetStation = target;
            UsingStation = true;
            this.transform.position = target.MountingAnchor.position;
            this.transform.rotation = target.MountingAnchor.rotation;
            Animator.SetInteger(MountingAnimationIdVariableName, target.MountingAnimationID);
            Animator.SetTrigger(MountingStartVariableName);
            Animator.SetBool(MountingActiveVariableName, true);
            if (target.StartMounting != null)
                target.StartMounting.Invoke();
        }

        /// <summary>
        /// Acts on the TargetStation recorded by StartUsingStation, so a station must be mounted
        /// first.
        /// </summary>
        public void StopUsingStation(Station target)
        {
            UsingStation = false;
            Animator.SetInteger(MountingAnimationIdVariableName, 0);
            Animator.SetTrigger(MountingEndVariableName);
            Animator.SetBool(MountingActiveVariableName, false);
            // Rotation is reset to all-zero Euler angles, not to the rotation before mounting; the
            // position stays at the anchor.
            this.transform.eulerAngles = new Vector3(0, 0, 0);
            if (TargetStation.EndMounting != null)
                TargetStation.EndMounting.Invoke();
            TargetStation = null;

        }

        #region Equipment Functions

        /// <summary>
        /// Each method below passes one input straight to the matching EquipmentManager method,
        /// which must be assigned.
        /// </summary>
        public void NextLeftEquip()
        {
            EquipmentManager.NextLeftEquip();
        }

        public void NextLeftTechnique()
        {
            this.EquipmentManager.NextLeftTechnique();
        }

        public void NextRightEquip()
        {
            this.EquipmentManager.NextRightEquip();
        }

        public void NextRightTechnique()
        {
            this.EquipmentManager.NextRightTechnique();
        }

        public void NextAbilityEquip()
        {
            this.EquipmentManager.NextAbilityEquip();
        }

        public void NextAbilityTechnique()
        {
            this.EquipmentManager.NextAbilityTechnique();
        }

        public void UseLeft()
        {
            this.EquipmentManager.UseLeft();
        }

        public void UseAbility()
        {
            this.EquipmentManager.UseAbility();
        }

        public void UseRight()
        {
            this.EquipmentManager.UseRight();
        }


        #endregion

        #endregion
    }
}
