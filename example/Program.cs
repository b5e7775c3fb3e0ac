/*
 * Builds one scene of two actors wired to shared managers, a camera rig, HUD, menu, console and
 * input, and then drives it from standard input. The Scene constructor must run first, because it
 * clears the engine loop, and a Clear after building would remove the new objects. Press, Type and
 * Frames are the only ways time moves, and each advances EngineLoop.Step by FrameTime. A key is
 * held during exactly one step and then released. For each input line, Main types it, waits a
 * second of game time and prints the console text and each actor's statistics.
 */
using System;
using BrireLor;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: builds the scene, opens the console and types each line of standard input
    /// into it, then runs one more second and prints the console and the actors.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene scene = new Scene();
            // This is the first step after the scene is built, so Step also runs Start on every
            // enabled behaviour of an active object here. Behaviours on the inactive inventory
            // screen and cursor wait until their objects become active.
            Scene.Press("`");
            string line;
            // ReadLine returns null at the end of input, which ends the run.
            while ((line = Console.ReadLine()) != null)
            {
                // Each character costs one frame, plus one for return, so "ab c" takes 5 frames.
                Scene.Type(line);
                // 60 frames of 1/60 second add one second to Time.time, so timers measured against
                // it can expire before printing.
                Scene.Frames(60);
                Console.WriteLine(scene.CommandConsole.ConsoleText.text.Trim());
                foreach (GameObject actor in scene.InstanceManager.ActorInstances)
                {
                    // Unity's object equality treats a destroyed object as null, so such entries
                    // are skipped before their components are read.
                    if (actor == null)
                        continue;
                    Statistics stats = actor.GetComponent<StatisticsManager>().Stats;
                    // The format "0.#" keeps at most one decimal, so 87.25 prints as 87.3 and 100
                    // prints as 100.
                    Console.WriteLine($"  {stats.ActorInstanceID} at {actor.transform.position}: health {stats.Health:0.#}, alive {stats.Alive}, invincible {stats.Invincible}");
                }
            }
        }
    }

    /// <summary>
    /// One scene as a Unity scene would hold it: the actors "player" and "guard", the managers,
    /// the camera rig, the HUD, the out-game menu, the console and the input with its canvas; and
    /// the host's frames and keys.
    /// </summary>
    public class Scene
    {
        public const float FrameTime = 1f / 60f;

        public InstanceManager InstanceManager;
        public RuntimeManager RuntimeManager;
        public GameObject Player;
        public GameObject Guard;
        public CameraManager CameraManager;
        public HUDManager HUDManager;
        public MenuManager MenuManager;
        public CommandConsole CommandConsole;
        public InputManager InputManager;

        /// <summary>
        /// A single inventory screen and text are shared by every actor's InventoryManager. The
        /// screen stays inactive until an inventory is opened.
        /// </summary>
        private GameObject inventoryScreen;
        private Text inventoryText;

        public Scene()
        {
            // Empties the scene and resets input and clock, so a second Scene starts from time 0
            // with no leftover objects.
            EngineLoop.Clear();
            GameObject managers = new GameObject("Managers");
            this.InstanceManager = managers.AddComponent<InstanceManager>();
            this.RuntimeManager = managers.AddComponent<RuntimeManager>();

            GameObject canvas = new GameObject("Canvas");
            this.inventoryScreen = child("Inventory", canvas);
            // The screen must exist before actor() runs, because each actor's InventoryManager
            // receives this object and its text.
            this.inventoryScreen.SetActive(false);
            this.inventoryText = this.inventoryScreen.AddComponent<Text>();

            this.Player = this.actor("player", "Ada", "Vale", Vector3.zero, true);
            this.Guard = this.actor("guard", "Gate", "Guard", new Vector3(2f, 0f, -4f), false);
            // This must equal the player's Stats.ActorInstanceID ("player") so that
            // GetActorInstanceByID finds the Player object.
            this.InstanceManager.CurrentPlayerActorInstanceID = "player";
            this.RuntimeManager.PlayerActorInstance = this.Player;

            GameObject rig = new GameObject("CameraRig");
            this.CameraManager = rig.AddComponent<CameraManager>();
            this.CameraManager.RuntimeManager = this.RuntimeManager;
            this.CameraManager.Motor = this.Player.GetComponent<Motor>();
            this.CameraManager.ActiveCamera = child("Main Camera", rig);
            this.CameraManager.ActiveCamera.AddComponent<Camera>();
            this.CameraManager.CameraMountingBracket = child("Bracket", rig);
            this.CameraManager.CameraExtendingArm = child("Arm", rig);
            this.CameraManager.CameraTarget = this.Player.transform;
            // The mounts are children of the player, so they follow it. The first-person mount
            // sits at head height, and the three others sit 2 up and 4 along z, spread by 1 to
            // either side.
            this.CameraManager.FirstPersonMount = mount("FirstPersonMount", this.Player, new Vector3(0f, 1.6f, 0f));
            this.CameraManager.RightMount = mount("RightMount", this.Player, new Vector3(1f, 2f, 4f));
            this.CameraManager.CenterMount = mount("CenterMount", this.Player, new Vector3(0f, 2f, 4f));
            this.CameraManager.LeftMount = mount("LeftMount", this.Player, new Vector3(-1f, 2f, 4f));
            this.CameraManager.ActiveMount = this.CameraManager.FirstPersonMount;
            // Runs after both actors and the camera manager exist, giving each Motor the same
            // camera manager, in list order player then guard.
            foreach (GameObject actor in this.InstanceManager.ActorInstances)
                actor.GetComponent<Motor>().CameraManager = this.CameraManager;

            this.HUDManager = child("HUD", canvas).AddComponent<HUDManager>();
            GameObject statBarArea = child("StatBarArea", this.HUDManager.gameObject);
            this.HUDManager.StatBarText = statBarArea.AddComponent<Text>();
            // DisplayUIGroup indexes this array by (int)HUDGroup, and StatBarArea is value 0, so
            // it must sit at index 0.
            this.HUDManager.UIGroups = new GameObject[] { statBarArea };
            // Only the player's statistics feed the HUD. The guard's statistics have no HUD
            // manager set.
            this.Player.GetComponent<StatisticsManager>().HUDManager = this.HUDManager;

            this.MenuManager = child("Menu", canvas).AddComponent<MenuManager>();
            // The wrapper is the menu's own object, so CloseMenu hides the whole menu, rows
            // included.
            this.MenuManager.MenuWrapper = this.MenuManager.gameObject;
            GameObject row = child("Continue", this.MenuManager.gameObject);
            row.AddComponent<Image>().size = new Vector2(400f, 60f);
            NavigationOption option = row.AddComponent<NavigationOption>();
            option.Type = NavigationButtonType.Row;
            Text label = child("Label", row).AddComponent<Text>();
            label.text = "Continue";
            label.size = new Vector2(200f, 40f);
            // The point (960, 540) is the centre of the 1920 by 1080 screen that Camera maps
            // points over.
            row.transform.position = new Vector3(960f, 540f, 0f);
            UnityEvent closeMenu = new UnityEvent();
            closeMenu.AddListener(this.MenuManager.CloseMenu);
            // Options holds one event, matching the single row. With a count of 1, SelectNextIndex
            // gives (0+1)%1 = 0 and SelectPreviousIndex gives (0+1-1)%1 = 0, so the selection
            // never leaves it.
            this.MenuManager.Options.Add(closeMenu);

            // The console sits on its own object, but its wrapper and text sit under the canvas.
            this.CommandConsole = new GameObject("CommandConsole").AddComponent<CommandConsole>();
            this.CommandConsole.InstanceManager = this.InstanceManager;
            this.CommandConsole.RuntimeManager = this.RuntimeManager;
            this.CommandConsole.ConsoleWrapper = child("Console", canvas);
            this.CommandConsole.ConsoleText = this.CommandConsole.ConsoleWrapper.AddComponent<Text>();

            this.InputManager = new GameObject("Input").AddComponent<InputManager>();
            this.InputManager.Motor = this.Player.GetComponent<Motor>();
            this.InputManager.CameraManager = this.CameraManager;
            this.InputManager.InventoryManager = this.Player.GetComponent<InventoryManager>();
            this.InputManager.MenuManager = this.MenuManager;
            this.InputManager.CommandConsole = this.CommandConsole;
            this.InputManager.UIRaycaster = canvas.AddComponent<GraphicRaycaster>();
            this.InputManager.UIEventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            this.InputManager.CursorObject = child("Cursor", canvas);
            this.InputManager.CursorObject.SetActive(false);
            // Set after the input manager exists, so that CloseMenu can switch the input state
            // back to World.
            this.MenuManager.InputManager = this.InputManager;
        }

        /// <summary>
        /// An actor: its statistics, motor, animator, audio, collider, equipment and inventory,
        /// a "PlayerAgent" child active on the player only and a disabled loot object.
        /// </summary>
        private GameObject actor(string id, string firstName, string lastName, Vector3 position, bool isPlayer)
        {
            // The object's name is the ID, and the same ID goes into Stats.ActorInstanceID for
            // lookups.
            GameObject actor = new GameObject(id);
            actor.transform.position = position;
            StatisticsManager statistics = actor.AddComponent<StatisticsManager>();
            statistics.Stats.ActorInstanceID = id;
            statistics.Stats.FirstName = firstName;
            statistics.Stats.LastName = lastName;
            Motor motor = actor.AddComponent<Motor>();
            motor.Actor = statistics;
            motor.Animator = actor.AddComponent<Animator>();
            statistics.AudioSource = actor.AddComponent<AudioSource>();
            // The collider's radius defaults to 0.5, which lets Physics.Raycast hit the actor.
            actor.AddComponent<SphereCollider>();
            motor.EquipmentManager = actor.AddComponent<EquipmentManager>();
            // The equipment manager shares the motor's Animator, so the stance integers land on
            // the same parameters.
            motor.EquipmentManager.Animator = motor.Animator;
            statistics.InventoryManager = actor.AddComponent<InventoryManager>();
            statistics.InventoryManager.InstanceManager = this.InstanceManager;
            statistics.InventoryManager.Actor = statistics;
            statistics.InventoryManager.InventoryScreen = this.inventoryScreen;
            statistics.InventoryManager.InventoryText = this.inventoryText;
            // Only the player's PlayerAgent child is active. The guard's child stays inactive, and
            // so do any behaviours on it.
            child("PlayerAgent", actor).SetActive(isPlayer);
            GameObject loot = child("Loot", actor);
            statistics.LootWorldObject = loot.AddComponent<WorldObject>();
            statistics.LootWorldObject.Type = WorldObjectType.Container;
            statistics.LootWorldObject.Container = loot.AddComponent<Container>();
            // The loot is a container WorldObject, created disabled.
            statistics.LootWorldObject.enabled = false;
            // Registration order sets the order of lookups, of the camera wiring and of Main's
            // printout.
            this.InstanceManager.ActorInstances.Add(actor);
            return actor;
        }

        private static GameObject child(string name, GameObject parent)
        {
            GameObject child = new GameObject(name);
            // Parenting makes the child move with its parent and ties its activeInHierarchy to the
            // parent's.
            child.transform.SetParent(parent.transform);
            return child;
        }

        private static Transform mount(string name, GameObject actor, Vector3 offset)
        {
            Transform mount = child(name, actor).transform;
            // The offset is local, so it is measured from the actor's position, e.g. 1.6 above it.
            mount.localPosition = offset;
            return mount;
        }

        public static void Frames(int count)
        {
            // A count of zero or less runs no frames.
            for (int i = 0; i < count; i++)
                EngineLoop.Step(FrameTime);
        }

        /// <summary>
        /// Holds the key, by Unity's name, for one frame.
        /// </summary>
        public static void Press(string key)
        {
            // The key is down for this single step only. After the step, Step's Input.EndFrame
            // expires its down state, and SetKey false releases it.
            Input.SetKey(key, true);
            EngineLoop.Step(FrameTime);
            Input.SetKey(key, false);
        }

        /// <summary>
        /// Presses each character's key for a frame ("space" for a space), then "return".
        /// </summary>
        public static void Type(string line)
        {
            foreach (char character in line)
                Press(character == ' ' ? "space" : character.ToString());
            Press("return");
        }
    }
}
