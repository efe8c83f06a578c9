/*
 * Declares a coin-text refresh and a selection taking a sprite and parent.
 */
using UnityEngine;

public interface IClick
{
    void SetTextCurrentCoin();
    void SetCarSelected(Sprite sprite, Transform parent);
}
