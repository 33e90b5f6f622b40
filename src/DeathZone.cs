/*
 * Restarts the level when the platform player enters the trigger, passing on its death sound if
 * one is set.
 */
using UnityEngine;

public class DeathZone : MonoBehaviour
{
    public GameController gameController;
    public AudioClip deathSnd;

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "PlatformPlayer") {
            if(deathSnd) {
                gameController.deathSnd = deathSnd;
            }
            gameController.Restart();
        }
    }
}
