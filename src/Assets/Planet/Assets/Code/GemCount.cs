using UnityEngine;
using UnityEngine.UI;

public class GemCount : MonoBehaviour
{
    [SerializeField]
    private Text gameText;

    // Update is called once per frame
    void Update()
    {
        // Shows GameDataMgr.Coin, refreshed every frame.
        gameText.text =GameDataMgr.Coin.ToString();
    }
}
