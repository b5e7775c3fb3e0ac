/*
 * Tests how WorldObject.Activate acts on the player's InventoryManager. A pick-up merges its
 * amount into the inventory and removes itself from the InstanceManager registry. A container
 * opens the transfer screen, where ActivateItem moves the selected stack. With no inventory,
 * Activate only fires OnInteract. The worldObject helper registers each new object in both the
 * instance list and the id list, which are the two lists a pick-up must clear.
 */
using System.Collections.Generic;
using BrireLor;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Pick-ups, containers and interactables, and the inventory screen they open.
    /// </summary>
    public class WorldObjectTests
    {
        private Scene scene = new Scene();

        private InventoryManager inventory
        {
            get { return this.scene.Player.GetComponent<InventoryManager>(); }
        }

        private WorldObject worldObject(string id)
        {
            GameObject item = new GameObject(id);
            WorldObject worldObject = item.AddComponent<WorldObject>();
            worldObject.InstanceID = id;
            this.scene.InstanceManager.WorldObjectInstances.Add(item);
            this.scene.InstanceManager.WorldObjectInstanceIDs.Add(id);
            return worldObject;
        }

        [Fact]
        public void PickUpMovesTheItemIntoTheInventory()
        {
            // The inventory already holds item 7 x1, so picking up 2 more merges into a single
            // entry of 3 rather than adding a second row.
            Statistics stats = this.inventory.Actor.Stats;
            stats.InventoryItemIDs.Add(7);
            stats.InventoryItemQuantities.Add(1);
            WorldObject apple = this.worldObject("apple1");
            apple.ItemID = 7;
            apple.ItemAmount = 2;

            apple.Activate(this.inventory);
            // The frame lets Unity's deferred Destroy run, after which the object compares equal
            // to null under Unity's overloaded ==.
            Scene.Frames(1);

            Assert.Equal(new List<int> { 7 }, stats.InventoryItemIDs);
            Assert.Equal(new List<int> { 3 }, stats.InventoryItemQuantities);
            Assert.Empty(this.scene.InstanceManager.WorldObjectInstances);
            Assert.Empty(this.scene.InstanceManager.WorldObjectInstanceIDs);
            Assert.True(apple.gameObject == null);
        }

        [Fact]
        public void ContainerOpensTheTransferScreenAndGivesTheSelectedItem()
        {
            WorldObject chest = this.worldObject("chest1");
            chest.Container = chest.gameObject.AddComponent<Container>();
            chest.Container.ItemIDs.AddRange(new[] { 5, 6 });
            chest.Container.ItemQuantities.AddRange(new[] { 1, 4 });

            chest.Activate(this.inventory);

            Assert.True(this.inventory.InventoryScreen.activeSelf);
            // Each line shows an item id and its quantity after "x". The selected row starts with
            // "> " and other rows with two spaces.
            Assert.Equal("> 5 x1\n  6 x4\n", this.inventory.InventoryText.text);

            this.inventory.SelectedItemIndex = 1;
            // Activating row 1 moves all four of item 6 to the player. The redraw lists only item
            // 5, and since index 1 no longer exists, no row carries the marker.
            this.inventory.ActivateItem();

            Assert.Equal(new List<int> { 6 }, this.inventory.Actor.Stats.InventoryItemIDs);
            Assert.Equal(new List<int> { 4 }, this.inventory.Actor.Stats.InventoryItemQuantities);
            Assert.Equal(new List<int> { 5 }, chest.Container.ItemIDs);
            Assert.Equal("  5 x1\n", this.inventory.InventoryText.text);
        }

        [Fact]
        public void ActivateItemMarksAndUnmarksTheItemWithoutAContainer()
        {
            this.inventory.AddItem(9, 1);
            // With no container open, activation toggles the item in ActiveInventoryItemIDs, drawn
            // with "*" before its id. A second activation removes it again.
            this.inventory.OpenInventoryScreen();
            this.inventory.ActivateItem();

            Assert.Equal(new List<int> { 9 }, this.inventory.Actor.Stats.ActiveInventoryItemIDs);
            Assert.Equal("> *9 x1\n", this.inventory.InventoryText.text);

            this.inventory.ActivateItem();

            Assert.Empty(this.inventory.Actor.Stats.ActiveInventoryItemIDs);
        }

        [Fact]
        public void WithoutAnInventoryActivateFiresOnInteract()
        {
            WorldObject lever = this.worldObject("lever1");
            bool interacted = false;
            lever.OnInteract.AddListener(() => interacted = true);

            // With a null inventory, OnInteract fires and the object stays registered rather than
            // being picked up.
            lever.Activate(null);

            Assert.True(interacted);
            Assert.Single(this.scene.InstanceManager.WorldObjectInstances);
        }
    }
}
