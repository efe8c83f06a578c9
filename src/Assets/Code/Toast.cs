/*
 * Shows a text message on a panel and hides it after the given seconds through Timer.Schedule;
 * Awake stores the latest instance in a static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    public static Toast instance;

    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private Text txtMessage;

    private void Awake()
    {
        instance = this;
    }

    public void ShowMessage(string message, float seconds)
    {
        txtMessage.text = message;
        panel.SetActive(true);
        Timer.Schedule(this, seconds, () => panel.SetActive(false));
    }
}
