/*
 * Eases linearMap back to 0 over one second after it has stayed above 0 for returnAfter seconds;
 * returning keeps the timer idle until that tween completes.
 */
using UnityEngine;
using DG.Tweening;

namespace Valve.VR.InteractionSystem.Sample
{
    [RequireComponent(typeof(Interactable))]
    public class ReturnAfterTime : MonoBehaviour
    {
        public float returnAfter = 2;
        public float returnTimer;
        public bool returning;

        public Vector3 originalPos;

        private Interactable interactable;

        public LinearMapping linearMap;
        private void Awake()
        {
            originalPos = transform.position;
        }

        private void Update()
        {
            if (!returning)
            {
                // Distance from the spot recorded in Awake, used to catch an object that has moved
                // away while linearMap reads 0.
                float distance = Vector3.Distance(originalPos, transform.position);

                if (linearMap.value > 0)
                {
                    returnTimer += Time.deltaTime;
                }
                else if (linearMap.value == 0 && distance > 0.2f)
                {
                    // Forcing 0.99 makes the next frame start the timer, so a displaced object is
                    // still pulled back; within 0.2 units at value 0 the timer resets instead.
                    linearMap.value = 0.99f;
                }
                else
                {
                    returnTimer = 0;
                }
                if (returnTimer >= returnAfter)
                {
                
                    returning = true;
                    returnTimer = 0;
                    Return();
                }
            }
        }
        private void Return()
        {
            DOTween.To(() => linearMap.value, x => linearMap.value = x, 0, 1).OnComplete(ReturnComplete);
        }

        private void ReturnComplete()
        {
            returning = false;
        }
    }
}
