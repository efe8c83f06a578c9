/*
 * Builds the road in chunks ahead of the car. Start paints the colours, lays a straight run of
 * distanceStart road_0 pieces, then a first map chunk. GenRoadPlay loads a random Map JSON, places
 * pooled pieces offset from lastRoadPosition, then moves it to the highest piece. LateUpdate
 * requests the next chunk once the car is within 10 units of that point; genMapDone stops repeat
 * requests until a chunk finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadManager : MonoBehaviour
{
    [Header("Color Map and Camera"), SerializeField]
    private List<GameColor> ListColors;

    [Header("Config Gen Map"), SerializeField]
    private int distanceStart;
    /// <summary>
    /// Running end point of the road. Each start piece and each chunk is placed relative to it, and
    /// it advances as the road grows.
    /// </summary>
    [SerializeField]
    private Vector3 lastRoadPosition;
    [SerializeField]
    private Transform carTransform;

    private Color roadColor;
    private Color cameraColor;
    private bool genMapDone;
    Vector3 temp;

    private void Start()
    {
        // Fixed colour index 2, so ListColors must hold at least three entries.
        int i = 2;
        roadColor = ListColors[i].roadColor;
        // Forces the road colour fully opaque whatever alpha the entry has.
        roadColor.a = 1;
        cameraColor = ListColors[i].cameraColor;
        Camera.main.backgroundColor = cameraColor;
        temp = new Vector3();

        GenRoadStart();
        GenRoadPlay();
    }

    private void LateUpdate()
    {
        if (genMapDone && Vector2.Distance(lastRoadPosition, carTransform.position) < 10)
        {
            genMapDone = false;
            GenRoadPlay();
        }
    }

    #region Start Road

    private void GenRoadStart()
    {
        GameObject roadContainerStart = new GameObject("Start Road");
        roadContainerStart.transform.SetParent(transform);
        for (int i = 0; i < distanceStart; i++)
        {
            GameObject spawn = ContentMgr.Instance.GetItem("road_0");
            spawn.transform.SetParent(roadContainerStart.transform);
            Vector2 sizeSprite = spawn.GetComponent<SpriteRenderer>().size;
            // Start pieces stack straight up by sprite height less 0.05, so neighbours overlap
            // slightly; a height of 2 puts them 1.95 apart.
            sizeSprite.x = 0;
            sizeSprite.y -= 0.05f;
            lastRoadPosition += new Vector3(sizeSprite.x, sizeSprite.y, 0);
            spawn.transform.localPosition = lastRoadPosition;
            spawn.GetComponent<SpriteRenderer>().color = roadColor;
        }
    }

    #endregion Start Road

    private void GenRoadPlay()
    {
        //# Random Road Map
        TextAsset mapData;
        // Random.Range with ints excludes 5, so this retries among Map0 to Map4 until one of them
        // loads.
        while (true)
        {
            int i = Random.Range(0, 5);
            mapData = Resources.Load<TextAsset>("GameJSONData/Map" + i);
            if (mapData != null)
            {
                break;
            }
        }

        GameObject roadContainer = new GameObject("Map");
        roadContainer.transform.SetParent(transform);
        roadContainer.transform.position = Vector2.zero;
        Road road = JsonUtility.FromJson<Road>(mapData.text);

        Vector3 lastPoint = Vector3.zero;
        for (int i = 0; i < road.ListPartRoad.Count; i++)
        {
            var tempPart = road.ListPartRoad[i];

            GameObject parcel = null;
            bool isCoin = false;

            // Matches by Contains on the part name, checked in order, so a name like "road_1 (2)"
            // still picks road_1.
            if (tempPart.ID.Contains("road_0"))
                parcel = ContentMgr.Instance.GetItem("road_0");
            else if (tempPart.ID.Contains("road_1"))
                parcel = ContentMgr.Instance.GetItem("road_1");
            else if (tempPart.ID.Contains("road_2"))
                parcel = ContentMgr.Instance.GetItem("road_2");
            else if (tempPart.ID.Contains("road_3"))
                parcel = ContentMgr.Instance.GetItem("road_3");
            else if (tempPart.ID.Contains("coin"))
            {
                parcel = ContentMgr.Instance.GetItem("coin");
                isCoin = true;
            }
            parcel.transform.SetParent(roadContainer.transform);
            // Part positions are relative to the current end point; e.g. end (0,20) plus part
            // (1,5) gives (1,25).
            temp = lastRoadPosition + tempPart.LocalPosition;
            parcel.transform.localPosition = temp;
            parcel.transform.localEulerAngles = tempPart.LocalEuler;
            // Keeps the piece with the greatest y, coins included, as the next end point.
            if (temp.y > lastPoint.y)
                lastPoint = temp;
            if (!isCoin)
                parcel.GetComponent<SpriteRenderer>().color = roadColor;
        }
        lastRoadPosition = lastPoint;
        genMapDone = true;
    }
}

[System.Serializable]
public class GameColor
{
    public Color cameraColor;
    public Color roadColor;
}
