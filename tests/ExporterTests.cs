/*
 * Checks WorldObjectUnloader.UnloadAll, which writes a terrain's loading cells and their world
 * objects as JSON to a file under Plugins named after the terrain. The column and row are expected
 * to come from the terrain's name: Terrain_3_4-a gives column 3 and row 4. Placements are written
 * relative to the terrain's own position. A terrain with no loading cells leaves an error in
 * DataString and writes no file.
 */
using System.IO;
using System.Text.Json;
using BrireLor;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// WorldObjectUnloader writing a terrain's placements.
    /// </summary>
    public class ExporterTests
    {
        private Scene scene = new Scene();

        /// <summary>
        /// Creates a named child at a local position. It builds the Terrain, Cells, Cell and Barrel
        /// chain.
        /// </summary>
        private static GameObject child(string name, GameObject parent, Vector3 localPosition)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            child.transform.localPosition = localPosition;
            return child;
        }

        [Fact]
        public void ExportWritesTerrainRelativePlacements()
        {
            GameObject terrain = new GameObject("Terrain_3_4-a");
            terrain.transform.position = new Vector3(100f, 7f, 50f);
            // Cells sits at the terrain's origin and Cell at (10, 0, 20), so the barrel's world
            // position is (111, 9, 73). Subtracting the terrain's (100, 7, 50) gives the expected
            // placement of (11, 2, 23).
            GameObject cell = child("Cell", child("Cells", terrain, Vector3.zero), new Vector3(10f, 0f, 20f));
            LoadingCell loadingCell = cell.AddComponent<LoadingCell>();
            loadingCell.RowNumber = 1;
            WorldObject barrel = child("Barrel", cell, new Vector3(1f, 2f, 3f)).AddComponent<WorldObject>();
            barrel.InstanceID = "barrel1";
            barrel.Type = WorldObjectType.Container;
            barrel.ItemAmount = 3;
            WorldObjectUnloader unloader = terrain.AddComponent<WorldObjectUnloader>();

            unloader.UnloadAll();
            string path = "Plugins\\Terrain_3_4-a.sieso";
            // The file is read and then deleted, so later runs start without it.
            JsonElement data = JsonDocument.Parse(File.ReadAllText(path)).RootElement;
            File.Delete(path);

            Assert.Equal(3, data.GetProperty("ColNumber").GetInt32());
            Assert.Equal(4, data.GetProperty("RowNumber").GetInt32());
            JsonElement cellData = data.GetProperty("LoadingCells")[0];
            Assert.Equal(1, cellData.GetProperty("RowNumber").GetInt32());
            JsonElement placement = cellData.GetProperty("WorldObjectPlacements")[0];
            Assert.Equal("barrel1", placement.GetProperty("InstanceID").GetString());
            // Type is written as the enum's integer, with Container expected to be 1, and
            // ItemAmount appears under the name Quantity.
            Assert.Equal(1, placement.GetProperty("Type").GetInt32());
            Assert.Equal(3, placement.GetProperty("Quantity").GetInt32());
            Assert.Equal(new[] { 11f, 2f, 23f }, new[] { placement.GetProperty("PositionX").GetSingle(), placement.GetProperty("PositionY").GetSingle(), placement.GetProperty("PositionZ").GetSingle() });
        }

        [Fact]
        public void ATerrainWithoutCellsGivesTheErrorAndWritesNoFile()
        {
            // This terrain has no Cells child at all, which is the case that produces the error.
            WorldObjectUnloader unloader = new GameObject("Terrain_5_6").AddComponent<WorldObjectUnloader>();

            unloader.UnloadAll();

            Assert.Equal("ERROR - Loading Cells have not been added to this terrain.", unloader.DataString);
            Assert.False(File.Exists("Plugins\\Terrain_5_6.sieso"));
        }
    }
}
