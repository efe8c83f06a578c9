/*
 * Eases the camera each frame toward the chamber target and then toward a point derived from
 * dadTransform, and can add a short random shake. originalPos is static: Awake captures it and
 * Init restores it. Shake runs a coroutine alongside Update's easing.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour {

    public static Vector3 originalPos;
    public Transform dadTransform;
    public float lerpSpeed;
    public float chamberLerpSpeed;
    public Transform offsetTransform;
    public Transform chamberTransform;
    public float shakeTime;
    public float shakeRadius;

    Vector3 dadPos, shakePos;
    float timer;


    void Awake () {
        originalPos = transform.position;
	}

    public void Init(){
        transform.position = originalPos;
    }

    public void Shake () {
        timer = 0;
        shakePos = transform.position;
        StartCoroutine(ShakeCam());
    }

    /// <summary>
    /// Each frame picks a random point within shakeRadius of the position saved when Shake started,
    /// and eases toward it until shakeTime seconds have built up.
    /// </summary>
    IEnumerator ShakeCam () {
        while(timer < shakeTime){
            Vector3 newShakePos = shakePos + (Vector3)Random.insideUnitCircle * shakeRadius;
            transform.position = Vector3.Lerp(transform.position, newShakePos, lerpSpeed * Time.deltaTime);
            timer += Time.deltaTime;
            yield return null; 
        }
    }

    void Update () {
        transform.position = Vector3.Lerp(transform.position, chamberTransform.position + Vector3.back * 10, chamberLerpSpeed * Time.deltaTime);
        // Takes x and y from dadTransform minus offsetTransform, with z fixed at originalPos.z;
        // e.g. dad (5,3), offset (1,1), z -10 gives (4,2,-10).
        dadPos = ((dadTransform.position.x * Vector3.right) + (dadTransform.position.y * Vector3.up) + originalPos.z * Vector3.forward) - offsetTransform.position.x * Vector3.right - offsetTransform.position.y * Vector3.up;
        transform.position = Vector3.Lerp(transform.position, dadPos, lerpSpeed * Time.deltaTime);
    }
}
