using UnityEngine;

public class ResetProgress : MonoBehaviour
{
    void Start()
    {
        // The object hides itself whenever it starts while a game is in progress.
        if (GameManager.isInGame)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
