/*
 * Activates pages named as given and deactivates the rest, so an unknown name hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SingletonMonoBehaviour<UIManager>
{
    [SerializeField]
    private List<GameObject> pages;

    public void ShowPage(string pageName)
    {
        foreach (GameObject page in pages)
            page.SetActive(page.name == pageName);
    }
}
