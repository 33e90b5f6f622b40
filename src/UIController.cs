/*
 * Refreshes the pizza count and the level timer text every frame from GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    public GameController gameController;
    public Text pizzaText, timerText;

    private void Update()
    {
        UpdatePizzaAmount();
        UpdateTimerAmount();
    }

    private void UpdatePizzaAmount()
    {
        pizzaText.text = GameController.CurrentScore + "/" + gameController.LevelMaxScore;
    }

    private void UpdateTimerAmount()
    {
        float seconds = gameController.t_secondsCount;
        // For 1 minute and 7.256 seconds, the int cast gives "07" and 0.256 formats as "0.26",
        // whose characters 2–3 give "26", so the timer shows 01:07:26.
        timerText.text = gameController.t_minuteCount.ToString("00") + ":" + ((int)seconds).ToString("00") + ":" + (seconds % 1).ToString("F2").Substring(2, 2);
    }
}
