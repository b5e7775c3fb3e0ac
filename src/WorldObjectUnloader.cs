/*
 * Serializes the world objects under this terrain into a JSON plugin file. UnloadAll treats its
 * own GameObject as the terrain and reads the column and row from its name. It then walks the
 * loading cells under the first child and the WorldObject on each child of a cell, collecting
 * their placement data. The result is kept in DataString and written to a .sieso file, named after
 * the terrain, in the Plugins folder, replacing any earlier file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BrireLor
{
    public class WorldObjectUnloader : MonoBehaviour
    {
        public bool IsInterior;

        public string DataString;

        public GameObject ParentTerrain;

        public void UnloadAll()
        {
            this.ParentTerrain = this.gameObject;
            // With no children, DataString gets an error message and no file is written.
            if (this.ParentTerrain.transform.childCount == 0)
                this.DataString = "ERROR - Loading Cells have not been added to this terrain.";
            else
            {
                // The name must split on underscores into at least three parts: the second part is
                // an int column, and the third is an int row before any hyphen. A terrain named
                // T_3_7-a gives column 3, row 7; any other shape throws from the index or from
                // Parse.
                PluginTerrainData data = new PluginTerrainData() { Key = ParentTerrain.name, ColNumber = int.Parse(ParentTerrain.name.Split("_")[1]), RowNumber = int.Parse(ParentTerrain.name.Split("_")[2].Split("-")[0]) };
                List<LoadingCellTerrainData> lcdata = new List<LoadingCellTerrainData>();


                // Only the first child is searched for cells. Each of its children must carry a
                // LoadingCell, and each child of a cell a WorldObject, or the field reads throw.
                for (int i = 0; i < ParentTerrain.transform.GetChild(0).childCount; i++)
                {
                    LoadingCell cell = ParentTerrain.transform.GetChild(0).GetChild(i).GetComponent<LoadingCell>();
                    LoadingCellTerrainData lcd = new LoadingCellTerrainData();
                    lcd.Key = cell.name;
                    lcd.RowNumber = cell.RowNumber;
                    lcd.ColNumber = cell.ColumnNumber;

                    List<WorldObjectPlacement> wobjects = new List<WorldObjectPlacement>();
                    for (int j = 0; j < cell.gameObject.transform.childCount; j++)
                    {
                        WorldObject wo = cell.gameObject.transform.GetChild(j).GetComponent<WorldObject>();
                        WorldObjectPlacement wop = new WorldObjectPlacement();
                        wop.InstanceID = wo.InstanceID;
                        wop.Quantity = wo.ItemAmount;
                        wop.FriendlyName = wo.Name;
                        wop.Type = wo.Type;
                        wop.Key = wo.Key;
                        // Positions are stored relative to the terrain by adding the cell offset.
                        wop.PositionX = wo.gameObject.transform.localPosition.x + cell.gameObject.transform.localPosition.x;
                        wop.PositionY = wo.gameObject.transform.localPosition.y + cell.gameObject.transform.localPosition.y;
                        wop.PositionZ = wo.gameObject.transform.localPosition.z + cell.gameObject.transform.localPosition.z;
                        // Unlike position, which is local plus the cell offset, rotation comes
                        // from the world rotation.
                        wop.RotationX = wo.gameObject.transform.rotation.x;
                        wop.RotationY = wo.gameObject.transform.rotation.y;
                        wop.RotationZ = wo.gameObject.transform.rotation.z;

                        wobjects.Add(wop);
                    }

                    lcd.WorldObjectPlacements = wobjects.ToArray();
                    lcdata.Add(lcd);

                }
                data.LoadingCells = lcdata.ToArray();
                this.DataString = JsonUtility.ToJson(data);

                // The relative path resolves against the process working directory and uses a
                // backslash separator.
                var savePath = "Plugins\\" + ParentTerrain.name + ".sieso";
                if (File.Exists(savePath))
                {
                    File.Delete(savePath);
                }
                File.WriteAllText(savePath, this.DataString);
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
