using UnityEngine;
using DG.Tweening;

public class BadLine : MonoBehaviour
{
    public float moveSpeed = 8f;
    public GameController gameController;
    public AudioClip deathSnd;
    public Vector3 originalPos;

    private void Awake()
    {
        originalPos = transform.position;
        // Duration is start height over moveSpeed, so the line descends to y 0 at moveSpeed units
        // a second.
        transform.DOMove(new Vector3(originalPos.x, 0, originalPos.z), originalPos.y / moveSpeed);
    }

    private void Update()
    {
        if(GameController.hasLevelCompleted) {
            DOTween.Pause(transform);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlatformPlayer")
        {
            if(deathSnd) {
                gameController.deathSnd = deathSnd;
            }
            gameController.Restart();
        }
    }
}
