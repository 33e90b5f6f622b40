/*
 * Shows the run's pizza total on start from GameController's static totals, with a special message
 * when every pizza was collected.
 */
using UnityEngine;
using TMPro;

public class EndScreenController : MonoBehaviour
{
    public TextMeshPro scoreText;
    
    private void Start() {
        if(GameController.TotalScore == GameController.TotalMaxScore) {
            scoreText.text = "You got all the pizza!";
        } else {
            scoreText.text = "You collected " + GameController.TotalScore + "/" + GameController.TotalMaxScore + " pizza";
        }
    }
}
