/*
 * Acts as a bomb's detection trigger: when the player enters, the bomb starts following and its
 * glide stops, and when the player leaves, it goes back to drifting.
 */
using UnityEngine;

public class RadarBom : MonoBehaviour {
    BomController bomController;
    // Use this for initialization
    void Awake() {
        // Requires the BomController to be on this object's direct parent.
        bomController = transform.parent.GetComponent<BomController>();
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        if (collider.CompareTag(Tags.player)) {
            bomController.bFollow = true;
            bomController.StopForce();
        }
    }

    private void OnTriggerExit2D(Collider2D collider) {
        if (collider.CompareTag(Tags.player)) {
            bomController.bFollow = false;
        }
    }
}
