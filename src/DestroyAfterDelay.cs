/*
 * Counts deathDelay down each frame and destroys its GameObject once it reaches zero or below.
 */
using UnityEngine;

public class DestroyAfterDelay : MonoBehaviour
{
    public float deathDelay;

    void Update()
    {
        deathDelay -= Time.deltaTime;
        if(deathDelay <= 0)
        {
            Destroy(gameObject);
        }
    }
}
