/*
 * Adds ScoreAmount to the level score when the platform player touches it, then removes itself.
 */
using UnityEngine;

public class Pickup : MonoBehaviour
{
    public AudioClip pickupSnd;

    public int ScoreAmount = 1;

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "PlatformPlayer") {
            PickedUp();
        }
    }

    private void PickedUp()
    {
        GameController.CurrentScore += ScoreAmount;
        // The sound plays on a separate object, so destroying this pickup doesn't cut it off.
        GameController.OneShotSoundHere(this.transform.position, pickupSnd);
        Debug.Log("Adding to score, score now: " + GameController.CurrentScore);
        Destroy(gameObject);
    }
}
