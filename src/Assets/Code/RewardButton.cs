/*
 * Shows the plus button only while a reward video is ready, checked every frame; WatchAds adds 10
 * to Coin when the video callback runs. RoadParcel and Road are the map data that MapBuilder
 * writes and RoadManager reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardButton : MonoBehaviour
{
    [SerializeField]
    private GameObject plusButton;

    private static System.Action ga;

    private void Update()
    {
        plusButton.SetActive(AdAssistant.Instance.IsRewardVideoReady());
    }

    public void WatchAds()
    {
        AdAssistant.Instance.ShowVideoReward(() => {
            Toast.instance.ShowMessage("Gets 10 Gem", 1.5f);
            GameDataMgr.Coin += 10;
        });
    }
}

public class RoadDefine
{
}

[System.Serializable]
public class RoadParcel
{
    public string ID;
    public Vector3 LocalPosition;
    public Vector3 LocalEuler;
}

[System.Serializable]
public class Road
{
    public List<RoadParcel> ListPartRoad;

    public Road()
    {
        // Starts with an empty list so parts can be added straight away.
        ListPartRoad = new List<RoadParcel>();
    }
}
