/*
 * Destroys its own GameObject once delay seconds of scaled game time have passed after Start.
 */
using UnityEngine;
using System.Collections;

public class DestroyOnDelay : MonoBehaviour
{
    public float delay;


    void Start()
    {
        StartCoroutine(DestroyCoroutine());
    }

    IEnumerator DestroyCoroutine()
    {
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
