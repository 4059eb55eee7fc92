/*
 * Acts as the hit trigger of a bomb and hands despawning to the parent BomController. Touching the
 * player shakes the camera, plays a sound, deals 30 damage and despawns the bomb, and leaving a
 * "Respawn"-tagged area despawns it too.
 */
using UnityEngine;

public class BomCollision : MonoBehaviour {
    BomController bomController;
    CameraController cam_controller;
    // Use this for initialization
    void Start() {
        // Requires the BomController to be on this object's direct parent.
        bomController = transform.parent.GetComponent<BomController>();
        cam_controller = Camera.main.GetComponent<CameraController>();
    }
    private void OnTriggerEnter2D(Collider2D collider) {
        if (collider.CompareTag(Tags.player)) {
            cam_controller.ShakeCamera();
            SoundManager.Play(Tags.audio_explosionboss);
            collider.GetComponent<Player>().DecreaseDamage(30f);
            bomController.DeSpawn();
        } 

    }
    private void OnTriggerExit2D(Collider2D collider) {
        if (collider.CompareTag("Respawn")) {
            bomController.DeSpawn();
        }
    }
}
