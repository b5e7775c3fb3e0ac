using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace BrireLor
{
    /// <summary>
    /// Every frame, this component reads the current device's bindings into public state fields. It
    /// then routes the active InputState's bindings through HandleInput, which turns raw values
    /// into press, hold, long/short and chorded events.
    /// </summary>
    public class InputManager : MonoBehaviour
    {
        public Motor Motor;
        public CameraManager CameraManager;
        public InventoryManager InventoryManager;
        public Selector Selector;
        public MenuManager MenuManager;
        public GameObject CursorObject;
        public CommandConsole CommandConsole;
        public EventSystem UIEventSystem;
        public GraphicRaycaster UIRaycaster;
        public AudioSource AudioSource;
        private Dictionary<string, bool> handleInputOldState;
        private Dictionary<string, bool> handleInputChordedPressed;
        private Dictionary<string, bool> handleInputHoldState;
        private Dictionary<string, bool> handleInputChordHoldState;
        private Dictionary<string, bool> handleInputTimerActive;
        private Dictionary<string, bool> handleInputChordedTimerActive;
        private Dictionary<string, bool> handleInputState;
        private Dictionary<string, float> handleInputTimer;
        private Dictionary<string, float> handleInputChordedTimer;
        private string[] keyboardAxisInputs;
        private KeyCode[] keyboardButtonInputs;
        private string[] gamepadAxisInputs;
        private string[] gamepadButtonInputs;
        public float cameraHorizontalInputState = 0f;
        public float cameraVerticalInputState = 0f;
        public float runVerticalInputState = 0f;
        public float runHorizontalInputState = 0f;
        public float menuVerticalInputState = 0f;
        public float menuHorizontalInputState = 0f;
        public float changeCameraInputState = 0f;
        public bool activateInputState = false;
        public bool dropInputState = false;
        public bool crouchInputState = false;
        public bool menuInputState = false;
        public bool characterScreenInputState = false;
        public InputScheme CurrentScheme = InputScheme.Xbox;
        public InputState CurrentState = InputState.OutGameMenu;
        private KeyCode acceptKeyboardInput = KeyCode.F;
        private KeyCode cancelKeyboardInput = KeyCode.LeftControl;
        private KeyCode dropKeyboardInput = KeyCode.X;
        private KeyCode RunForwardKeyboardInput = KeyCode.W;
        private KeyCode RunBackwardKeyboardInput = KeyCode.S;
        private KeyCode StrafeLeftKeyboardInput = KeyCode.A;
        private KeyCode StrafeRightKeyboardInput = KeyCode.D;
        private KeyCode ChangeCameraKeyboardInput = KeyCode.V;
        private string RotateCameraVerticalKeyboardInput = "Mouse Y";
        private string RotateCameraHorizontalKeyboardInput = "Mouse X";
        private string menuGamepadInput = "Start";
        private string characterScreenGamepadInput = "Back";
        private string menuVerticalGamepadInput = "D-Pad Vertical";
        private string menuHorizontalGamepadInput = "D-Pad Horizontal";
        private string acceptGamepadInput = "A";
        private string cancelGamepadInput = "B";
        private string dropGamepadInput = "X";
        private string useRightGamepadInput = "RT";
        private string useLeftGamepadInput = "LT";
        private string switchLeftGamepadInput = "LB";
        private string SwitchRightGamepadInput = "RB";
        private string runGamepadInput = "LeftAnalogVertical";
        private string strafeGamepadInput = "LeftAnalogHorizontal";
        private string rotateCameraVerticalGamepadInput = "RightAnalogVertical";
        private string rotateCameraHorizontalGamepadInput = "RightAnalogHorizontal";
        private string changeCameraGamepadInput = "RightStickClick";
        private KeyCode menuKeyboardInput = KeyCode.Escape;
        private KeyCode menuUpKeyboardInput = KeyCode.UpArrow;
        private KeyCode menuDownKeyboardInput = KeyCode.DownArrow;
        private KeyCode menuLeftKeyboardInput = KeyCode.LeftArrow;
        private KeyCode menuRightKeyboardInput = KeyCode.RightArrow;
        private KeyCode characterScreenKeyboardInput = KeyCode.Tab;
        private KeyCode commandConsoleKeyboardInput = KeyCode.BackQuote;
        /// <summary>
        /// inputMin is used only for device detection, not as a press threshold in HandleInput.
        /// </summary>
        private float inputMin = 0.01f;
        /// <summary>
        /// longPressTime must stay below holdThresholdTime, or the long-press range between them
        /// becomes empty.
        /// </summary>
        private float longPressTime = 0.4f;
        private float holdThresholdTime = 0.8f;
        private float doublePressDelayTime = 0.1f;

        void Start()
        {
            // These arrays exist only for device detection in updateCurrentInputScheme. Adding a
            // binding elsewhere does not make it switch the scheme unless it is also listed here.
            keyboardAxisInputs = new string[] { RotateCameraVerticalKeyboardInput, RotateCameraHorizontalKeyboardInput };
            keyboardButtonInputs = new KeyCode[] { RunForwardKeyboardInput, RunBackwardKeyboardInput, StrafeLeftKeyboardInput, StrafeRightKeyboardInput, ChangeCameraKeyboardInput };
            gamepadAxisInputs = new string[] { menuVerticalGamepadInput, menuHorizontalGamepadInput, useRightGamepadInput, useLeftGamepadInput, runGamepadInput, strafeGamepadInput, rotateCameraVerticalGamepadInput, rotateCameraHorizontalGamepadInput };
            gamepadButtonInputs = new string[] { characterScreenGamepadInput, acceptGamepadInput, cancelGamepadInput, dropGamepadInput, switchLeftGamepadInput, SwitchRightGamepadInput, changeCameraGamepadInput };
        }

        /// <summary>
        /// Input states are refreshed with the scheme chosen on the previous frame, because
        /// updateCurrentInputScheme runs after them. A device switch therefore shows in the public
        /// state fields one frame late. InGameMenu reads no input here; the states are still
        /// updated.
        /// </summary>
        void Update()
        {
            updateInputStates();
            updateCurrentInputScheme();
            // The console opens and closes in every state.
            if (Input.GetKeyDown(commandConsoleKeyboardInput))
                CommandConsole.CommandConsoleOpen = !CommandConsole.CommandConsoleOpen;
            switch (CurrentState)
            {
                case InputState.World:
                    handleWorldInput();
                    break;
                case InputState.InGameMenu:
                    break;
                case InputState.OutGameMenu:
                    handleOutGameMenuInput();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The keyboard and mouse checks run last, so if both devices are active in the same frame,
        /// PC wins. Only the inputs listed in Start count. Menu arrows, Escape, Start, Tab and the
        /// keyboard accept, cancel and drop keys never change the scheme. Axes switch the scheme
        /// on a reading beyond inputMin (0.01) either way.
        /// </summary>
        private void updateCurrentInputScheme()
        {
            foreach (string gamepadAxisInput in gamepadAxisInputs)
            {
                if (System.Math.Abs(Input.GetAxis(gamepadAxisInput)) > inputMin)
                {
                    CurrentScheme = InputScheme.Xbox;
                }
            }
            foreach (string gamepadButtonInput in gamepadButtonInputs)
            {
                if (Input.GetButton(gamepadButtonInput))
                {
                    CurrentScheme = InputScheme.Xbox;
                }
            }
            foreach (string keyboardAxisInput in keyboardAxisInputs)
            {
                if (System.Math.Abs(Input.GetAxis(keyboardAxisInput)) > inputMin)
                {
                    CurrentScheme = InputScheme.PC;
                }
            }
            foreach (KeyCode keyboardButtonInput in keyboardButtonInputs)
            {
                if (Input.GetKey(keyboardButtonInput))
                {
                    CurrentScheme = InputScheme.PC;
                }
            }
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
            {
                CurrentScheme = InputScheme.PC;
            }
        }

        private void handleOutGameMenuInput()
        {
            // The direction is picked anew each frame from the stick's sign. Positive moves to the
            // next index, negative to the previous, and zero binds the empty target. The cast
            // gives the nested conditional one delegate type. onStartedPressing fires only on the
            // frame the axis leaves zero, so holding the pad moves the selection one step, not
            // once per frame.
            HandleInput(menuVerticalGamepadInput,
                Input.GetAxis(menuVerticalGamepadInput),
                onStartedPressing: Input.GetAxis(menuVerticalGamepadInput) > 0 ? MenuManager.SelectNextIndex : Input.GetAxis(menuVerticalGamepadInput) == 0 ? (InputStartPressingDelegate)EmptyDelegateTarget : MenuManager.SelectPreviousIndex);

            HandleInput(acceptGamepadInput, getButtonValueAsFloat(acceptGamepadInput), onShortPress: MenuManager.ActivateSelectedOption);

            updateCursorLocation();
        }

        private void handleWorldInput()
        {
            HandleInput(characterScreenGamepadInput,
                getButtonValueAsFloat(characterScreenGamepadInput),
                onShortPress: InventoryManager.OpenInventoryScreen);

            HandleInput(changeCameraGamepadInput,
                getButtonValueAsFloat(changeCameraGamepadInput),
                onShortPress: CameraManager.SwitchCamera);

            HandleInput(runGamepadInput, Input.GetAxis(runGamepadInput),
                whilePressing: Motor.Run);

            HandleInput(strafeGamepadInput, Input.GetAxis(strafeGamepadInput),
                whilePressing: Motor.Strafe);

            HandleInput(rotateCameraVerticalGamepadInput, Input.GetAxis(rotateCameraVerticalGamepadInput),
                whilePressing: CameraManager.RotateVertical);

            HandleInput(rotateCameraHorizontalGamepadInput, Input.GetAxis(rotateCameraHorizontalGamepadInput),
                whilePressing: CameraManager.RotateHorizontal);
        }

        /// <summary>
        /// HandleInput takes a float, so buttons become exactly 1 or 0. That satisfies its nonzero
        /// test for pressed.
        /// </summary>
        private float getButtonValueAsFloat(string buttonName)
        {
            return Input.GetButton(buttonName) ? 1 : 0;
        }

        /// <summary>
        /// Updates the bool and float values based on the current input
        /// </summary>
        private void updateInputStates()
        {
            switch (CurrentScheme)
            {
                case InputScheme.Xbox:
                    {
                        cameraHorizontalInputState = Input.GetAxis(rotateCameraHorizontalGamepadInput);
                        cameraVerticalInputState = Input.GetAxis(rotateCameraVerticalGamepadInput);
                        runVerticalInputState = Input.GetAxis(runGamepadInput);
                        runHorizontalInputState = Input.GetAxis(strafeGamepadInput);
                        menuVerticalInputState = Input.GetAxis(menuVerticalGamepadInput);
                        menuHorizontalInputState = Input.GetAxis(menuHorizontalGamepadInput);
                        // The stick click is read as an axis here. In the PC branch it is a 0 or 1
                        // derived from a key.
                        changeCameraInputState = Input.GetAxis(changeCameraGamepadInput);
                        activateInputState = Input.GetButton(acceptGamepadInput);
                        dropInputState = Input.GetButton(dropGamepadInput);
                        crouchInputState = Input.GetButton(cancelGamepadInput);
                        menuInputState = Input.GetButton(menuGamepadInput);
                        characterScreenInputState = Input.GetButton(characterScreenGamepadInput);
                        break;
                    }
                case InputScheme.PC:
                    {
                        cameraHorizontalInputState = Input.GetAxis(RotateCameraHorizontalKeyboardInput);
                        cameraVerticalInputState = Input.GetAxis(RotateCameraVerticalKeyboardInput);
                        // When both keys are held, the second test wins, so W+S gives -1 and A+D
                        // gives -1. Forward alone is +1 and backward alone is -1. The strafe and
                        // menu axes follow the same pattern, with left and up mapped to +1.
                        runVerticalInputState = Input.GetKey(RunForwardKeyboardInput) && !Input.GetKey(RunBackwardKeyboardInput) ? 1 : Input.GetKey(RunBackwardKeyboardInput) ? -1 : 0;
                        runHorizontalInputState = Input.GetKey(StrafeLeftKeyboardInput) && !Input.GetKey(StrafeRightKeyboardInput) ? 1 : Input.GetKey(StrafeRightKeyboardInput) ? -1 : 0;
                        menuVerticalInputState = Input.GetKey(menuUpKeyboardInput) && !Input.GetKey(menuDownKeyboardInput) ? 1 : Input.GetKey(menuDownKeyboardInput) ? -1 : 0;
                        menuHorizontalInputState = Input.GetKey(menuLeftKeyboardInput) && !Input.GetKey(menuRightKeyboardInput) ? 1 : Input.GetKey(menuRightKeyboardInput) ? -1 : 0;
                        changeCameraInputState = Input.GetKey(ChangeCameraKeyboardInput) ? 1 : 0;
                        activateInputState = Input.GetKey(acceptKeyboardInput);
                        dropInputState = Input.GetKey(dropKeyboardInput);
                        crouchInputState = Input.GetKey(cancelKeyboardInput);
                        menuInputState = Input.GetKey(menuKeyboardInput);
                        characterScreenInputState = Input.GetKey(characterScreenKeyboardInput);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// The system cursor is hidden and CursorObject is placed at Input.mousePosition in screen
        /// pixels. This suits a screen-space canvas.
        /// </summary>
        private void updateCursorLocation()
        {
            if (!CursorObject.activeSelf)
            {
                CursorObject.SetActive(true);
            }
            if (Cursor.visible)
            {
                Cursor.visible = false;
            }
            CursorObject.transform.position = Input.mousePosition;

            PointerEventData uiPointerEventData = new PointerEventData(UIEventSystem);
            uiPointerEventData.position = Input.mousePosition;
            List<RaycastResult> uiRaycastResults = new List<RaycastResult>();
            UIRaycaster.Raycast(uiPointerEventData, uiRaycastResults);
            // Every option under the pointer is handled once, not just the topmost. A
            // NavigationOption on the hit object or its direct parent is accepted, and
            // grandparents are not searched.
            List<NavigationOption> handledOptions = new List<NavigationOption>();
            foreach (RaycastResult result in uiRaycastResults)
            {
                NavigationOption navigationOption = result.gameObject.GetComponent<NavigationOption>();
                if (navigationOption == null)
                {
                    if (result.gameObject.transform.parent != null && result.gameObject.transform.parent.GetComponent<NavigationOption>() != null)
                    {
                        navigationOption = result.gameObject.transform.parent.GetComponent<NavigationOption>();
                    }
                }
                if (navigationOption != null && !handledOptions.Contains(navigationOption))
                {
                    handledOptions.Add(navigationOption);
                    switch (CurrentState)
                    {
                        case InputState.OutGameMenu:
                            if (navigationOption.Type == NavigationButtonType.Row)
                            {
                                // While either submenu is open, hover moves the submenu selection
                                // instead of the main menu index.
                                if (!MenuManager.SaveLoadSubmenuOpen && !MenuManager.SettingsSubmenuOpen)
                                {
                                    MenuManager.SelectedIndex = navigationOption.ItemIndex;
                                }
                                else
                                {
                                    MenuManager.SubMenuSelectedIndex = navigationOption.ItemIndex;
                                }
                            }
                            break;
                        case InputState.InGameMenu:
                            if (navigationOption.Type == NavigationButtonType.Row)
                            {
                                InventoryManager.SelectedItemIndex = navigationOption.ItemIndex;
                                InventoryManager.UpdateInventoryScreen();
                            }
                            break;
                        default:
                            break;
                    }
                    // A click selects the option once, on the frame the left button goes down.
                    if (Input.GetMouseButtonDown(0))
                    {
                        SelectNavigationOption(navigationOption);
                    }
                }
            }
        }

        /// <summary>
        /// Outside InGameMenu, every option type is treated as a menu row. The index must be set
        /// before ActivateSelectedOption, because activation acts on whatever is selected.
        /// </summary>
        public void SelectNavigationOption(NavigationOption navigationOption)
        {
            if (CurrentState == InputState.InGameMenu)
            {
                switch (navigationOption.Type)
                {
                    case NavigationButtonType.None:
                        break;
                    case NavigationButtonType.Tab:
                        // For tabs and pages, ItemIndex is used as the tab or page number, not as
                        // an item position.
                        InventoryManager.ActiveTab = navigationOption.ItemIndex;
                        break;
                    case NavigationButtonType.Page:
                        InventoryManager.ActivePage = navigationOption.ItemIndex;
                        break;
                    case NavigationButtonType.Row:
                        InventoryManager.ActivateItem();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                MenuManager.SelectedIndex = navigationOption.ItemIndex;
                MenuManager.ActivateSelectedOption();
            }
        }
        #region Handle Input

        public delegate void ChordedFullyPressedDelegate();
        public delegate void ChordedLongPressDelegate();
        public delegate void ChordedShortPressDelegate();
        public delegate void ChordedStartHoldingDelegate();
        public delegate void ChordedStartPressingDelegate();
        public delegate void ChordedStopHoldingDelegate();
        public delegate void ChordedStopPressingDelegate();
        public delegate void ChordedWhileHoldingDelegate(float value);
        public delegate void ChordedWhilePressingDelegate(float value);
        public delegate void InputFullyPressedDelegate();
        public delegate void InputLongPressDelegate();
        public delegate void InputShortPressDelegate();
        public delegate void InputStartHoldingDelegate();
        public delegate void InputStartPressingDelegate();
        public delegate void InputStopHoldingDelegate();
        public delegate void InputStopPressingDelegate();
        public delegate void InputWhileHoldingDelegate(float value);
        public delegate void InputWhilePressingDelegate(float value);

        /// <summary>
        /// Handles the input from the main switch statements across Update
        /// </summary>
        /// <param name="inputName"> the name of the input that we are handling in this instance </param>
        /// <param name="inputValue"> the float value of the input that we are handling in this instance </param>
        /// <param name="chordInputName"> the name of the input that may be used to chord a second input with the first input </param>
        /// <param name="chordedInputValue"> the value of the input that may be used to chord a second input with the first input </param>
        /// <param name="onStartedPressing"> a function to run on the instance that the input has been registered as pressed </param>
        /// <param name="onFullyPressed"> a function to run when the input is fully pressed </param>
        /// <param name="whilePressing"> a function to run while the input is pressed </param>
        /// <param name="onStoppedPressing"> a function to run when the input is no longer registered as pressed </param>
        /// <param name="onStartedHolding"> a function to run when the input has been held down for a certain amount of time </param>
        /// <param name="whileHolding"> a function to run while the input has been held down for a certain amount of time</param>
        /// <param name="onStoppedHolding"> a function to run when the input is no longer registered as being held down </param>
        /// <param name="onShortPress"> a function to run when the input is pressed and released quickly </param>
        /// <param name="onLongPress"> a function to run when the input is pressed and and held for a certain amount of time </param>
        /// <param name="onChordStartedPressing"> a function to run when the input and the chordedInput have been registered as pressed </param>
        /// <param name="onChordFullyPressed"> a function to run when the input and the chordedInput is fully pressed </param>
        /// <param name="onChordStoppedPressing"> a function to run when the input and the chordedInput are no longer registered as pressed </param>
        /// <param name="whileHoldingChord"> a function to run while the input and the chordedInput are being held down </param>
        /// <param name="onChordStartedHolding"> a function to run when the input and the chordedInput have been held down for a certain amount of time </param>
        /// <param name="whilePressingChord"> a function to run while the input and the chordedInput are pressed </param>
        /// <param name="onChordStoppedHolding"> a function to run when the input and the chordedInput are no longer registered as being held down </param>
        /// <param name="onChordShortPress"> a function to run when the input and the chordedInput are both pressed and released quickly </param>
        /// <param name="onChordLongPress"> a function to run when the input and the chordedInput are pressed and held down for a certain amount of time </param>
        /// <param name="separatelyHandlePressingAndHolding"> a boolean to toggle separating pressing and holding behavior </param>
        /// <param name="separatelyHandleLongPressAndShortPress"> a boolean to toggle separating long and short press behavior </param>
        public void HandleInput(string inputName,
            float inputValue,
            string chordInputName = "",
            float chordedInputValue = 0,
            InputStartPressingDelegate onStartedPressing = null,
            InputFullyPressedDelegate onFullyPressed = null,
            InputWhilePressingDelegate whilePressing = null,
            InputStopPressingDelegate onStoppedPressing = null,
            InputStartHoldingDelegate onStartedHolding = null,
            InputWhileHoldingDelegate whileHolding = null,
            InputStopHoldingDelegate onStoppedHolding = null,
            InputShortPressDelegate onShortPress = null,
            InputLongPressDelegate onLongPress = null,
            ChordedStartPressingDelegate onChordStartedPressing = null,
            ChordedFullyPressedDelegate onChordFullyPressed = null,
            ChordedStopPressingDelegate onChordStoppedPressing = null,
            ChordedWhileHoldingDelegate whileHoldingChord = null,
            ChordedStartHoldingDelegate onChordStartedHolding = null,
            ChordedWhilePressingDelegate whilePressingChord = null,
            ChordedStopHoldingDelegate onChordStoppedHolding = null,
            ChordedShortPressDelegate onChordShortPress = null,
            ChordedLongPressDelegate onChordLongPress = null,
            bool separatelyHandlePressingAndHolding = false,
            bool separatelyHandleLongPressAndShortPress = false)
        {
            // if the dictionaries haven't beein initialized yet, initialize them
            if (handleInputOldState == null) { handleInputOldState = new Dictionary<string, bool>(); }
            if (handleInputChordedPressed == null) { handleInputChordedPressed = new Dictionary<string, bool>(); }
            if (handleInputTimerActive == null) { handleInputTimerActive = new Dictionary<string, bool>(); }
            if (handleInputChordedTimerActive == null) { handleInputChordedTimerActive = new Dictionary<string, bool>(); }
            if (handleInputState == null) { handleInputState = new Dictionary<string, bool>(); }
            if (handleInputHoldState == null) { handleInputHoldState = new Dictionary<string, bool>(); }
            if (handleInputChordHoldState == null) { handleInputChordHoldState = new Dictionary<string, bool>(); }
            if (handleInputTimer == null) { handleInputTimer = new Dictionary<string, float>(); }
            if (handleInputChordedTimer == null) { handleInputChordedTimer = new Dictionary<string, float>(); }

            // if the dictionaries don't contain the input name, add it to them
            if (!handleInputOldState.ContainsKey(inputName)) { handleInputOldState.Add(inputName, false); }
            if (!handleInputChordedPressed.ContainsKey(inputName)) { handleInputChordedPressed.Add(inputName, false); }
            if (!handleInputTimerActive.ContainsKey(inputName)) { handleInputTimerActive.Add(inputName, false); }
            if (!handleInputChordedTimerActive.ContainsKey(inputName)) { handleInputChordedTimerActive.Add(inputName, false); }
            if (!handleInputState.ContainsKey(inputName)) { handleInputState.Add(inputName, false); }
            if (!handleInputHoldState.ContainsKey(inputName)) { handleInputHoldState.Add(inputName, false); }
            if (!handleInputChordHoldState.ContainsKey(inputName)) { handleInputChordHoldState.Add(inputName, false); }
            if (!handleInputTimer.ContainsKey(inputName)) { handleInputTimer.Add(inputName, 0f); }
            if (!handleInputChordedTimer.ContainsKey(inputName)) { handleInputChordedTimer.Add(inputName, 0f); }

            // convert the inputValue and chordedInputValue floats to bools for clarity
            bool isInputPressed = inputValue != 0;
            // Any nonzero chord value counts as chorded. Only chordedInputValue decides whether
            // the chorded callbacks are used.
            bool isChordedInputPressed = chordedInputValue != 0;

            if (isInputPressed)
            {
                // try to avoid making changes here unless you have a firm grasp of what is going on here.
                if (handleInputChordedTimerActive[inputName]) { handleInputChordedTimer[inputName] += Time.deltaTime; } // chorded input timer
                // The timer advances only from the second pressed frame on, because it is armed
                // below, after the first frame.
                if (handleInputTimerActive[inputName]) { handleInputTimer[inputName] += Time.deltaTime; } // input timer
                handleInputState[inputName] = true;
                if (!handleInputOldState[inputName]) // if the input was not pressed on the previous frame
                {
                    // The timer is zeroed on every unpressed frame and is not advanced on the
                    // first pressed frame, because the timer-active flag is still false then. So
                    // this check is true on the frame a press begins.
                    if (handleInputTimer[inputName] == 0) // if the timer is at 0 it means that our input took 0 frames to charge
                    {
                        if (!isChordedInputPressed) // if we are not attempting to chord our input with another
                        {
                            if (onStartedPressing != null) { onStartedPressing(); } // call the on started pressing delegate
                        }
                        else // if the input is being chorded
                        {
                            if (onChordStartedPressing != null) { onChordStartedPressing(); } // call the on chord started pressing delegate
                        }
                    }
                    handleInputTimerActive[inputName] = true; // ready the input timer
                }
                else // if the input was pressed in the previous frame
                {
                    // The hold branches start only once the accumulated time exceeds
                    // holdThresholdTime (0.8 s). The first frame past it only sets the hold state
                    // and calls onStartedHolding; whileHolding begins on the frame after.
                    if (handleInputTimer[inputName] > holdThresholdTime) // if this input has been charging over our threshold
                    {
                        if (!isChordedInputPressed) // while we are not chording an input with this one
                        {
                            if (handleInputHoldState[inputName]) // if we are registered as holding this input down
                            {
                                // In C#, | binds tighter than &&, so this reads whileHolding !=
                                // null && (whilePressing == null |
                                // separatelyHandlePressingAndHolding). Past the hold threshold,
                                // whileHolding runs when it exists and either there is no
                                // whilePressing or separation is on.
                                if (whileHolding != null && whilePressing == null | separatelyHandlePressingAndHolding) { whileHolding(inputValue); } // run the on held down every frame
                                // This is the fallback when only whilePressing is given and
                                // separation is off. A single whilePressing callback therefore
                                // keeps running for the whole press, through the hold threshold
                                // and beyond.
                                if (!separatelyHandlePressingAndHolding && whileHolding == null && whilePressing != null) { whilePressing(inputValue); } // run the pressing every frame if it is not null
                            }
                            else // if we haven't been holding it down
                            {
                                handleInputHoldState[inputName] = true; // register as holding down
                                if (onStartedHolding != null) { onStartedHolding(); } // call the on started holding delegate
                            }
                        }
                        else // if the input is being chorded
                        {
                            if (handleInputChordHoldState[inputName] && whileHoldingChord != null) // if we are registered as holding this input down and we want to handle input in chorded holding state
                            {
                                whileHoldingChord(inputValue); // run the on held down chord delegate every frame
                            }
                            else // if we haven't been holding it down
                            {
                                handleInputChordHoldState[inputName] = true; // register as holding it down
                                if (onChordStartedHolding != null) { onChordStartedHolding(); } // start the on holding down delegate
                            }
                        }
                    }
                    else // if the input hasn't charged over the hold threshold
                    {
                        if (!isChordedInputPressed) // if while charging this input we aren't also chording it
                        {
                            // Same precedence as the holding branch: whilePressing != null &&
                            // (whileHolding == null | separatelyHandlePressingAndHolding). Before
                            // the threshold, whilePressing runs unless a whileHolding exists and
                            // separation is off.
                            if (whilePressing != null && whileHolding == null | separatelyHandlePressingAndHolding) { whilePressing(inputValue); } // run the on while pressing delegate every frame if whileHolding is null
                            // This is the mirror fallback: with only whileHolding given and
                            // separation off, it also runs before the threshold, so it covers the
                            // whole press.
                            if (!separatelyHandlePressingAndHolding && whilePressing == null && whileHolding != null) { whileHolding(inputValue); } // run the on while holding delegate every frame if while pressing is null
                        }
                        else if (whilePressingChord != null) { whilePressingChord(inputValue); } // if the input is being chorded, run the on held down chord delegate every frame
                    }
                }
            }
            else // if the input isn't pressed
            {
                handleInputState[inputName] = false;
                handleInputTimerActive[inputName] = false; // stop the input timer
                if (handleInputOldState[inputName]) // if the input was pressed in the previous frame
                {
                    if (!handleInputHoldState[inputName] && !handleInputChordHoldState[inputName]) // if the input wasn't registered as being held down
                    {
                        // A release is classified by how long the input was down. Under
                        // longPressTime (0.4 s) it is a short press. From 0.4 s up to
                        // holdThresholdTime (0.8 s) it takes the long-press path. Past 0.8 s the
                        // hold state was already set, so the release goes to the stopped-holding
                        // branch instead. At 60 fps that is roughly under 24 frames for short, 24
                        // to 48 for long, and over 48 for a hold.
                        if (handleInputTimer[inputName] < longPressTime) // if the timer is less than the long press time
                        {
                            if (!isChordedInputPressed) // while we are not chording an input with this one
                            {
                                if (onShortPress != null) { onShortPress(); } // run the on short press delegate
                            }
                            else // while the input is being chorded
                            {
                                if (onChordShortPress != null) { onChordShortPress(); } // run the on chorded short press delegate
                            }
                        }
                        else // if the timer is greater than the long press time
                        {
                            if (!isChordedInputPressed) // while we are not chording an input with this one
                            {
                                // In C#, | binds before &&, so onLongPress runs when it exists and
                                // either there is no onShortPress or the two are kept separate.
                                if (onLongPress != null && onShortPress == null | separatelyHandleLongPressAndShortPress) { onLongPress(); } // run the on long press delegate if the on short press delegate is null
                                // With only onShortPress given and separation off, a long press
                                // still reports as a short press. A caller that binds just
                                // onShortPress, such as the accept and inventory bindings, fires
                                // on any release that did not reach the hold threshold.
                                if (onLongPress == null && onShortPress != null && !separatelyHandleLongPressAndShortPress) { onShortPress(); } // run the onshortpress delegate if the onlongpress delegate is null
                            }
                            else // while we are chording this input with another
                            {
                                // This is the chorded counterpart of the long/short rule above,
                                // with the same precedence.
                                if (onChordLongPress != null && onChordShortPress == null | separatelyHandleLongPressAndShortPress) { onChordLongPress(); } // run the on chord long press delegate if the on chord short press delegate is null
                                if (onChordLongPress == null && onChordShortPress != null && !separatelyHandleLongPressAndShortPress) { onChordShortPress(); } // run the on-chord short press delegate if the on-chord long press delegate is null
                            }
                        }
                        handleInputTimerActive[inputName] = false; // the input timer stays stopped until the next press has begun
                        handleInputOldState[inputName] = false; // we can start over here because the input has been released and its timer has been zeroed out
                    }
                    else // if the input was registered as being held down
                    {
                        // check if the input is registered as being held down outside of a chord, then activate the on stopped holding delegate, or, activate the on chord stopped holding delegate
                        if (handleInputHoldState[inputName] && onStoppedHolding != null) { onStoppedHolding(); } else if (onChordStoppedHolding != null) { onChordStoppedHolding(); }
                        handleInputHoldState[inputName] = false; // the input has been released, so it is no longer held down
                        handleInputChordHoldState[inputName] = false;
                    }
                }
                // This runs on every unpressed frame, so the next press always starts counting
                // from zero.
                handleInputTimer[inputName] = 0; // zero out the input timer
            }
            // Storing this frame's pressed state is what lets the next call detect the press and
            // release edges. It must stay the last step.
            handleInputOldState[inputName] = handleInputState[inputName]; // save the state of the input to be used in the next frame
        }

        /// <summary>
        /// This is a no-op target for the zero-axis case in the menu conditional.
        /// </summary>
        public void EmptyDelegateTarget() { }

        #endregion
    }
}
