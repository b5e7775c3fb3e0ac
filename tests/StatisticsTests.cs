/*
 * Checks the guard's and player's StatisticsManager frame by frame: regen steps, how a hit's
 * damage depends on protection and balance, stagger escalation, stamina and magic spending
 * including temporary increments, death with loot, defaults filled on the first frame, and the
 * HUD's stat bar. The constructor caches the guard's manager from this test's Scene. The hit
 * helper passes 0 as the third argument and default damage type and slot, so only base damage,
 * momentum, protection and the optional weapon event vary between calls.
 */
using System.Collections.Generic;
using BrireLor;
using Example;
using UnityEngine.Events;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Regen, damage, stagger, spending, death and the HUD, on the guard and the player.
    /// </summary>
    public class StatisticsTests
    {
        private Scene scene = new Scene();
        private StatisticsManager guard;

        public StatisticsTests()
        {
            this.guard = this.scene.Guard.GetComponent<StatisticsManager>();
        }

        private void hit(int baseDamage, float momentum, ProtectionLevel protection, UnityEvent weaponHitEvent = null)
        {
            this.guard.ReceiveHit(baseDamage, momentum, 0, protection, default(DamageType), default(AparrelSlot), weaponHitEvent, null);
        }

        [Fact]
        public void ExpendStaminaReachesTheHUDWhichHidesTheStatBarAfterTwoSeconds()
        {
            StatisticsManager player = this.scene.Player.GetComponent<StatisticsManager>();
            // Regen is switched off for all three stats so the HUD shows exactly the spent amount.
            player.Stats.CanHealH = false;
            player.Stats.CanHealS = false;
            player.Stats.CanHealM = false;
            Scene.Frames(1);

            player.ExpendStamina(10f);
            Scene.Frames(1);

            // The HUD receives 90 and prints whole numbers in the bar text. The bar area is shown
            // on the change and is expected to be hidden after 120 further frames.
            Assert.Equal(90f, this.scene.HUDManager.StaminaDisplayValue);
            Assert.Equal("Health 100  Stamina 90  Magic 100", this.scene.HUDManager.StatBarText.text);
            Assert.True(this.scene.HUDManager.UIGroups[(int)HUDGroup.StatBarArea].activeSelf);

            Scene.Frames(120);

            Assert.False(this.scene.HUDManager.UIGroups[(int)HUDGroup.StatBarArea].activeSelf);
        }

        [Fact]
        public void RegenAddsAStepEachFrameUpToTheMaximum()
        {
            // Regen adds 0.2 per frame, so 99.7 health becomes 99.9 and 50 magic becomes 50.2. Two
            // more frames would reach 100.3, but health stops at 100.
            this.guard.Stats.Health = 99.7f;
            this.guard.Stats.Magic = 50f;
            Scene.Frames(1);

            Assert.Equal(99.9f, this.guard.Stats.Health, 3);
            Assert.Equal(50.2f, this.guard.Stats.Magic, 3);

            Scene.Frames(2);

            Assert.Equal(100f, this.guard.Stats.Health);
        }

        [Fact]
        public void UnprotectedAndPartialHitsFollowTheirRules()
        {
            int weaponHits = 0;
            UnityEvent weaponHit = new UnityEvent();
            weaponHit.AddListener(() => weaponHits++);

            // An unprotected hit of 10 with momentum 5 takes health from 100 to 90 and fires the
            // weapon event once. A partial hit of the same size costs only 5, taking health from
            // 90 to 85.
            this.hit(10, 5f, ProtectionLevel.Unprotected, weaponHit);

            Assert.Equal(90f, this.guard.Stats.Health);
            Assert.Equal(1, weaponHits);

            this.hit(10, 5f, ProtectionLevel.Partial);

            Assert.Equal(85f, this.guard.Stats.Health);

            // Off balance and staggered, a hit of base 1 costs 10 (85 to 75) and knocks the guard
            // over.
            this.guard.Stats.OffBalance = true;
            this.guard.Stats.Staggered = true;
            this.hit(1, 5f, ProtectionLevel.Unprotected);

            Assert.Equal(75f, this.guard.Stats.Health);
            Assert.True(this.guard.Stats.Fallen);
        }

        [Fact]
        public void FullProtectionNeverKills()
        {
            this.guard.Stats.Health = 10f;

            // Full protection leaves at least 1 health: 14 damage against 10 health stops at 1,
            // and the guard stays alive.
            this.hit(14, 0f, ProtectionLevel.Full);

            Assert.Equal(1f, this.guard.Stats.Health);
            Assert.True(this.guard.Stats.Alive);
        }

        [Fact]
        public void StaggerEscalatesToOffBalanceThenFallen()
        {
            // Two calls with false only stagger. The call without an argument escalates one step
            // each time: staggered, then off balance, then fallen.
            this.guard.ReceiveStagger(false);
            this.guard.ReceiveStagger(false);

            Assert.True(this.guard.Stats.Staggered);
            Assert.False(this.guard.Stats.OffBalance);

            this.guard.ReceiveStagger();

            Assert.True(this.guard.Stats.OffBalance);
            Assert.False(this.guard.Stats.Fallen);

            this.guard.ReceiveStagger();

            Assert.True(this.guard.Stats.Fallen);
        }

        [Fact]
        public void AHitWithNoStaminaLeftStaggers()
        {
            // With zero stamina, even a zero-damage partial hit staggers, and it goes only one
            // step.
            this.guard.Stats.Stamina = 0f;

            this.hit(0, 0f, ProtectionLevel.Partial);

            Assert.True(this.guard.Stats.Staggered);
            Assert.False(this.guard.Stats.OffBalance);
        }

        [Fact]
        public void ExpendingSpendsOnlyWhatIsLeftOrKeepsIncrements()
        {
            // Of the stamina spends, 30 is taken from 100 to leave 70, and the later 80, more than
            // is left, is not taken.
            this.guard.ExpendStamina(30f);
            this.guard.ExpendStamina(80f);
            this.guard.ExpendMagic(100);
            this.guard.ExpendMagic(40);

            Assert.Equal(70f, this.guard.Stats.Stamina);
            Assert.Equal(60f, this.guard.Stats.Magic);

            // With increment set, the stat value stays the same and the amount is cast to int.
            // Positive amounts are added to the list and negative ones remove a match: 5.5 adds 5,
            // 7 adds 7, -5.9 removes the 5, giving {7}. For magic, 3 adds 3 and -4 finds no 4,
            // giving {3}.
            this.guard.ExpendStamina(5.5f, true);
            this.guard.ExpendStamina(7f, true);
            this.guard.ExpendStamina(-5.9f, true);
            this.guard.ExpendMagic(3, true);
            this.guard.ExpendMagic(-4, true);

            Assert.Equal(new List<int> { 7 }, this.guard.Stats.StaminaTemporarilyRemovedIncrements);
            Assert.Equal(new List<int> { 3 }, this.guard.Stats.MagicTemporarilyRemovedIncrements);
            Assert.Equal(70f, this.guard.Stats.Stamina);

            // After Stats is cleared, InitializeStats creates a new Stats whose increment list
            // starts empty, so only the 2 appears.
            this.guard.Stats = null;
            this.guard.InitializeStats();
            this.guard.ExpendStamina(2f, true);

            Assert.Equal(new List<int> { 2 }, this.guard.Stats.StaminaTemporarilyRemovedIncrements);
        }

        [Fact]
        public void AFatalHitKillsAndOpensTheLoot()
        {
            // 200 damage kills the guard. The loot world object takes the actor's name and is
            // enabled.
            this.hit(200, 5f, ProtectionLevel.Unprotected);

            Assert.False(this.guard.Stats.Alive);
            Assert.Equal("Gate Guard", this.guard.LootWorldObject.Name);
            Assert.True(this.guard.LootWorldObject.enabled);
        }

        [Fact]
        public void StartFillsSkillsAndAttributesWithDefaults()
        {
            // The first frame replaces this one-entry Attributes dictionary, 99 included, with
            // nine attributes all at 10. It also creates four skill categories whose values each
            // sum to 45, and QuestStates.
            this.guard.Stats.Attributes = new Dictionary<int, int> { { 0, 99 } };

            Scene.Frames(1);

            Assert.Equal(9, this.guard.Stats.Attributes.Count);
            Assert.All(this.guard.Stats.Attributes.Values, value => Assert.Equal(10, value));
            Assert.Equal(new[] { 0, 1, 2, 3 }, this.guard.Stats.SkillValueCategories.Keys);
            Assert.All(this.guard.Stats.SkillValueCategories.Values, skills => Assert.Equal(45, System.Linq.Enumerable.Sum(skills.Values)));
            Assert.NotNull(this.guard.Stats.QuestStates);
        }
    }
}
