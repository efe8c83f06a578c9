/*
 * Static helpers that read one finger id's touch state from Input on each call. ValidFinger and
 * GetTouch scan the current touches for that id. The phase queries treat Began, Moved and
 * Stationary as down, and Ended or Canceled as lifting.
 */
using UnityEngine;

public class TouchMgr : MonoBehaviour
{
    private static bool[] mouseBegan = new bool[2];
    private static bool[] mouseDown = new bool[2];
    private static bool[] mouseUp = new bool[] { true, true };

    static Touch dummyTouch = new Touch();

    void Update()
    {
    }

    public static bool ValidFinger(int fingerId)
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == fingerId)
                return true;
        }
        return false;
    }

    public static Touch GetTouch(int fingerId)
    {
        for (int i = 0; i < Input.touchCount; ++i)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == fingerId)
                return touch;
        }
        // Returns a default Touch when no touch has this id; callers test ValidFinger first.
        return dummyTouch;
    }

    public static Vector2 GetPos(int fingerId)
    {
        if (ValidFinger(fingerId))
            return GetTouch(fingerId).position;
        // When the finger is absent, returns float.MinValue on both axes as the position.
        return new Vector2(float.MinValue, float.MinValue);
    }

    public static bool IsDownBegan(int fingerId)
    {
        if (ValidFinger(fingerId))
        {
            if (GetTouch(fingerId).phase == TouchPhase.Began)
                return true;
        }
        return false;
    }

    public static bool IsDown(int fingerId)
    {
        if (ValidFinger(fingerId))
        {
            TouchPhase phase = GetTouch(fingerId).phase;
            // Began counts as down, so IsDown is true on the first frame as well.
            if (phase == TouchPhase.Moved || phase == TouchPhase.Stationary || phase == TouchPhase.Began)
                return true;
        }
        return false;
    }

    public static bool IsUpBegan(int fingerId)
    {
        if (ValidFinger(fingerId))
        {
            TouchPhase phase = GetTouch(fingerId).phase;
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                return true;
        }
        return false;
    }

    public static bool IsUp(int fingerId)
    {
        if (ValidFinger(fingerId))
        {
            TouchPhase phase = GetTouch(fingerId).phase;
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                return true;
            else
                return false;
        }
        // Unlike IsUpBegan, this returns true when the finger is absent, so "up" covers both no
        // touch and a lifting touch.
        return true;
    }
}
