/*
 * Represents one usable move of a weapon. Use checks the owning actor's stamina and magic, fires
 * the animator trigger for its equip slot, charges the costs and starts a delay timer. Update
 * counts that delay in scaled time. Once it passes UseEffectDelay, Update plays a random use sound
 * through the actor's AudioSource, invokes OnUse and activates every hit box.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Technique : MonoBehaviour
    {
        public int ID;
        public Weapon Weapon;
        public string FriendlyName;
        public EquipableArea EquipSlots;
        public HitBox[] HitBoxes;
        public Animator CharacterAnimator;

        public UnityEvent OnUse;
        public int StaminaCost;
        public int MagicCost;

        public float UseEffectDelay = 0.3f;
        public bool Increment;

        public AudioClip[] UseSounds;

        private string useLeftAnimatorField = "UseLeftEquipment";
        private string useAbilityAnimatorField = "UseAbilityEquipment";
        private string useRightAnimatorField = "UseRightEquipment";

        // Use this for initialization
        void Start()
        {
            
        }

        /// <summary>
        /// Use sets this and Update clears it when the delay ends; calling Use again while it is
        /// set does not restart the timer.
        /// </summary>
        bool delayTimerActive;

        float useEffectDelayTimer = 0f;

        // Update is called once per frame
        void Update()
        {
            if (this.delayTimerActive)
            {
                this.useEffectDelayTimer += Time.deltaTime;
                if (this.useEffectDelayTimer > this.UseEffectDelay)
                {
                    // Integer Random.Range excludes the upper bound, so the index is valid
                    // whenever there are sounds; an empty array yields 0, and the check skips
                    // playback.
                    var soundIndex = UnityEngine.Random.Range(0, UseSounds.Length);
                    if (soundIndex < UseSounds.Length)
                    { 
                    this.Weapon.Actor.AudioSource.clip = UseSounds[soundIndex];
                    this.Weapon.Actor.AudioSource.Play();
                    }
                    if (OnUse != null)
                        this.OnUse.Invoke();
                    this.delayTimerActive = false;
                    this.useEffectDelayTimer = 0;

                    // The hit window opens UseEffectDelay seconds after Use, 0.3 by default;
                    // HitBoxes must be non-null.
                    foreach (HitBox hb in HitBoxes)
                        hb.Active = true;
                }
            }
        }

        public void Use()
        {

            // Allowed when every nonzero cost can be paid with some left over; both costs are then
            // charged.
            if((StaminaCost == 0 || this.Weapon.Actor.Stats.Stamina > StaminaCost) && (MagicCost == 0 || this.Weapon.Actor.Stats.Magic > MagicCost))
            {

            // A value other than Left, Ability or Right fires no trigger, but the costs are still
            // charged and the timer still starts.
            switch (this.EquipSlots)
            {
                case EquipableArea.Left:
                    CharacterAnimator.SetTrigger(useLeftAnimatorField);
                    break;
                case EquipableArea.Ability:
                    CharacterAnimator.SetTrigger(useAbilityAnimatorField);
                    break;
                case EquipableArea.Right:
                    CharacterAnimator.SetTrigger(useRightAnimatorField);
                    break;
            }

            // The Increment flag is passed through, so in increment mode the costs go into the
            // temporary-removal lists rather than being subtracted.
            this.Weapon.Actor.ExpendStamina(StaminaCost, this.Increment);
                this.Weapon.Actor.ExpendMagic(MagicCost, this.Increment);
                this.delayTimerActive = true;
            }
        }
    }
}
