/*
 * Exercises the InputManager through the scene's Input: stepping and activating menu rows with the
 * d-pad and the pointer, world movement and buttons, the press-timing logic in HandleInput, and
 * the switch between PC and Xbox schemes. The hold helper keeps a button down for a given number
 * of frames, then releases it and runs one more frame, so actions that trigger on release get a
 * frame to happen. State lives in the MenuManager and InputManager of each test's own Scene.
 */
using BrireLor;
using Example;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The InputManager: the out-game menu, the pointer, the world controls, HandleInput's timing
    /// and the scheme.
    /// </summary>
    public class InputTests
    {
        private Scene scene = new Scene();

        private static void hold(string button, int frames)
        {
            Input.SetButton(button, true);
            Scene.Frames(frames);
            Input.SetButton(button, false);
            Scene.Frames(1);
        }

        [Fact]
        public void DPadStepsTheMenuAndAcceptRunsTheRowThatClosesIt()
        {
            // An extra row gives the menu a second option to step to.
            this.scene.MenuManager.Options.Add(new UnityEvent());
            Input.SetAxis("D-Pad Vertical", 1f);
            // Three frames with the axis held move the selection only once, from 0 to 1, so a held
            // axis does not repeat every frame.
            Scene.Frames(3);

            Assert.Equal(1, this.scene.MenuManager.SelectedIndex);

            // The axis rests at zero for two frames, and the opposite direction then steps back to
            // 0 within one frame.
            Input.SetAxis("D-Pad Vertical", 0f);
            Scene.Frames(2);
            Input.SetAxis("D-Pad Vertical", -1f);
            Scene.Frames(1);

            Assert.Equal(0, this.scene.MenuManager.SelectedIndex);

            // Accept on row 0 runs its action, which is expected to switch the state to World and
            // hide the menu.
            hold("A", 2);

            Assert.Equal(InputState.World, this.scene.InputManager.CurrentState);
            Assert.False(this.scene.MenuManager.MenuWrapper.activeSelf);
        }

        [Fact]
        public void PointerOverARowOrItsChildSelectsAndAClickActivates()
        {
            this.scene.MenuManager.SelectedIndex = 5;
            // This point is over row 0, so hovering selects it even though index 5 was set. The
            // cursor object follows the mouse.
            Input.mousePosition = new Vector3(1100f, 540f, 0f);
            Scene.Frames(1);

            Assert.Equal(0, this.scene.MenuManager.SelectedIndex);
            Assert.Equal(new Vector3(1100f, 540f, 0f).ToString(), this.scene.InputManager.CursorObject.transform.position.ToString());

            this.scene.MenuManager.SaveLoadSubmenuOpen = true;
            this.scene.MenuManager.SubMenuSelectedIndex = 5;
            // The submenu is open and the first child's Image is disabled, so hovering at the
            // centre is expected to select submenu row 0.
            this.scene.MenuManager.transform.GetChild(0).GetComponent<Image>().enabled = false;
            Input.mousePosition = new Vector3(960f, 540f, 0f);
            Scene.Frames(1);

            Assert.Equal(0, this.scene.MenuManager.SubMenuSelectedIndex);

            // A click then activates the selected row, which leaves the menu for World.
            Input.SetMouseButton(0, true);
            Scene.Frames(1);

            Assert.Equal(InputState.World, this.scene.InputManager.CurrentState);
        }

        [Fact]
        public void HoldingTheButtonOverARowAndItsLabelActivatesTheRowOnce()
        {
            int activations = 0;
            this.scene.MenuManager.Options[0] = new UnityEvent();
            this.scene.MenuManager.Options[0].AddListener(() => activations++);
            Input.mousePosition = new Vector3(960f, 540f, 0f);
            // The button is held for three frames over a row and its label, two hit targets, and
            // the row's action must still run exactly once.
            Input.SetMouseButton(0, true);
            Scene.Frames(3);

            Assert.Equal(1, activations);
        }

        [Fact]
        public void WorldControlsMoveSwitchCameraAndOpenTheInventory()
        {
            this.scene.InputManager.CurrentState = InputState.World;
            // Both axes are held at 1 for 31 frames and then released. The player is expected to
            // end at -0.5 on both x and z.
            Input.SetAxis("LeftAnalogVertical", 1f);
            Input.SetAxis("LeftAnalogHorizontal", 1f);
            Scene.Frames(31);
            Input.SetAxis("LeftAnalogVertical", 0f);
            Input.SetAxis("LeftAnalogHorizontal", 0f);
            Scene.Frames(1);

            Assert.Equal("(-0.50, 0.00, -0.50)", this.scene.Player.transform.position.ToString());

            // A right stick click switches to the right camera mount, and Back opens the inventory
            // screen.
            hold("RightStickClick", 2);

            Assert.Same(this.scene.CameraManager.RightMount, this.scene.CameraManager.ActiveMount);

            hold("Back", 2);

            Assert.True(this.scene.Player.GetComponent<InventoryManager>().InventoryScreen.activeSelf);
        }

        [Fact]
        public void HandleInputTellsShortLongAndHeldPresses()
        {
            string events = "";
            // Each iteration steps the engine by one frame time and calls HandleInput. The value
            // is 1 for the first "frames" iterations and 0 on the last, so every press ends with
            // exactly one release.
            void press(int frames)
            {
                for (int i = 0; i <= frames; i++)
                {
                    EngineLoop.Step(Scene.FrameTime);
                    this.scene.InputManager.HandleInput("Test", i < frames ? 1f : 0f,
                        onShortPress: () => events += "S",
                        onLongPress: () => events += "L",
                        onStartedHolding: () => events += "H",
                        whileHolding: value => events += "+",
                        separatelyHandlePressingAndHolding: true,
                        separatelyHandleLongPressAndShortPress: true);
                }
            }

            // Presses of 10, 30 and 55 frames are expected to give a short press, a long press,
            // and a hold that fires once at its start and then whileHolding 5 or 6 times.
            press(10);
            press(30);
            press(55);

            Assert.Matches("^SLH\\+{5,6}$", events);
        }

        [Fact]
        public void SchemeFollowsTheLastDeviceUsed()
        {
            // A keyboard key selects the PC scheme.
            Input.SetKey("w", true);
            Scene.Frames(1);

            Assert.Equal(InputScheme.PC, this.scene.InputManager.CurrentScheme);

            Input.SetKey("w", false);
            // The f key is expected to set activateInputState and leave changeCameraInputState at
            // 0.
            Input.SetKey("f", true);
            Scene.Frames(1);

            Assert.True(this.scene.InputManager.activateInputState);
            Assert.Equal(0f, this.scene.InputManager.changeCameraInputState);

            Input.SetKey("f", false);
            // A stick axis at only half deflection is enough to switch the scheme to Xbox.
            Input.SetAxis("LeftAnalogVertical", 0.5f);
            Scene.Frames(1);

            Assert.Equal(InputScheme.Xbox, this.scene.InputManager.CurrentScheme);
        }
    }
}
