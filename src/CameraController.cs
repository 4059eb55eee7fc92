using System.Collections;
using UnityEngine;

/// <summary>
/// On the main camera: shakes it about its place for a moment, then puts it back.
/// </summary>
public class CameraController : MonoBehaviour
{
    Vector3 origin;

    void Awake()
    {
        origin = transform.position;
    }

    public void ShakeCamera()
    {
        StopAllCoroutines();
        StartCoroutine(threadShake());
    }

    IEnumerator threadShake()
    {
        float timeShake = 0.3f;
        while (timeShake > 0)
        {
            timeShake -= Time.deltaTime;
            transform.position = origin + new Vector3(Random.Range(-1, 2), Random.Range(-1, 2), 0) * 0.1f;
            yield return null;
        }
        transform.position = origin;
    }
}
