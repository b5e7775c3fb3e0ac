/*
 * Cycles each of the three areas through its equipment list and through the techniques on the
 * current piece. Two three-slot arrays, indexed by (int)area, keep the current piece and technique
 * for each area. Changing the piece hides the old one, shows the next, writes its stance to the
 * Animator and restarts the technique at 0. Techniques are not stored: every call rebuilds them
 * from the current piece's Technique components whose EquipSlots matches the area. Use runs the
 * technique at the stored index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrireLor
{
    /// <summary>
    /// An actor's equipment in each area, the piece shown and its current technique. An area's
    /// techniques are the Technique components on its current piece whose EquipSlots is that
    /// area.
    /// </summary>
    public class EquipmentManager : MonoBehaviour
    {
        /// <summary>
        /// Shared with the actor's Motor, so stance integers set here land on the same parameters.
        /// </summary>
        public Animator Animator;
        public List<Weapon> LeftEquipment;
        public List<Weapon> RightEquipment;
        public List<Weapon> AbilityEquipment;

        /// <summary>
        /// Three slots, one for each area: Left 0, Right 1, Ability 2.
        /// </summary>
        private int[] equipIndexes = new int[3];
        private int[] techniqueIndexes = new int[3];

        public void NextLeftEquip() { this.nextEquip(EquipableArea.Left); }
        public void NextRightEquip() { this.nextEquip(EquipableArea.Right); }
        public void NextAbilityEquip() { this.nextEquip(EquipableArea.Ability); }

        public void NextLeftTechnique() { this.nextTechnique(EquipableArea.Left); }
        public void NextRightTechnique() { this.nextTechnique(EquipableArea.Right); }
        public void NextAbilityTechnique() { this.nextTechnique(EquipableArea.Ability); }

        public void UseLeft() { this.use(EquipableArea.Left); }
        public void UseRight() { this.use(EquipableArea.Right); }
        public void UseAbility() { this.use(EquipableArea.Ability); }

        /// <summary>
        /// Sets the animator integer "&lt;Area&gt;Stance", e.g. RightStance.
        /// </summary>
        public void UpdateStance(EquipableArea area, int stanceID)
        {
            // An enum concatenated with a string gives the value's name, so Right with stance 2
            // sets RightStance to 2.
            this.Animator.SetInteger(area + "Stance", stanceID);
        }

        /// <summary>
        /// Goes back to the area's first technique.
        /// </summary>
        public void ResetTechnique(EquipableArea area)
        {
            this.techniqueIndexes[(int)area] = 0;
        }

        private List<Weapon> equipment(EquipableArea area)
        {
            // Any value other than Left or Right maps to the ability list.
            return area == EquipableArea.Left ? this.LeftEquipment : area == EquipableArea.Right ? this.RightEquipment : this.AbilityEquipment;
        }

        private List<Technique> techniques(EquipableArea area)
        {
            List<Technique> found = new List<Technique>();
            List<Weapon> pieces = this.equipment(area);
            // An empty list yields no techniques, so nextTechnique and use then do nothing.
            if (pieces.Count > 0)
            {
                foreach (Technique technique in pieces[this.equipIndexes[(int)area]].GetComponents<Technique>())
                {
                    if (technique.EquipSlots == area)
                        found.Add(technique);
                }
            }
            return found;
        }

        /// <summary>
        /// Hides the current piece and shows the next, wrapping to the first.
        /// </summary>
        private void nextEquip(EquipableArea area)
        {
            List<Weapon> pieces = this.equipment(area);
            if (pieces.Count == 0)
                return;
            pieces[this.equipIndexes[(int)area]].gameObject.SetActive(false);
            // Wraps around: with 3 pieces, index 2 becomes (2+1)%3 = 0.
            this.equipIndexes[(int)area] = (this.equipIndexes[(int)area] + 1) % pieces.Count;
            Weapon next = pieces[this.equipIndexes[(int)area]];
            next.gameObject.SetActive(true);
            this.UpdateStance(area, next.StanceID);
            // The new piece has its own techniques, so the old technique index is dropped.
            this.ResetTechnique(area);
        }

        private void nextTechnique(EquipableArea area)
        {
            int count = this.techniques(area).Count;
            // For example, with 2 techniques, index 1 becomes 0.
            if (count > 0)
                this.techniqueIndexes[(int)area] = (this.techniqueIndexes[(int)area] + 1) % count;
        }

        private void use(EquipableArea area)
        {
            List<Technique> available = this.techniques(area);
            if (available.Count > 0)
                available[this.techniqueIndexes[(int)area]].Use();
        }
    }
}
