/*
 * Drives the developer console the way a player would. Each test opens the console with the
 * back-quote key when it is closed, types a command line, and then checks the result: the guard's
 * or player's statistics, the instance registry, the Motor, or the console's own history and text.
 * xUnit builds a fresh class instance for every test, so each one gets its own Scene and never
 * sees another test's commands. Parallel runs are off for the whole assembly because Scene.Press,
 * Scene.Type, Scene.Frames and Input are static and shared by every test class.
 */
using BrireLor;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The developer console, typed into through the keyboard as a player would.
    /// </summary>
    public class ConsoleTests
    {
        private Scene scene = new Scene();

        /// <summary>
        /// Fetches the actor's Statistics through its StatisticsManager, so asserts read the values
        /// a console command has just changed.
        /// </summary>
        private Statistics stats(GameObject actor)
        {
            return actor.GetComponent<StatisticsManager>().Stats;
        }

        /// <summary>
        /// Presses back-quote only when the console is closed, because the key toggles it. Pressing
        /// it on an open console would close the console before the line is typed.
        /// </summary>
        private void type(string line)
        {
            if (!this.scene.CommandConsole.CommandConsoleOpen)
                Scene.Press("`");
            Scene.Type(line);
        }

        [Fact]
        public void TypedCommandRunsAndIsLoggedInTheHistory()
        {
            this.type("kill guard");

            Assert.False(this.stats(this.scene.Guard).Alive);
            Assert.Equal(0f, this.stats(this.scene.Guard).Health);
            // Index 9 of consoleLines is where every test here expects the newest history line.
            // The text field is expected to begin with a newline before the echoed command.
            Assert.Equal("kill guard", this.scene.CommandConsole.consoleLines[9]);
            Assert.StartsWith("\nkill guard\n", this.scene.CommandConsole.ConsoleText.text);
        }

        [Fact]
        public void IdFormNamesTheCurrentPlayer()
        {
            // The id form is an instance id, a dot and a command. Here "player" resolves to the
            // current player, and the guard is checked to show that no other actor was hit.
            this.type("player.kill");

            Assert.False(this.stats(this.scene.Player).Alive);
            Assert.True(this.stats(this.scene.Guard).Alive);
        }

        [Fact]
        public void UnknownCommandLogsAnError()
        {
            // Up then return on a fresh console submits an empty line. The error therefore quotes
            // an empty command and shows empty brackets.
            Scene.Press("`");
            Scene.Press("up");
            Scene.Press("return");

            Assert.Equal("ERROR - '' IS NOT A VALID COMMAND - (  )", this.scene.CommandConsole.consoleLines[9]);

            this.type("jump guard");

            // The error quotes only the first word as the command and echoes the whole typed line
            // between the brackets.
            Assert.Equal("ERROR - 'jump' IS NOT A VALID COMMAND - ( jump guard )", this.scene.CommandConsole.consoleLines[9]);
        }

        [Fact]
        public void ResurrectGivesOneHealth()
        {
            // Resurrect is expected to restore Alive with exactly 1 health rather than a full
            // refill, unlike respawn below.
            this.type("kill guard");
            this.type("resurrect guard");

            Assert.True(this.stats(this.scene.Guard).Alive);
            Assert.Equal(1f, this.stats(this.scene.Guard).Health);
        }

        [Fact]
        public void RespawnRestoresEveryStatistic()
        {
            Statistics guard = this.stats(this.scene.Guard);
            // Every stat is moved away from its default, so the assertion shows that respawn
            // resets each one (Alive, and Health, Stamina and Magic back to 100), not only Alive
            // and Health.
            guard.Alive = false;
            guard.Health = 0f;
            guard.Stamina = 3f;
            guard.Magic = 4f;

            this.type("respawn guard");

            Assert.True(guard.Alive);
            Assert.Equal(new[] { 100f, 100f, 100f }, new[] { guard.Health, guard.Stamina, guard.Magic });
        }

        [Fact]
        public void SpawnRegistersAddressableCopies()
        {
            // Two actors exist beforehand, so adding two copies gives a count of 4. The copies are
            // expected to get the ids guard2 and guard3 and to sit at the original guard's
            // position.
            this.type("spawn guard 2");

            Assert.Equal(4, this.scene.InstanceManager.ActorInstances.Count);
            GameObject copy = this.scene.InstanceManager.GetActorInstanceByID("guard3");
            Assert.NotNull(this.scene.InstanceManager.GetActorInstanceByID("guard2"));
            // Positions are compared through ToString, which rounds to two decimals, so tiny float
            // differences still pass.
            Assert.Equal(this.scene.Guard.transform.position.ToString(), copy.transform.position.ToString());

            // The copy's id works in the id form, and killing the copy leaves the original guard
            // alive.
            this.type("guard3.kill");

            Assert.False(this.stats(copy).Alive);
            Assert.True(this.stats(this.scene.Guard).Alive);
        }

        [Fact]
        public void DespawnRemovesTheActor()
        {
            this.type("despawn guard");

            // This uses == rather than Assert.Null because Unity's overloaded == reports a
            // destroyed object as null while the C# reference itself is not null.
            Assert.True(this.scene.Guard == null);
            Assert.Null(this.scene.InstanceManager.GetActorInstanceByID("guard"));
        }

        [Fact]
        public void SetPlayerMovesControlAndTheCurrentPlayer()
        {
            // After setplayer, the "player" id form resolves to the guard, so player.kill kills
            // the guard.
            this.type("setplayer guard");
            this.type("player.kill");

            Assert.False(this.stats(this.scene.Guard).Alive);
            Assert.Same(this.scene.Guard, this.scene.RuntimeManager.PlayerActorInstance);

            this.type("setplayer player");

            // The first child of each actor is expected to be active only on the actor that is
            // currently controlled.
            Assert.False(this.scene.Guard.transform.GetChild(0).gameObject.activeSelf);
            Assert.True(this.scene.Player.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal("player", this.scene.InstanceManager.CurrentPlayerActorInstanceID);
        }

        [Fact]
        public void SetStatChangesBaseSpeed()
        {
            // The name=value argument is applied to the Motor's BaseSpeed.
            this.type("setstat guard basespeed=3");

            Assert.Equal(3f, this.scene.Guard.GetComponent<Motor>().BaseSpeed);
        }

        [Fact]
        public void DriveMovesTheActorUntilTypedAgain()
        {
            // drive toggles. The first call starts moving the guard, and over 60 frames z is
            // expected to drop by 0.5, checked to 3 decimals.
            this.type("drive guard forward");
            float z = this.scene.Guard.transform.position.z;
            Scene.Frames(60);

            Assert.Equal(z - 0.5f, this.scene.Guard.transform.position.z, 3);

            // The second identical call stops the drive, so the next 60 frames must leave z
            // exactly unchanged.
            this.type("drive guard forward");
            z = this.scene.Guard.transform.position.z;
            Scene.Frames(60);

            Assert.Equal(z, this.scene.Guard.transform.position.z);
        }

        [Fact]
        public void GodModeBlocksDamageUntilToggledOff()
        {
            StatisticsManager guard = this.scene.Guard.GetComponent<StatisticsManager>();
            // tgm toggles god mode. An unprotected hit of 10 base damage leaves health at 100
            // while god mode is on, and takes it from 100 to 90 once it is toggled off.
            this.type("tgm guard");
            guard.ReceiveHit(10, 5f, 0, ProtectionLevel.Unprotected, default(DamageType), default(AparrelSlot), null, null);

            Assert.Equal(100f, guard.Stats.Health);

            this.type("tgm guard");
            guard.ReceiveHit(10, 5f, 0, ProtectionLevel.Unprotected, default(DamageType), default(AparrelSlot), null, null);

            Assert.Equal(90f, guard.Stats.Health);
        }

        [Fact]
        public void ClickOnAnActorAddsItsId()
        {
            Scene.Press("`");
            // A click at this point is expected to land on the player, whose id is then written
            // into the console input field.
            Input.mousePosition = new Vector3(960f, 540f, 0f);
            Input.SetMouseButton(0, true);
            Scene.Frames(1);

            Assert.Equal("player", this.scene.CommandConsole.ConsoleInput);
        }

        [Fact]
        public void BackQuoteTogglesTheConsoleInEveryState()
        {
            Scene.Press("`");
            Scene.Frames(1);

            Assert.True(this.scene.CommandConsole.CommandConsoleOpen);
            Assert.True(this.scene.CommandConsole.ConsoleWrapper.activeSelf);

            // The input state is switched to World before the second press, to show that
            // back-quote closes the console whatever state the input is in.
            this.scene.InputManager.CurrentState = InputState.World;
            Scene.Press("`");
            Scene.Frames(1);

            Assert.False(this.scene.CommandConsole.CommandConsoleOpen);
            Assert.False(this.scene.CommandConsole.ConsoleWrapper.activeSelf);
        }
    }
}
