/*
 * Owns an actor's Statistics and applies changes to it: hit damage by protection level, the
 * stagger-to-fall chain, stamina and magic spending, death and per-frame recovery. Start calls
 * InitializeStats, which creates missing dictionaries and resets skills and attributes to
 * defaults. ReceiveHit computes damage, may chain into a critical blow, kills the actor at zero
 * health and pushes the new values to the HUD. Update regenerates the vitals by fixed per-frame
 * amounts and copies the transform into the stats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class StatisticsManager : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// The critical multiplier scales unprotected damage against an off-balance actor; the
        /// other three weight momentum and scale protected hits.
        /// </summary>
        private float criticalBlowMultiplier = 10f;
        private float momentumToDamageMultiplier = 0.2f;
        private float partialProtectionMultiplier = 0.5f;
        private float fullProtectionMultiplier = 0.75f;

        private int defaultSkillValue = 5;
        private int defaultAttributeValue = 10;

        public Statistics Stats;
        public InventoryManager InventoryManager;
        public WorldObject LootWorldObject;
        public AudioSource AudioSource;
        public ThreatAwareness Awareness;
        public FactionManager FactionManager;
        public HUDManager HUDManager;

        #endregion

        #region Methods

        /// <summary>
        /// An unprotected hit on an off-balance actor knocks it down.
        /// </summary>
        public void ReceiveCriticalBlow(float damage, float momentum, AparrelSlot slot, DamageType damageType)
        {
            ReceiveStagger();
        }

        /// <summary>
        /// Each call advances one step. A fresh actor becomes Staggered, a call while Staggered
        /// sets OffBalance, and a call while OffBalance sets Fallen. With canHitUnbalance false,
        /// only the first step can happen. Motor clears Staggered on its next Update, so reaching
        /// OffBalance needs two calls before then.
        /// </summary>
        public void ReceiveStagger(bool canHitUnbalance = true)
        {
            if (Stats.OffBalance & canHitUnbalance)
            {
                Stats.Fallen = true;
            }
            if (Stats.Staggered)
            {
                if (canHitUnbalance)
                    Stats.OffBalance = true;
            }
            else
                Stats.Staggered = true;
        }

        public void ReceiveHit(int baseDamage, float momentum, int skillValue, ProtectionLevel protection, DamageType damageType, AparrelSlot slot, UnityEvent weaponHitEvent, UnityEvent gripHitEvent)
        {
            float finalDamage = 0;
            // Unprotected damage multiplies the base by momentum * 0.2, while Partial and Full add
            // that term to the base. With base 10 and momentum 20, unprotected gives 40, or 400
            // when off balance. Partial gives (10 + 4) * 0.5 = 7, and Full gives 10.5 truncated to
            // 10. Unprotected damage with zero momentum is 0.
            switch (protection)
            {
                case ProtectionLevel.Unprotected:
                    finalDamage = (int)(baseDamage * (momentum * momentumToDamageMultiplier) * (Stats.OffBalance ? criticalBlowMultiplier : 1));
                    // OffBalance is read here before ReceiveStagger can change it.
                    if (Stats.OffBalance)
                        ReceiveCriticalBlow(finalDamage, momentum, slot, damageType);
                    if (weaponHitEvent != null)
                        weaponHitEvent.Invoke();
                    break;
                case ProtectionLevel.Partial:
                    finalDamage = (int)(partialProtectionMultiplier * (baseDamage + momentum * momentumToDamageMultiplier));
                    break;
                case ProtectionLevel.Full:
                    finalDamage = (int)(fullProtectionMultiplier * (baseDamage + momentum * momentumToDamageMultiplier));
                    // A single Full-protection hit cannot take health to zero; with health 5,
                    // damage is capped at 4.
                    if (finalDamage >= Stats.Health)
                        finalDamage = Stats.Health - 1;
                    break;
            }
            // An Invincible actor loses no health.
            if (!Stats.Invincible)
                Stats.Health = Stats.Health - finalDamage;

            // The death and stagger checks run even for an Invincible actor. A hit that finds
            // stamina at or below zero can set Staggered but cannot advance to OffBalance or
            // Fallen.
            if (Stats.Health <= 0)
                Kill();

            if (Stats.Stamina <= 0)
                ReceiveStagger(false);

            updateStatusUI();
        }

        /// <summary>
        /// Does nothing when no HUDManager is assigned; otherwise it pushes the three vitals and
        /// shows the stat bar group, passing 2.
        /// </summary>
        private void updateStatusUI()
        {
            if (this.HUDManager != null)
            {
                this.HUDManager.HealthDisplayValue = Stats.Health;
                this.HUDManager.StaminaDisplayValue = Stats.Stamina;
                this.HUDManager.MagicDisplayValue = Stats.Magic;
                this.HUDManager.DisplayUIGroup(HUDGroup.StatBarArea, 2f);
            }
        }

        /// <summary>
        /// Without increment, the amount is taken only when stamina is strictly greater, so stamina
        /// 5 with amount 5 stays 5. With increment, a positive amount is added to the
        /// temporary-removal list and a negative one removes the first matching entry. Amounts are
        /// truncated to int, so 2.7 records 2.
        /// </summary>
        public void ExpendStamina(float amount, bool increment = false)
        {
            if (!increment)
            {

                if (Stats.Stamina > amount)
                {
                    Stats.Stamina -= amount;
                }

            }
            else
            {
                if (amount < 0)
                {
                    if (Stats.StaminaTemporarilyRemovedIncrements.Contains((int)-amount))
                        Stats.StaminaTemporarilyRemovedIncrements.Remove((int)-amount);
                }
                else
                {
                    Stats.StaminaTemporarilyRemovedIncrements.Add((int)amount);
                }
            }
            updateStatusUI();
        }

        /// <summary>
        /// The HUD is refreshed before the list is cleared; clearing changes none of the three
        /// vitals.
        /// </summary>
        public void ClearStaminaIncrements()
        {
            updateStatusUI();
            Stats.StaminaTemporarilyRemovedIncrements.Clear();
        }

        public void ClearMagicIncrements()
        {
            updateStatusUI();
            Stats.MagicTemporarilyRemovedIncrements.Clear();
        }

        public void ClearHealthIncrements()
        {
            updateStatusUI();
            Stats.HealthTemporarilyRemovedIncrements.Clear();
        }

        /// <summary>
        /// Follows the same rules as ExpendStamina with an int amount, but the HUD is refreshed
        /// before the change, so it shows the earlier value until the next refresh.
        /// </summary>
        public void ExpendMagic(int amount, bool increment = false)
        {
            updateStatusUI();
            if (!increment)
            {

                if (Stats.Magic > amount)
                {
                    Stats.Magic -= amount;
                }

            }
            else
            {
                if (amount < 0)
                {
                    if (Stats.MagicTemporarilyRemovedIncrements.Contains(-amount))
                        Stats.MagicTemporarilyRemovedIncrements.Remove(-amount);
                }
                else
                {
                    Stats.MagicTemporarilyRemovedIncrements.Add(amount);
                }
            }
        }

        /// <summary>
        /// Sets Alive to false and turns on the loot object under the actor's full name; Motor
        /// disables the Animator on its next Update. LootWorldObject must be assigned, and later
        /// hits repeat the same writes.
        /// </summary>
        public void Kill()
        {
            Stats.Alive = false;
            LootWorldObject.Name = Stats.FirstName + " " + Stats.LastName;
            this.LootWorldObject.enabled = true;
        }

        /// <summary>
        /// Creates only the containers that are missing, but always overwrites skills and
        /// attributes. Categories 0 to 3 each get a new map of skills 0 to 8 set to 5, and
        /// attributes 0 to 8 are set to 10. Any loaded skill or attribute values are therefore
        /// replaced whenever this runs, including from Start.
        /// </summary>
        public void InitializeStats()
        {
            if (this.Stats == null)
                this.Stats = new Statistics();
            if (this.Stats.SkillValueCategories == null)
                this.Stats.SkillValueCategories = new Dictionary<int, Dictionary<int, int>>();

            if (this.Stats.Attributes == null)
                this.Stats.Attributes = new Dictionary<int, int>();


            if (this.Stats.RespectForActor == null)
                this.Stats.RespectForActor = new Dictionary<int, int>();

            if (this.Stats.AdmirationForActor == null)
                this.Stats.AdmirationForActor = new Dictionary<int, int>();

            if (this.Stats.SuspicionOfActor == null)
                this.Stats.SuspicionOfActor = new Dictionary<int, int>();

            if (this.Stats.FactionRank == null)
                this.Stats.FactionRank = new Dictionary<int, int>();

            if (this.Stats.RegionalBounty == null)
                this.Stats.RegionalBounty = new Dictionary<int, int>();

            if (this.Stats.RegionalFame == null)
                this.Stats.RegionalFame = new Dictionary<int, int>();

            if (this.Stats.QuestStates == null)
                this.Stats.QuestStates = new Dictionary<int, int>();

            if (this.Stats.Blendshapes == null)
                this.Stats.Blendshapes = new Dictionary<string, float>();



            // Loop index 4 is used for attributes instead of a skill category, so only four skill
            // categories are made.
            for (int i = 0; i < 5; i++)
                if (i != 4)
                {
                    //Skills
                    Dictionary<int, int> temp = new Dictionary<int, int>();
                    for (int j = 0; j < 9; j++)
                        if (!temp.ContainsKey(j))
                            temp.Add(j, this.defaultSkillValue);
                        else
                            temp[j] = this.defaultSkillValue;

                    if (!this.Stats.SkillValueCategories.ContainsKey(i))
                        this.Stats.SkillValueCategories.Add(i, temp);
                    else
                        this.Stats.SkillValueCategories[i] = temp;
                }
                else
                {
                    //Attributes
                    for (int j = 0; j < 9; j++)
                        if (!this.Stats.Attributes.ContainsKey(j))
                            this.Stats.Attributes.Add(j, this.defaultAttributeValue);
                        else
                            this.Stats.Attributes[j] = this.defaultAttributeValue;
                }
        }

        // Use this for initialization
        void Start()
        {
            this.InitializeStats();
        }

        // Update is called once per frame
        void Update()
        {
            // Health recovery runs whenever CanHealH is set, even at the cap, where it reassigns
            // MaxHealth and refreshes the HUD every frame. Stamina and magic skip both steps when
            // exactly at their caps. A value can pass the cap for one frame: 99.9 + 0.2 gives
            // 100.1, which is set to 100 on the next frame.
            if (this.Stats.CanHealH)
            {
                if (Stats.Health < Stats.MaxHealth)
                    Stats.Health += Stats.HealthRecoveryRate;
                else
                    Stats.Health = Stats.MaxHealth;
                updateStatusUI();
            }

            if (this.Stats.CanHealS)
                if (Stats.Stamina != Stats.MaxStamina)
                {
                    if (Stats.Stamina < Stats.MaxStamina)
                        Stats.Stamina += Stats.StaminaRecoveryRate;
                    else
                        Stats.Stamina = Stats.MaxStamina;
                    updateStatusUI();
                }
            if (this.Stats.CanHealM)
                if (Stats.Magic != Stats.MaxMagic)
                {
                    if (Stats.Magic < Stats.MaxMagic)
                        Stats.Magic += Stats.MagicRecoveryRate;
                    else
                        Stats.Magic = Stats.MaxMagic;
                    updateStatusUI();
                }


            Stats.LocationX = this.gameObject.transform.position.x;
            Stats.LocationY = this.gameObject.transform.position.y;
            Stats.LocationZ = this.gameObject.transform.position.z;

            Stats.RotationX = this.gameObject.transform.eulerAngles.x;
            Stats.RotationY = this.gameObject.transform.eulerAngles.y;
            Stats.RotationZ = this.gameObject.transform.eulerAngles.z;
        }
        #endregion
    }
}
