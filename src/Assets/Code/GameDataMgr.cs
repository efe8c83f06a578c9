/*
 * Revive and Score are kept only in memory. Coins, high score, selected car and the first-launch
 * flag go through PlayerPrefs on every read and write, and the flag is true when unset.
 */
using UnityEngine;

public static class GameDataMgr
{
    public static int Revive;
    public static int Score;

    public static int Coin
    {
        get => PlayerPrefs.GetInt("Coin");
        set => PlayerPrefs.SetInt("Coin", value);
    }

    public static int HighScore
    {
        get => PlayerPrefs.GetInt("HighScore");
        set => PlayerPrefs.SetInt("HighScore", value);
    }

    public static string CarSelect
    {
        get => PlayerPrefs.GetString("CarSelect");
        set => PlayerPrefs.SetString("CarSelect", value);
    }

    public static bool FirstLaunchGame
    {
        get => PlayerPrefs.GetInt("FirstLaunchGame", 1) == 1;
        set => PlayerPrefs.SetInt("FirstLaunchGame", value ? 1 : 0);
    }
}
