/*
 * Activates _go only while the player's previousContact is this object, compared by instance ID.
 * In every other case, including no previous contact, _go is hidden.
 */
using UnityEngine;

public class SelectiveWaypoint : MonoBehaviour
{
    public GameObject _go;

    private void Start()
    {
        // Hides _go at start, before the first Update check.
        DisableObject();
    }

    private void Update()
    {
        if (PlayerBehaviour.instance.previousContact)
        {
            if (PlayerBehaviour.instance.previousContact.gameObject.GetInstanceID() == this.gameObject.GetInstanceID())
            {
                _go.SetActive(true);
            }
            else
            {
                DisableObject();
            }
        }
        else
        {
            DisableObject();
        }
    }

    private void DisableObject()
    {
        _go.SetActive(false);
    }
}
