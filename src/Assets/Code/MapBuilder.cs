/*
 * Saves a map chunk made of this object's children. GenMap records each child's name, its position
 * rounded to three decimals with z zeroed, and its Euler angles into a Road. It then writes the
 * JSON into Resources/GameJSONData under the first free MapN name, for RoadManager to load.
 */
using UnityEngine;
using System.IO;

public class MapBuilder : MonoBehaviour
{
    string folderPath = "Assets/Resources/GameJSONData/";

    public void GenMap()
    {
        Road road = new Road();
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            var temp = new RoadParcel();
            // The child's name becomes the ID that RoadManager matches with Contains.
            temp.ID = t.name;
            temp.LocalPosition = Round(t.localPosition);
            temp.LocalEuler = t.localEulerAngles;
            road.ListPartRoad.Add(temp);
        }
        string json = JsonUtility.ToJson(road);
        if (!Directory.Exists(folderPath))
            Directory.CreateDirectory(folderPath);
        var fileName = "Map0";
        int mapNumber = 0;
        // Counts up from Map0 until a name is free; e.g. with Map0 and Map1 present the file
        // becomes Map2. RoadManager loads only Map0 to Map4.
        while (File.Exists(folderPath + fileName + ".json"))
        {
            mapNumber++;
            fileName = "Map" + mapNumber;
        }
        using (FileStream fs = new FileStream(folderPath + fileName + ".json", FileMode.Create))
        {
            using (StreamWriter writer = new StreamWriter(fs))
            {
                writer.Write(json);
            }
        }
        Debug.Log(json);
    }

    private Vector3 Round(Vector3 v3)
    {
        return new Vector3
        {
            x = (float)System.Math.Round(v3.x, 3),
            y = (float)System.Math.Round(v3.y, 3),
            z = 0f,
        };
    }
}
