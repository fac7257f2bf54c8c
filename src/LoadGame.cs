using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadGame : MonoBehaviour
{
    public Text loadProgress;

    // Use this for initialization
    void Start()
    {
        // The main menu loads in the background and activates as soon as loading finishes.
        SceneManager.LoadSceneAsync("MainMenu");
    }

    // Update is called once per frame
    void Update()
    {

        loadProgress.text = "Loading... Please wait...";
    }
}
