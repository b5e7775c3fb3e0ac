/*
 * Exercises the player's camera rig through a Scene: the order in which SwitchCamera walks the
 * mounts and reparents the camera, right-stick orbiting driven by Input axes over Scene.Frames,
 * the mounting bracket easing or snapping toward the centre mount, and the first-person angle
 * clamp.
 */
using System;
using BrireLor;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The camera rig on the player.
    /// </summary>
    public class CameraTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each Fact gets its own Scene and
        /// CameraManager.
        /// </summary>
        private Scene scene = new Scene();
        private CameraManager cameraManager;

        public CameraTests()
        {
            this.cameraManager = this.scene.CameraManager;
        }

        private static Transform mount(string name)
        {
            return new GameObject(name).transform;
        }

        [Fact]
        public void SwitchCameraStepsThroughEveryMountAndBack()
        {
            Transform auto = mount("Auto");
            Transform station = mount("Station");
            this.cameraManager.AutoMounts.Add(auto);
            this.cameraManager.StationMounts.Add(station);
            // Six presses reach each mount once: right, centre, left, the added auto and station
            // mounts, then first person.
            Transform[] expected = { this.cameraManager.RightMount, this.cameraManager.CenterMount, this.cameraManager.LeftMount, auto, station, this.cameraManager.FirstPersonMount };

            foreach (Transform next in expected)
            {
                this.cameraManager.SwitchCamera();
                Assert.Same(next, this.cameraManager.ActiveMount);
                // Besides ActiveMount changing, the camera itself must be reparented under each
                // mount.
                Assert.Same(next, this.cameraManager.ActiveCamera.transform.parent);
            }
            Assert.True(this.cameraManager.FirstPersonActive);
        }

        [Fact]
        public void RightStickOrbitsBySpeedTimesTimeAndStopsWhenLetGo()
        {
            Scene.Frames(1);
            this.scene.InputManager.CurrentState = InputState.World;
            Input.SetAxis("RightAnalogHorizontal", 1f);
            // The stick is held for 31 frames, but the expected angle below counts only 30 of
            // them.
            Scene.Frames(31);
            Input.SetAxis("RightAnalogHorizontal", 0f);
            Scene.Frames(1);
            Vector3 offset = this.cameraManager.ActiveCamera.transform.position - this.cameraManager.CameraTarget.position;
            // Yaw is the angle about y measured from +z, so 30 × 200 / 60 = 100 degrees of orbit
            // means a yaw of 50, checked to one decimal place.
            float yaw = (float)(Math.Atan2(offset.x, offset.z) * 180.0 / Math.PI);

            // The offset is the turned x orbit offset plus the unturned y one, both (0, 1.5, 4), so
            // it turns by half the angle: 30 frames of speedX x deltaTime.
            Assert.Equal(30 * 200f / 60f, 2 * yaw, 1);

            // With the stick back at 0, the offset must stay put; comparing through ToString's two
            // decimals absorbs float noise.
            Scene.Frames(30);

            Assert.Equal(offset.ToString(), (this.cameraManager.ActiveCamera.transform.position - this.cameraManager.CameraTarget.position).ToString());
        }

        [Fact]
        public void BracketEasesTowardANearMountAndSnapsToAFarOne()
        {
            this.cameraManager.ActiveMount = this.cameraManager.CenterMount;
            this.cameraManager.CameraMountingBracket.transform.position = new Vector3(0f, 2f, 8f);
            Scene.Frames(1);

            // The bracket starts 4 units from (0, 2, 4), where the snap below lands, and one frame
            // eases it 1 unit, a quarter of the gap.
            Assert.Equal("(0.00, 2.00, 7.00)", this.cameraManager.CameraMountingBracket.transform.position.ToString());

            this.cameraManager.CameraMountingBracket.transform.position = new Vector3(0f, 2f, 104f);
            Scene.Frames(1);

            // From 100 units away it jumps straight to (0, 2, 4), and the extending arm must be
            // there too.
            Assert.Equal("(0.00, 2.00, 4.00)", this.cameraManager.CameraMountingBracket.transform.position.ToString());
            Assert.Equal(this.cameraManager.CameraMountingBracket.transform.position.ToString(), this.cameraManager.CameraExtendingArm.transform.position.ToString());
        }

        [Fact]
        public void FirstPersonRotationIsPulledBackInsideTheLimit()
        {
            this.cameraManager.FirstPersonActive = true;
            this.cameraManager.CameraX = 95f;
            this.cameraManager.CameraY = -95f;

            this.cameraManager.RotateHorizontal(1f);
            this.cameraManager.RotateVertical(1f);

            // Starting past ±89, one call of each rotation pulls both angles back to the bound.
            Assert.Equal(89f, this.cameraManager.CameraX);
            Assert.Equal(-89f, this.cameraManager.CameraY);
        }
    }
}
