/*
 * Runs an in-game text console that reads key presses while CommandConsoleOpen is set and runs
 * debug commands on actors looked up through InstanceManager. Update builds ConsoleInput from
 * single key presses, can append the ActorInstanceID of an actor that is clicked, and on Enter
 * hands the line to SubmitCurrentInput. That method splits the line into an actor ID, a command
 * word and an optional parameter, then runs the matching private action. It pushes the line, or an
 * error line, onto the fixed-size consoleLines history, where the newest line sits at the end.
 * Update redraws the input above the history every frame.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;
using UnityEngine.UI;

namespace BrireLor
{
    public class CommandConsole : MonoBehaviour
    {
        public InstanceManager InstanceManager;
        public RuntimeManager RuntimeManager;

        public GameObject ConsoleWrapper;
        public Text ConsoleText;
        public string ConsoleInput;

        public bool CommandConsoleOpen;
        /// <summary>
        /// History buffer of MaxConsoleLines entries; the last index holds the newest line, and
        /// entries stay null until submissions fill them.
        /// </summary>
        public string[] consoleLines;

        int MaxConsoleLines = 10;
        string UpArrowKey = "up";
        string EnterKey = "return";
        string BackspaceKey = "backspace";
        string SpaceKey = "space";
        /// <summary>
        /// Each character is polled as a key name, and a key press appends that same character to
        /// the input.
        /// </summary>
        string consoleViableKeys = "abcdefghijklmnopqrstuvwxyz.0987654321=";
        /// <summary>
        /// The input forms are 'id.command [number or text]' and 'command id [number or text]', for
        /// example 'player.kill', 'kill guard' or 'spawn guard 3'.
        /// </summary>
        string subWordDelimiter = ".";
        string wordDelimiter = " ";
        bool oldSpaceKeyState;

        /// <summary>
        /// A command runs only when the lowercased command word equals one of these entries.
        /// </summary>
        string[] commandWords = new string[] 
        {
            "kill",
            "drive",
            "resurrect",
            "spawn",
            "respawn",
            "despawn",
            "setplayer",
            "setstat",
            "tgm"
        };

        void Start()
        {
            consoleLines = new string[MaxConsoleLines];
        }

        void Update()
        {
            if(CommandConsoleOpen)
            {
                ConsoleWrapper.SetActive(true);

                // Space is tested on every pass of the loop, and TrimEnd runs before the append,
                // so each word is followed by at most one space.
                for(int i = 0; i < consoleViableKeys.Length; i++)
                {
                    if (Input.GetKeyDown(consoleViableKeys[i].ToString()))
                        ConsoleInput += consoleViableKeys[i];
                    else if(Input.GetKeyDown(SpaceKey) && !oldSpaceKeyState)
                        ConsoleInput = ConsoleInput.TrimEnd() + " ";
                }

                oldSpaceKeyState = Input.GetKeyDown(SpaceKey);

                // Up recalls the newest history line; with no history yet the input stays.
                if (Input.GetKeyDown(UpArrowKey))
                    ConsoleInput = consoleLines[consoleLines.Length-1] ?? ConsoleInput;

                // Clicking an actor within 25 units of the main camera appends its
                // ActorInstanceID, so an ID can be entered without typing it.
                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 25f))
                        if (hit.transform.gameObject.GetComponent<StatisticsManager>() != null)
                            ConsoleInput += hit.transform.gameObject.GetComponent<StatisticsManager>().Stats.ActorInstanceID;
                }

                // SUBMIT command
                if (Input.GetKeyDown(EnterKey))
                    SubmitCurrentInput();

                // The guard keeps Substring from being called on an empty input.
                if (Input.GetKeyDown(BackspaceKey) && !string.IsNullOrEmpty(ConsoleInput))
                    ConsoleInput = ConsoleInput.Substring(0, ConsoleInput.Length - 1);

                // Update Console Display
                string allConsoleLines = "";
                // Walks from newest to oldest, so the latest line appears directly under the
                // input.
                for(int i = consoleLines.Length-1; i >= 0; i--)
                {
                    if(i < MaxConsoleLines)
                        allConsoleLines += consoleLines[i] + "\n";
                }

                ConsoleText.text = ConsoleInput + "\n" + allConsoleLines;
            }
            else
            {
                ConsoleWrapper.SetActive(false);
            }
        }

        private void SubmitCurrentInput()
        {
            // Check if there is a prefixed Statistics ID
            string actorInstanceID = "";
            bool instanceIDFound = false;
            bool commandFoundAndExecuted = false;

            // A dot counts as an ID prefix only when it comes before the first space, or when
            // there is no space; 'guard.kill' gives the ID 'guard', while 'setstat guard
            // basespeed=2.5' has its dot after a space and gets no prefix.
            if(ConsoleInput.IndexOf(subWordDelimiter) != -1 && 
                (ConsoleInput.IndexOf(subWordDelimiter) < ConsoleInput.IndexOf(wordDelimiter) || ConsoleInput.IndexOf(wordDelimiter) == -1))
            {
                instanceIDFound = true;
                actorInstanceID = ConsoleInput.Split(wordDelimiter)[0].Split(subWordDelimiter)[0];

                // 'player' as a prefix, in any letter case, is replaced by the current player's
                // ID.
                if(actorInstanceID.ToLower() == "player")
                    actorInstanceID = InstanceManager.CurrentPlayerActorInstanceID;
            }

            string[] words = ConsoleInput.Split(wordDelimiter);
            int parameter = 1;
            // With a prefix, the command is the text after the first dot in the first word.
            string potentialCommand = instanceIDFound ? words[0].Substring(words[0].IndexOf(".") + 1) : words[0];
            
            // If there is more than 1 word in the inputted string
            if(words.Length > 1)
            {
                if(!instanceIDFound) 
                {
                    // Without a prefix, the second word is the ID in lowercase, so 'kill Guard'
                    // targets 'guard'.
                    actorInstanceID = words[1].ToLower();

                    if(words.Length == 3)
                    {    
                        // TryParse writes 0 into parameter when the text is not a number, so
                        // 'spawn guard x' gets a count of 0 and spawns nothing; a line without a
                        // third word keeps the count at 1.
                        if(int.TryParse(words[2], out parameter))
                            parameter = int.Parse(words[2]);
                    }
                }
                else
                {
                    if(words.Length == 2)
                    {
                        // With a prefix, the number is the second word, as in 'guard.spawn 3'.
                        if(int.TryParse(words[1], out parameter))
                            parameter = int.Parse(words[1]);
                    }
                }
            }

            string stringParameter = "";

            // The last word of a two- or three-word line becomes the text parameter, such as
            // 'forward' in 'drive guard forward' or 'basespeed=2' in 'guard.setstat basespeed=2'.
            if(words.Length == 2)
                stringParameter = words[1];
            else if(words.Length == 3)
                stringParameter = words[2];

            foreach(string commandWord in commandWords)
            {
                if(potentialCommand.ToLower() == commandWord)
                {
                    switch(potentialCommand)
                    {
                        case "kill":
                            KillActor(actorInstanceID);
                            break;
                        case "resurrect":
                            ResurrectActor(actorInstanceID);
                            break;
                        case "spawn":
                            SpawnActor(actorInstanceID, parameter);
                            break;
                        case "despawn":
                            DespawnActor(actorInstanceID);
                            break;
                        case "respawn":
                            RespawnActor(actorInstanceID);
                            break;
                        case "setplayer":
                            SetActorToPlayer(actorInstanceID);
                            break;
                        case "drive":
                            DriveMotor(actorInstanceID, stringParameter);
                            break;
                        case "setstat":
                            SetStat(actorInstanceID, stringParameter);
                            break;
                        case "tgm":
                            ToggleActorGodMode(actorInstanceID);
                            break;
                        default:
                            break;
                    }

                    // A match makes the history echo the input; with no match it gets an error
                    // line that names the command.
                    commandFoundAndExecuted = true;
                }
            }

            // Shifts every entry down by one, dropping index 0 and putting the result at the end;
            // with 10 lines, entry 1 moves to 0 and entry 9 to 8.
            string[] newConsoleLines = new string[MaxConsoleLines];
            
            for(int i = 0; i < MaxConsoleLines-1; i++)
                newConsoleLines[i] = consoleLines[i+1];

            newConsoleLines[MaxConsoleLines-1] = commandFoundAndExecuted ? ConsoleInput : "ERROR - '" + potentialCommand + "' IS NOT A VALID COMMAND - ( " + ConsoleInput + " )";

            ConsoleInput = "";
            consoleLines = newConsoleLines;
        }

        private void SetStat(string instanceID, string parameter)
        {
            StatisticsManager sm = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>();
            // Expects 'name=value', and only basespeed is handled, so 'basespeed=2.5' sets
            // Motor.BaseSpeed to 2.5 and other names do nothing.
            string statToSet = parameter.Split('=')[0];
            string statValue = parameter.Split('=')[1];

            switch(statToSet.ToLower())
            {
                case "basespeed":
                    sm.gameObject.GetComponent<Motor>().BaseSpeed = float.Parse(statValue);
                    break;
                default:
                    break;
            }
        }

        private void KillActor(string instanceID)
        {
            StatisticsManager sm = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>();
            sm.Stats.Alive = false;
            sm.Stats.Health = 0.0f;
        }

        private void ResurrectActor(string instanceID)
        {
            StatisticsManager sm = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>();
            sm.Stats.Alive = true;
            // Revives with Health 1.0 rather than the maximum, unlike RespawnActor.
            sm.Stats.Health = 1.0f;
        }

        private void SpawnActor(string instanceID, int? instanceCount = 1)
        {
            StatisticsManager sm = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>();
            // Each copy is registered under the id followed by the count of registered actors,
            // e.g. guard2, so later commands can address it.
            for (int i = 0; i < instanceCount; i++)
            {
                // Copies appear at the source's position and rotation; because Add follows, each
                // suffix is one higher than the last, so with 5 actors registered the copies
                // become guard5 and then guard6.
                GameObject copy = Instantiate(sm.gameObject, sm.transform.position, sm.transform.rotation);
                copy.GetComponent<StatisticsManager>().Stats.ActorInstanceID = instanceID + InstanceManager.ActorInstances.Count;
                InstanceManager.ActorInstances.Add(copy);
            }
        }

        private void RespawnActor(string instanceID)
        {
            StatisticsManager sm = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>();
            sm.Stats.Alive = true;
            // Respawning refills health, stamina and magic to their maximums and marks the actor
            // alive.
            sm.Stats.Health = sm.Stats.MaxHealth;
            sm.Stats.Stamina = sm.Stats.MaxStamina;
            sm.Stats.Magic = sm.Stats.MaxMagic;
        }

        private void DespawnActor(string instanceID)
        {
            StatisticsManager sm = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>();
            Destroy(sm.gameObject);
        }

        private void SetActorToPlayer(string instanceID)
        {
            // The current player's direct children named 'PlayerAgent' are turned off before the
            // new actor's are turned on, so control passes by switching those child objects.
            GameObject existingPlayerActorInstance = InstanceManager.GetActorInstanceByID(InstanceManager.CurrentPlayerActorInstanceID);

            foreach(Transform childTransform in existingPlayerActorInstance.transform)
            {
                if(childTransform.gameObject.name == "PlayerAgent")
                    childTransform.gameObject.SetActive(false);
            }

            GameObject newPlayerActorInstance = InstanceManager.GetActorInstanceByID(instanceID);
            foreach(Transform childTransform in newPlayerActorInstance.transform)
            {
                if(childTransform.gameObject.name == "PlayerAgent")
                    childTransform.gameObject.SetActive(true);
            }

            // Both the runtime reference and the stored ID are updated, so later 'player' prefixes
            // resolve to the new actor.
            RuntimeManager.PlayerActorInstance = newPlayerActorInstance;
            InstanceManager.CurrentPlayerActorInstanceID = instanceID;
        }

        private void ToggleActorGodMode(string instanceID)
        {
            Statistics Stats = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<StatisticsManager>().Stats;
            Stats.Invincible = !Stats.Invincible;
        }

        private void DriveMotor(string instanceID, string direction)
        {
            Motor motor = InstanceManager.GetActorInstanceByID(instanceID).GetComponent<Motor>();

            // Each direction flips its own flag, so repeating a drive command stops that movement;
            // the names are case-sensitive, and an unknown name does nothing.
            switch(direction)
            {
                case "forward":
                    motor.DriveForward = !motor.DriveForward;
                    break;
                case "backward":
                    motor.DriveBackward = !motor.DriveBackward;
                    break;
                case "left":
                    motor.DriveLeft = !motor.DriveLeft;
                    break;
                case "rotateleft":
                    motor.DriveRotateLeft = !motor.DriveRotateLeft;
                    break;
                case "right":
                    motor.DriveRight = !motor.DriveRight;
                    break;
                case "rotateright":
                    motor.DriveRotateRight = !motor.DriveRotateRight;
                    break;
                default:
                    break;
            }
        }
    }
}
