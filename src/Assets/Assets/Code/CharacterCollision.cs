/*
 * Reacts to trigger contacts only while the character is alive. A "Road" tag ends the run through
 * GameMgr.Die and hides this object. A "coin" adds one coin, returns the coin to the pool and
 * posts UpdateCoin.
 */
using UnityEngine;

public class CharacterCollision : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!CharacterManager.Instance.isAlive)
            return;

        if (other.tag == "Road")
        {
            GameMgr.Instance.Die();
            gameObject.SetActive(false);
        }
        else if(other.tag == "coin")
        {
            AudioManager.Instance.Shot("Coin");
            GameDataMgr.Coin += 1;
            ContentMgr.Instance.Despawn(other.gameObject);
            this.PostEvent(EventID.UpdateCoin);
        }
    }
}
