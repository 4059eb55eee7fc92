/*
 * Spawns `duration` bombs at this position one second apart, after waiting delayTime seconds. Each
 * SpawnBom call runs its own independent sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BomWeaponController : MonoBehaviour {
    public GameObject prefab_bom;
    public void SpawnBom(int duration, float delayTime) {
        StartCoroutine(threadSpawnBom(duration, delayTime));
    }
    IEnumerator threadSpawnBom(int duration, float delayTime) {
        WaitForSeconds delay = new WaitForSeconds(1f);
        yield return new WaitForSeconds(delayTime);
        // A duration of zero or less spawns nothing.
        for (int i = 0; i < duration; i++) {
            SimplePool.Spawn(prefab_bom, transform.position, Quaternion.identity);
            yield return delay;
        }
    }
}
