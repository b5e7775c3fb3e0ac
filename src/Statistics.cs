/*
 * Serializable record of one actor's state: identity, saved position and rotation, vitals with
 * their caps and recovery rates, inventory lists, relations, skills and attributes, appearance,
 * and situation flags. StatisticsManager changes it and fills its dictionaries, and Motor reads
 * Alive, Staggered, Stamina and the sprint costs. Unity's serializer does not handle Dictionary
 * fields, so they stay null until InitializeStats creates them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    [System.Serializable]
    public class Statistics
    {
        #region Fields

        public int ID;
        public string ActorInstanceID;
        public string SpeciesKey = "_Human";
        public string FirstName = "Human";
        public string LastName = "Being";

        /// <summary>
        /// StatisticsManager.Update copies these from the actor's transform every frame; rotation
        /// is stored as Euler degrees.
        /// </summary>
        public float LocationX;
        public float LocationY;
        public float LocationZ;
        public float RotationX;
        public float RotationY;
        public float RotationZ;

        public bool Alive = true;
        public bool IsPlayer = true;
        public int NoiseBeingProduced = 2;

        public List<int> InventoryItemIDs;

        public List<int> InventoryItemQuantities;

        public List<int> ActiveInventoryItemIDs;

        /// <summary>
        /// StatisticsManager.Update adds these once per frame, not scaled by time; at 0.2 per
        /// frame, refilling 100 points takes 500 frames.
        /// </summary>
        public float StaminaRecoveryRate = 0.2f;
        public float MagicRecoveryRate = 0.2f;
        public float HealthRecoveryRate = 0.2f;

        public int MaxHealth = 100;
        public int MaxStamina = 100;
        public int MaxMagic = 100;
        /// <summary>
        /// The current values are floats so fractional recovery can build up, while their caps are
        /// ints.
        /// </summary>
        public float Health = 100f;
        public float Stamina = 100f;
        public float Magic = 100f;
        /// <summary>
        /// Motor charges this every frame while sprinting, on top of StaminaRecoveryRate.
        /// </summary>
        public int SprintCost = 2;

        public int MaxCarryWeight = 100;
        
        public int Level = 1;
        public int Experience = 0;
        public int ExperienceToNextLevel = 1000;

        public Dictionary<int, int> RespectForActor;

        public Dictionary<int, int> AdmirationForActor;

        public Dictionary<int, int> SuspicionOfActor;

        public Dictionary<int, int> FactionRank;

        public Dictionary<int, int> RegionalBounty;

        public Dictionary<int, int> RegionalFame;

        public Dictionary<int, int> QuestStates;

        /// <summary>
        /// Keyed by category, then by skill index; InitializeStats fills categories 0 to 3, each
        /// with skills 0 to 8.
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> SkillValueCategories;

        public Dictionary<int, int> Attributes;

        public Dictionary<string, float> Blendshapes;

        //Appearance Stats
        public int HairstyleID;
        public int FacialHairID;
        public int FacialDetailID;
        public int HairColorR;
        public int HairColorG;
        public int HairColorB;
        public int HairColorA;

        //Situation Stats

        public bool Recoil;
        public int VisualStealthRating;
        public bool InCombat;
        /// <summary>
        /// Staggered, OffBalance and Fallen are the steps that StatisticsManager.ReceiveStagger
        /// advances; Motor clears Staggered once it plays the stagger.
        /// </summary>
        public bool Staggered;
        public bool OffBalance;
        public bool Fallen;
        public bool Invincible;
        public int Hunger;
        public int Thirst;
        public int Exhaustion;
        public int Heat;

        public int CarryWeight;

        public int Gold;

        /// <summary>
        /// ExpendStamina and ExpendMagic add amounts here or remove them in increment mode.
        /// </summary>
        public List<int> StaminaTemporarilyRemovedIncrements;
        public List<int> MagicTemporarilyRemovedIncrements;
        public List<int> HealthTemporarilyRemovedIncrements;
        /// <summary>
        /// Each flag gates the matching per-frame recovery in StatisticsManager.Update.
        /// </summary>
        public bool CanHealH = true;
        public bool CanHealS = true;
        public bool CanHealM = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the inventory and TemporarilyRemoved lists are created here. The dictionaries are
        /// left to InitializeStats.
        /// </summary>
        public Statistics()
        {
            InventoryItemIDs = new List<int>();
            ActiveInventoryItemIDs = new List<int>();
            InventoryItemQuantities = new List<int>();
            StaminaTemporarilyRemovedIncrements = new List<int>();
            MagicTemporarilyRemovedIncrements = new List<int>();
            HealthTemporarilyRemovedIncrements = new List<int>();
        }

        #endregion
    }
}
