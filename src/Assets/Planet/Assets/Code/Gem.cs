/*
 * Collects a gem once, when a "Character" collider enters while the player is alive. It
 * deactivates the gem, plays Disappear, raises the gem count and lastGemCollected, and saves the
 * count under "Gem".
 */
using UnityEngine;

public class Gem : MonoBehaviour
{
    public bool isActive;
    public Animator anim;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isActive && CharacterManager.Instance.isAlive && other.tag == "Character")
        {
            isActive = false;
            anim.SetTrigger("Disappear");
            CharacterManager.Instance.gem++;
            PlayerPrefs.SetInt("Gem", CharacterManager.Instance.gem);
            CharacterManager.Instance.lastGemCollected++;
        }
    }
}
