/*
 * Marks its GameObject to survive scene loads, then removes this component.
 */
using UnityEngine;

public class DontDestroyThis : MonoBehaviour {
    private void Awake() {
        DontDestroyOnLoad(gameObject);
        Destroy(this);
    }
}
