/*
 * Builds weapons and techniques by hand on the guard and checks how Motor, Weapon and Technique
 * cooperate: cycling the right-hand equipment and technique, starting a use, then the delayed
 * sound, event and hit box. The weapon helper parents a new object to the guard, links it to the
 * guard's StatisticsManager and EquipmentManager, and appends it to RightEquipment, so the order
 * of calls sets the equipment order. The technique helper adds a right-slot Technique on the
 * weapon's own object and gives it the equipment's animator.
 */
using BrireLor;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Equipment, techniques and weapons on the guard.
    /// </summary>
    public class EquipmentTests
    {
        private Scene scene = new Scene();

        private Weapon weapon(int stanceID)
        {
            GameObject piece = new GameObject("Weapon" + stanceID);
            piece.transform.SetParent(this.scene.Guard.transform);
            Weapon weapon = piece.AddComponent<Weapon>();
            weapon.StanceID = stanceID;
            weapon.Actor = this.scene.Guard.GetComponent<StatisticsManager>();
            weapon.EquipmentManager = this.scene.Guard.GetComponent<EquipmentManager>();
            weapon.EquipmentManager.RightEquipment.Add(weapon);
            return weapon;
        }

        private Technique technique(Weapon weapon)
        {
            Technique technique = weapon.gameObject.AddComponent<Technique>();
            technique.Weapon = weapon;
            technique.EquipSlots = EquipableArea.Right;
            technique.CharacterAnimator = weapon.EquipmentManager.Animator;
            return technique;
        }

        [Fact]
        public void NextEquipAndTechniqueThenUseFiresTheEffectAfterTheDelay()
        {
            Motor motor = this.scene.Guard.GetComponent<Motor>();
            Weapon sword = this.weapon(1);
            Weapon spear = this.weapon(2);
            // The spear starts inactive, so NextRightEquip has to switch from the sword, which is
            // first in RightEquipment, to the spear.
            spear.gameObject.SetActive(false);
            // Two techniques are added so NextRightTechnique has one to move to; thrust, the
            // second, is the one expected to fire.
            this.technique(spear);
            Technique thrust = this.technique(spear);
            AudioClip clip = new AudioClip();
            thrust.UseSounds = new[] { clip };
            HitBox tip = spear.gameObject.AddComponent<HitBox>();
            thrust.HitBoxes = new[] { tip };
            int used = 0;
            thrust.OnUse.AddListener(() => used++);

            motor.NextRightEquip();
            motor.NextRightTechnique();
            motor.UseRight();
            // After one frame, the stance is 2 and the use flag is set, but the hit box is still
            // inactive because the effect waits out a delay.
            Scene.Frames(1);

            Assert.False(sword.gameObject.activeSelf);
            Assert.True(spear.gameObject.activeSelf);
            Assert.Equal(2, motor.Animator.GetInteger("RightStance"));
            Assert.True(motor.Animator.GetBool("UseRightEquipment"));
            Assert.False(tip.Active);

            // Twenty more frames pass the delay. The use sound then plays on the actor's
            // AudioSource, OnUse fires exactly once, and the hit box becomes active.
            Scene.Frames(20);

            Assert.Same(clip, sword.Actor.AudioSource.clip);
            Assert.True(sword.Actor.AudioSource.isPlaying);
            Assert.Equal(1, used);
            Assert.True(tip.Active);
        }

        [Fact]
        public void TechniqueWhoseCostCannotBePaidDoesNothing()
        {
            Technique slash = this.technique(this.weapon(1));
            // The cost is 50 against 40 stamina. Regen is off so stamina cannot grow past the cost
            // during the 30 frames.
            slash.StaminaCost = 50;
            slash.Weapon.Actor.Stats.Stamina = 40f;
            slash.Weapon.Actor.Stats.CanHealS = false;
            int used = 0;
            slash.OnUse.AddListener(() => used++);

            slash.Use();
            Scene.Frames(30);

            // No stamina is taken, the animator flag stays off, and OnUse never fires, so a
            // technique that cannot be paid for is refused entirely.
            Assert.Equal(40f, slash.Weapon.Actor.Stats.Stamina);
            Assert.False(slash.CharacterAnimator.GetBool("UseRightEquipment"));
            Assert.Equal(0, used);

            // Stamina can now pay (10 of 40) but magic cannot (10 of 5). Stamina staying at 40
            // shows that neither cost is taken when either one fails.
            slash.StaminaCost = 10;
            slash.MagicCost = 10;
            slash.Weapon.Actor.Stats.Magic = 5f;
            slash.Weapon.Actor.Stats.CanHealM = false;
            slash.Use();
            Scene.Frames(30);

            Assert.Equal(40f, slash.Weapon.Actor.Stats.Stamina);
            Assert.Equal(0, used);
        }

        [Fact]
        public void ToggleEnabledSetsTheRightStance()
        {
            Weapon sword = this.weapon(3);
            Animator animator = sword.EquipmentManager.Animator;

            // Enabling writes the weapon's StanceID to RightStance. Disabling writes -1 and
            // deactivates the weapon's object.
            sword.ToggleEnabled(true);

            Assert.Equal(3, animator.GetInteger("RightStance"));

            sword.ToggleEnabled(false);

            Assert.Equal(-1, animator.GetInteger("RightStance"));
            Assert.False(sword.gameObject.activeSelf);
        }
    }
}
