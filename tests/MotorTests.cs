/*
 * Drives the guard's Motor through its drive flags and methods, stepping frames to check movement,
 * turning, animator parameters, sprint stamina drain, stagger, death and stations. The constructor
 * runs for each test and places the guard at the origin, so the positions in asserts are absolute.
 * Each test has its own Scene, and the motor field points at that scene's guard.
 */
using BrireLor;
using Example;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The guard's Motor, run frame by frame.
    /// </summary>
    public class MotorTests
    {
        private Scene scene = new Scene();
        private Motor motor;

        public MotorTests()
        {
            this.motor = this.scene.Guard.GetComponent<Motor>();
            this.scene.Guard.transform.position = Vector3.zero;
        }

        [Fact]
        public void DriveFlagsMoveAndTurnTheActor()
        {
            // Sixty frames backward and then sixty to the left take the guard from the origin to
            // (1, 0, 1). Ten frames of right turn then give 10 degrees of yaw and set the camera's
            // realign flag.
            this.motor.DriveBackward = true;
            Scene.Frames(60);
            this.motor.DriveBackward = false;
            this.motor.DriveLeft = true;
            Scene.Frames(60);
            this.motor.DriveLeft = false;
            this.motor.DriveRotateRight = true;
            Scene.Frames(10);

            Assert.Equal("(1.00, 0.00, 1.00)", this.motor.transform.position.ToString());
            Assert.Equal(10f, this.motor.transform.eulerAngles.y, 3);
            Assert.True(this.motor.CameraManager.shouldRealign);

            this.motor.DriveRotateRight = false;
            this.motor.transform.position = Vector3.zero;
            // With the guard turned to 90 degrees and a Rigidbody added, the same 60 frames
            // backward end at (1, 0, 0), so backward motion follows the actor's facing.
            this.motor.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            this.scene.Guard.AddComponent<Rigidbody>();
            this.motor.DriveBackward = true;
            Scene.Frames(60);

            Assert.Equal("(1.00, 0.00, 0.00)", this.motor.transform.position.ToString());
        }

        [Fact]
        public void InputMagnitudeReturnsToZeroTheFrameAfterDrivingStops()
        {
            this.motor.DriveForward = true;
            // Two frames pass before InputMagnitude reads 1. One frame after release it is back at
            // 0, not eased down.
            Scene.Frames(2);

            Assert.Equal(1f, this.motor.Animator.GetFloat("InputMagnitude"));

            this.motor.DriveForward = false;
            Scene.Frames(1);

            Assert.Equal(0f, this.motor.Animator.GetFloat("InputMagnitude"));
        }

        [Fact]
        public void SprintDrainsStaminaAndStopsAtZero()
        {
            // Five sprinting frames take 10 stamina, 2 per frame, and InputMagnitude reads 1.5
            // instead of 1.
            this.motor.Actor.Stats.Stamina = 50f;
            this.motor.StartSprint();
            this.motor.DriveForward = true;
            Scene.Frames(5);

            Assert.Equal(40f, this.motor.Actor.Stats.Stamina, 3);
            Assert.Equal(1.5f, this.motor.Animator.GetFloat("InputMagnitude"));

            // Regen is off so zero stamina stays at zero. Sprinting then stops, and StartSprint
            // cannot restart it.
            this.motor.Actor.Stats.CanHealS = false;
            this.motor.Actor.Stats.Stamina = 0f;
            Scene.Frames(1);

            Assert.False(this.motor.Sprinting);
            this.motor.StartSprint();
            Assert.False(this.motor.Sprinting);
        }

        [Fact]
        public void StaggerFiresTheTriggerAndIsConsumed()
        {
            this.motor.Actor.Stats.Staggered = true;
            // One frame turns Staggered into the Stagger animator flag and clears Staggered, so
            // the stagger is used only once.
            Scene.Frames(1);

            Assert.True(this.motor.Animator.GetBool("Stagger"));
            Assert.False(this.motor.Actor.Stats.Staggered);
        }

        [Fact]
        public void ADeadActorsAnimatorIsOff()
        {
            // A dead actor's animator is disabled, and driving forward leaves InputVertical at 0.
            this.motor.Actor.Stats.Alive = false;
            this.motor.DriveForward = true;
            Scene.Frames(1);

            Assert.False(this.motor.Animator.enabled);
            Assert.Equal(0f, this.motor.Animator.GetFloat("InputVertical"));
        }

        [Fact]
        public void AStationHoldsTheActorAtItsAnchorUntilDismounted()
        {
            Station bench = new GameObject("Bench").AddComponent<Station>();
            bench.MountingAnchor = bench.transform;
            bench.transform.position = new Vector3(5f, 0f, 5f);
            bench.MountingAnimationID = 2;
            int ended = 0;
            bench.EndMounting.AddListener(() => ended++);

            // While mounted, the actor stays at the anchor despite DriveForward, and the station's
            // animation id goes to MountType.
            this.motor.StartUsingStation(bench);
            this.motor.DriveForward = true;
            Scene.Frames(10);

            Assert.Equal("(5.00, 0.00, 5.00)", this.motor.transform.position.ToString());
            Assert.Equal(2, this.motor.Animator.GetInteger("MountType"));
            Assert.True(this.motor.Animator.GetBool("Mounted"));

            // Dismounting fires EndMounting once and clears Mounted. DriveForward is still set, so
            // the guard then moves and z falls below 5.
            this.motor.StopUsingStation(bench);
            Scene.Frames(10);

            Assert.Equal(1, ended);
            Assert.False(this.motor.Animator.GetBool("Mounted"));
            Assert.True(this.motor.transform.position.z < 5f);
        }
    }
}
