/*
 * Rotates an object back to zero Euler angles over one second, then sets linearMap to 0. This
 * happens once linearMap has stayed above 0 for returnAfter seconds without a hand hovering the
 * object.
 */
using UnityEngine;
using DG.Tweening;

namespace Valve.VR.InteractionSystem.Sample
{
    [RequireComponent(typeof(Interactable))]
    public class ReturnAfterTime_Rotation : MonoBehaviour
    {
        public float returnAfter = 2;
        public float returnTimer;
        public bool returning;

        public bool interacting;

        private Interactable interactable;

        public LinearMapping linearMap;
 

        private void Update()
        {
            // While hovered, the timer neither grows nor resets, so it resumes from its old value
            // when the hand leaves; for example, 1.5 of 2 seconds leaves 0.5 to go.
            if (!returning && !interacting)
            {
                if (linearMap.value > 0)
                {
                    returnTimer += Time.deltaTime;
                }
                else
                {
                    returnTimer = 0;
                }
                if (returnTimer >= returnAfter)
                {

                    // returning keeps Update idle until ReturnComplete clears it.
                    returning = true;
                    returnTimer = 0;
                    Return();
                }
            }
        }
        private void Return()
        {
            transform.DORotate(new Vector3(0, 0, 0), 1).OnComplete(ReturnComplete);
        }

        private void ReturnComplete()
        {
            linearMap.value = 0;
            returning = false;
        }

        private void OnHandHoverBegin(Hand hand)
        {
            interacting = true;
        }

        private void OnHandHoverEnd(Hand hand)
        {
            interacting = false;
        }
    }
}
