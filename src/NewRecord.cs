using UnityEngine;
using UnityEngine.UI;

public class NewRecord : MonoBehaviour
{
    Text _text;
    float elapsed;
    // Use this for initialization
    void Start()
    {
        _text = GetComponent<Text>();
        elapsed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        elapsed += Time.deltaTime;
        float sine = Mathf.Sin(elapsed * 10);
        Debug.Log((sine + 10) * 3);
        // The sine stays within -1..1, so the font size swings between 18 and 22.
        _text.fontSize = (int)((sine + 10) * 2);
    }
}
