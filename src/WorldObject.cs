/*
 * Describes an interactable scene object and what happens when it is activated. With an
 * InventoryManager and no Container, the object is picked up: its instance record and ID leave the
 * InstanceManager lists, ItemAmount of ItemID is added to the inventory, and the GameObject is
 * destroyed. An object with a Container opens the transfer menu instead. Without an
 * InventoryManager, OnInteract is invoked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace BrireLor
{
    public class WorldObject : MonoBehaviour
    {
        public string InstanceID;
        public WorldObjectType Type;
        public string Name = "Selectable";
        public string Key;
        public string Interaction = "Interact with";
        public bool Danger = false;

        public int ItemID;
        public int ItemAmount;
        public Sprite Icon;

        public UnityEvent OnInteract;

        public Container Container;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Activate(InventoryManager inventoryManager)
        {
            if (inventoryManager != null)
            {
                if (this.Container == null)
                {
                    inventoryManager.InstanceManager.WorldObjectInstances.Remove(inventoryManager.InstanceManager.GetWorldObjectInstanceByID(this.InstanceID));
                    inventoryManager.InstanceManager.WorldObjectInstanceIDs.Remove(this.InstanceID);
                    inventoryManager.AddItem(this.ItemID, this.ItemAmount);
                    Destroy(this.gameObject);
                }
                else
                    inventoryManager.OpenTransferMenu(Container);
            }
            else
            {
                if (this.OnInteract != null)
                    this.OnInteract.Invoke();
            }
        }


    }
}
