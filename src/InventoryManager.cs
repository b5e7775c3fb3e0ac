using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrireLor
{
    /// <summary>
    /// An actor's inventory screen: lists the actor's items, or a container's while transferring,
    /// and acts on the selected one.
    /// </summary>
    public class InventoryManager : MonoBehaviour
    {
        public InstanceManager InstanceManager;
        public StatisticsManager Actor;
        public GameObject InventoryScreen;
        public Text InventoryText;

        /// <summary>
        /// The container being emptied, or null while the actor's own items are shown.
        /// </summary>
        public Container TransferContainer;

        public int SelectedItemIndex;
        public int ActiveTab;
        public int ActivePage;

        /// <summary>
        /// Adds to the quantity where the inventory already holds the ID, else appends the ID and
        /// amount.
        /// </summary>
        public void AddItem(int id, int amount)
        {
            int index = this.Actor.Stats.InventoryItemIDs.IndexOf(id);
            if (index != -1)
                this.Actor.Stats.InventoryItemQuantities[index] += amount;
            else
            {
                this.Actor.Stats.InventoryItemIDs.Add(id);
                this.Actor.Stats.InventoryItemQuantities.Add(amount);
            }
        }

        public void OpenInventoryScreen()
        {
            this.OpenTransferMenu(null);
        }

        public void OpenTransferMenu(Container container)
        {
            this.TransferContainer = container;
            this.SelectedItemIndex = 0;
            this.InventoryScreen.SetActive(true);
            this.UpdateInventoryScreen();
        }

        /// <summary>
        /// One line an item, "> " on the selected row and "*" on an active item.
        /// </summary>
        public void UpdateInventoryScreen()
        {
            List<int> ids = this.TransferContainer != null ? this.TransferContainer.ItemIDs : this.Actor.Stats.InventoryItemIDs;
            List<int> quantities = this.TransferContainer != null ? this.TransferContainer.ItemQuantities : this.Actor.Stats.InventoryItemQuantities;
            string lines = "";
            for (int i = 0; i < ids.Count; i++)
                lines += (i == this.SelectedItemIndex ? "> " : "  ") + (this.Actor.Stats.ActiveInventoryItemIDs.Contains(ids[i]) ? "*" : "") + ids[i] + " x" + quantities[i] + "\n";
            this.InventoryText.text = lines;
        }

        /// <summary>
        /// While transferring, the selected container item moves whole into the inventory;
        /// otherwise the selected item is made active, or no longer active.
        /// </summary>
        public void ActivateItem()
        {
            if (this.TransferContainer != null)
            {
                this.AddItem(this.TransferContainer.ItemIDs[this.SelectedItemIndex], this.TransferContainer.ItemQuantities[this.SelectedItemIndex]);
                this.TransferContainer.ItemIDs.RemoveAt(this.SelectedItemIndex);
                this.TransferContainer.ItemQuantities.RemoveAt(this.SelectedItemIndex);
            }
            else
            {
                int id = this.Actor.Stats.InventoryItemIDs[this.SelectedItemIndex];
                if (!this.Actor.Stats.ActiveInventoryItemIDs.Remove(id))
                    this.Actor.Stats.ActiveInventoryItemIDs.Add(id);
            }
            this.UpdateInventoryScreen();
        }
    }
}
