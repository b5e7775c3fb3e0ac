/*
 * Links a weapon to its actor and EquipmentManager. ToggleEnabled shows or hides the weapon
 * object, fires OnEnable or OnDisable, sets the right-hand stance to StanceID or -1, then resets
 * the right-hand technique.
 */
using UnityEngine;
using UnityEngine.Events;

namespace BrireLor
{
    public class Weapon : MonoBehaviour
    {
        public EquipmentManager EquipmentManager;
        public StatisticsManager Actor;
        public PhysicalMaterial PhysicalMaterial;

        public UnityEvent OnHit;

        public UnityEvent OnEnable;

        public UnityEvent OnDisable;

        public int StanceID;


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ToggleEnabled(bool enabled)
        {
            this.gameObject.SetActive(enabled);

            // The branch reads activeSelf after SetActive, so it follows the requested state; the
            // stance and technique calls always target the right-hand slot.
            if (!this.gameObject.activeSelf)
            {
                OnDisable.Invoke();
                this.EquipmentManager.UpdateStance(EquipableArea.Right, -1);
            }
            else
            {
                OnEnable.Invoke();
                this.EquipmentManager.UpdateStance(EquipableArea.Right, StanceID);
            }

        this.EquipmentManager.ResetTechnique(EquipableArea.Right);

        }



    }
}
