/*
 * Sends an object back over one second when the hand stops hovering it, then resets linearMap to
 * 0. It either rotates to zero Euler angles or moves to the position saved in Awake.
 */
using UnityEngine;
using DG.Tweening;

namespace Valve.VR.InteractionSystem.Sample
{
    [RequireComponent(typeof(Interactable))]
    public class ReturnAfter : MonoBehaviour
    {
        public bool rotation;
        public bool returning;
 
        public bool interacting;
        public LinearMapping linearMap;

        public Vector3 originalPos;

        private void Awake() 
        {
            // Only movement mode needs a start position; rotation mode always returns to zero
            // angles.
            if (!rotation)
            {
                originalPos = transform.position;
            }
        }
        private void Return() 
        {
            // returning stays true until the tween's completion callback clears it.
            returning = true;
            if (rotation)
            {
                transform.DORotate(new Vector3(0, 0, 0), 1).OnComplete(ReturnComplete);
            }
            else
            {
                transform.DOMove(originalPos, 1).OnComplete(ReturnComplete);
            } 
            
        }

        private void ReturnComplete() 
        {
            linearMap.value = 0;
            returning = false;
        }
        protected virtual void OnHandHoverEnd(Hand hand)
        {
            interacting = false;
            Return(); 
        }

        protected virtual void HandHoverUpdate(Hand hand)
        {
            interacting = true;
        }

    }
}
