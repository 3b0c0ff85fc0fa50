/*
 * Deactivates its GameObject on its first Update, after Awake and Start have run, then removes
 * itself.
 */
using UnityEngine;

public class DeactiveMeAfterStart : MonoBehaviour
{
    private void Update() {
        gameObject.SetActive(false);
        Destroy(this);
    }
}
