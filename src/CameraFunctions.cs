/*
 * Shakes the camera by setting its local position each frame to the position saved in Awake, plus
 * a random x and y offset within plus or minus shakeAmount, for shakeTime seconds, then puts it
 * back.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Shakes its camera for a moment, then puts it back where it stood.
/// </summary>
public class CameraFunctions : MonoBehaviour {

    public static CameraFunctions Instance;

    [SerializeField]
    private float shakeTime = 0.3f;

    [SerializeField]
    private float shakeAmount = 0.2f;

    private Vector3 restPosition;

    void Awake()
    {
        Instance = this;
        restPosition = transform.localPosition;
    }

    public void Shake()
    {
        // Stopping by name first makes a repeated Shake restart the timer instead of running two
        // shakes at once.
        StopCoroutine("ShakeCamera");
        StartCoroutine("ShakeCamera");
    }

    IEnumerator ShakeCamera()
    {
        float endTime = Time.time + shakeTime;
        while (Time.time < endTime)
        {
            transform.localPosition = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
            yield return null;
        }
        transform.localPosition = restPosition;
    }
}
