/*
 * Moves the camera to trail the car upward once the car passes a starting line set at height
 * distance. Start places the line marker. LateUpdate runs after the car has moved, posts Started
 * once, then eases the camera toward a point distance below the car.
 */
using UnityEngine;

public class CameraFollower : MonoBehaviour
{
    [SerializeField]
    private Transform carTransform;
    [SerializeField]
    private float distance;
    [SerializeField]
    private float speed;
    [SerializeField]
    private GameObject lineStart;

    private Transform myTransform;
    /// <summary>
    /// Set on the first frame the car reaches the line, so Started is posted only once.
    /// </summary>
    private bool passStartingLine;

    // Use this for initialization
    private void Start()
    {
        myTransform = transform;
        lineStart.transform.position = Vector3.up * distance;
    }

    private void LateUpdate()
    {
        if (carTransform.position.y < distance)
            return;
        if (!passStartingLine)
        {
            this.PostEvent(EventID.Started);
            passStartingLine = true;
        }
        var nextPos = new Vector3(carTransform.position.x, carTransform.position.y - distance, myTransform.position.z);
        myTransform.position = Vector3.Lerp(myTransform.position, nextPos, speed * Time.deltaTime);
    }
}
