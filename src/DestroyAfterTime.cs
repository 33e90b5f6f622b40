/*
 * Counts timeUntilDestroy down each frame and destroys its object once it reaches zero.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float timeUntilDestroy = 2f;

    private void Update() {
        timeUntilDestroy -= Time.deltaTime;
        if(timeUntilDestroy <= 0f) {
            Destroy(gameObject);
        }
    }
}
