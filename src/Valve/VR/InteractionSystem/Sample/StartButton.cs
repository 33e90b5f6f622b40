/*
 * Starts the game when a grab begins while a hand hovers the button: GameController's static
 * values are reset before the scene named FirstLevelName loads.
 */
using UnityEngine;
using DG.Tweening;

namespace Valve.VR.InteractionSystem.Sample
{
    [RequireComponent(typeof(Interactable))]
    public class StartButton : MonoBehaviour
    {
        public string FirstLevelName = "";

        protected virtual void HandHoverUpdate(Hand hand)
        {
            if (hand.GetGrabStarting() != GrabTypes.None)
            {
                StartGame();
            }
        }

        private void StartGame()
        {
            GameController.ResetValues();        
            UnityEngine.SceneManagement.SceneManager.LoadScene(FirstLevelName);
        }
    }
}
