/*
 * Lets a hand grab hide an obstacle for a set time, then brings it back and restarts the game if
 * the player is standing inside it. A grab in HandHoverUpdate deactivates ObstacleToDestroy and
 * sets hiding. Update counts seconds while hiding. Reappear then clears that state, reactivates
 * the obstacle and tests the player's position against its collider.
 */
using UnityEngine;

namespace Valve.VR.InteractionSystem.Sample
{
    [RequireComponent(typeof(Interactable))]
    public class DestroyableObstacle : MonoBehaviour
    {
        public float reappearTime = 2;
        public GameController gameController;
        public GameObject ObstacleToDestroy;
        public Transform particleEffect;
        private AudioSource audioSource;
        public AudioClip destroySound;

        public float timer;

        public bool hiding;

        private void Start()
        {
            audioSource = GetComponent<AudioSource>();
        }
        private void Update()
        {
            // Once the level is complete the timer freezes, so a hidden obstacle stays hidden.
            if (GameController.hasLevelCompleted)
            {
                return;
            }

            if (hiding)
            {
                timer += Time.deltaTime;
            }
            // timer grows only while hiding, and Reappear sets it back to zero; with reappearTime
            // 2 the obstacle returns about two seconds after the grab.
            if (timer >= reappearTime)
            {
                Reappear();
            }
        }

        protected virtual void HandHoverUpdate(Hand hand)
        {
            if (hand.GetGrabStarting() != GrabTypes.None)
            {
                ObjectDestroy();
            }
        }

        private void ObjectDestroy()
        {
            ObstacleToDestroy.SetActive(false);
            hiding = true;

            if (particleEffect != null)
            {
                Instantiate(particleEffect, transform.position, Quaternion.identity);
            }

            if (destroySound != null)
            {
                audioSource.PlayOneShot(destroySound, 1.0f);
            }
        }

        private void Reappear()
        {

            hiding = false;
            timer = 0;
            ObstacleToDestroy.SetActive(true);

            Collider otherCollider = ObstacleToDestroy.GetComponent<Collider>();
            GameObject PlatformPlayer = GameObject.FindWithTag("PlatformPlayer");

            if (otherCollider.bounds.Contains(PlatformPlayer.transform.position))
            {
                gameController.Restart();
            }
        }

    }
}
