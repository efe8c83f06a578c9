/*
 * Fades a full-screen image from clear to opaque black over fadeTime seconds, one step per frame,
 * then loads the named scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneFader : SingletonMonoBehaviour<SceneFader>
{
    [SerializeField]
    private Image fadeImage;
    [SerializeField]
    private float fadeTime;

    public void LoadScene(string sceneName)
    {
        StartCoroutine(FadeOut(sceneName));
    }

    private IEnumerator FadeOut(string sceneName)
    {
        // Alpha is t / fadeTime: with fadeTime 2, t = 0.5 gives 0.25; a fadeTime of zero or less
        // skips straight to loading.
        for (float t = 0f; t < fadeTime; t += Time.deltaTime)
        {
            fadeImage.color = new Color(0f, 0f, 0f, t / fadeTime);
            yield return null;
        }
        SceneManager.LoadScene(sceneName);
    }
}
