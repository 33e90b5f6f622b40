/*
 * Ends the level when the platform player enters its trigger.
 */
using UnityEngine;

public class LevelComplete : MonoBehaviour
{
    public GameController gameController;
    public Transform completeParticle;
    public Transform pizzaCompleteParticle;

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "PlatformPlayer") {
            Triggered();
        }
    }

    private void Triggered()
    {
        //If the score is maxed, show a different effect
        if (GameController.CurrentScore == gameController.LevelMaxScore && pizzaCompleteParticle != null)
        {
            Instantiate(pizzaCompleteParticle, transform.position, Quaternion.identity);
        }
        else if (completeParticle != null)
        {
            Instantiate(completeParticle, transform.position, Quaternion.identity);
        }

        Debug.Log("Level complete!");
        Destroy(gameObject);
        // Sets the static flag that GameController watches to switch to the completion music and
        // load the next level after about three seconds.
        GameController.LevelComplete();
    }
}
