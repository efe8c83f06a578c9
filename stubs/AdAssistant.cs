// Stand-in for the rewarded-video ad service: a video is ready unless a test says otherwise, and showing it
// counts as watched to the end.
using System;

public class AdAssistant
{
    public static readonly AdAssistant Instance = new AdAssistant();

    public bool videoReady = true;

    public bool IsRewardVideoReady() => videoReady;

    public void ShowVideoReward(Action reward)
    {
        Console.WriteLine("video: watched");
        reward();
    }
}
