/*
 * Colours three lights from the stored player colour choice. Start registers the first instance as
 * the shared one, destroys later copies, then applies the tint. ChangePlayerTint is public and
 * static and works through that shared instance, so it can be called again after the preference
 * changes, but only once an instance has started.
 */
using UnityEngine;

public class PlayerTintBehaviour : MonoBehaviour
{
    public static PlayerTintBehaviour instance;

    /// <summary>
    /// Each colour comes in three shades, one per light, in the order light1, light2, light3.
    /// </summary>
    static Color white1 = new Color(.75f, .75f, .75f), white2 = new Color(1, 1, 1), white3 = new Color(.5f, .5f, .5f),
        red1 = new Color(1, .5f, .5f), red2 = new Color(1, 0.6f, 0.6f), red3 = new Color(1, .25f, .25f),
        yellow1 = new Color(1, 1, 0), yellow2 = new Color(1, 1, .25f), yellow3 = new Color(.5f, .5f, 0),
        green1 = new Color(0, 1, 0), green2 = new Color(.25f, 1, .25f), green3 = new Color(0, .5f, 0),
        blue1 = new Color(0, 1, 1), blue2 = new Color(.5f, 1, 1), blue3 = new Color(0, .5f, .5f),
        purple1 = new Color(.75f, .5f, 1), purple2 = new Color(.75f, .5f, 1), purple3 = new Color(.5f, .25f, 1);

    public Light light1;
    public Light light2;
    public Light light3;

    void Start()
    {
        if (!instance)
        {
            instance = this;
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the ChangePlayerTint call below
            // still runs, and it recolours the first instance's lights rather than this object's.
            Destroy(gameObject);
        }
        ChangePlayerTint();
    }

    public static void ChangePlayerTint()
    {
        // Values 0 to 5 pick white, red, yellow, green, blue and purple; any other value leaves
        // the lights unchanged.
        switch (PlayerPrefsManager.PlayerColour)
        {
            case 0:
                instance.light1.color = PlayerTintBehaviour.white1;
                instance.light2.color = PlayerTintBehaviour.white2;
                instance.light3.color = PlayerTintBehaviour.white3;
                break;
            case 1:
                instance.light1.color = PlayerTintBehaviour.red1;
                instance.light2.color = PlayerTintBehaviour.red2;
                instance.light3.color = PlayerTintBehaviour.red3;
                break;
            case 2:
                instance.light1.color = PlayerTintBehaviour.yellow1;
                instance.light2.color = PlayerTintBehaviour.yellow2;
                instance.light3.color = PlayerTintBehaviour.yellow3;
                break;
            case 3:
                instance.light1.color = PlayerTintBehaviour.green1;
                instance.light2.color = PlayerTintBehaviour.green2;
                instance.light3.color = PlayerTintBehaviour.green3;
                break;
            case 4:
                instance.light1.color = PlayerTintBehaviour.blue1;
                instance.light2.color = PlayerTintBehaviour.blue2;
                instance.light3.color = PlayerTintBehaviour.blue3;
                break;
            case 5:
                instance.light1.color = PlayerTintBehaviour.purple1;
                instance.light2.color = PlayerTintBehaviour.purple2;
                instance.light3.color = PlayerTintBehaviour.purple3;
                break;
            default:
                break;
        }
    }

}
