/*
 * Disables the player's collider when a layer 8 collider enters, and re-enables it 0.25 seconds
 * later by invoking EnableCollider by name.
 */
using UnityEngine;

public class PlayerDisabler : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            PlayerBehaviour.instance.GetComponent<Collider>().enabled = false;
            Invoke("EnableCollider", 0.25f);
        }
    }

    void EnableCollider()
    {
        PlayerBehaviour.instance.GetComponent<Collider>().enabled = true;
    }
}
