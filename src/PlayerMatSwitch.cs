/*
 * Swaps the material of a layer 8 collider inside this trigger according to the level's rotation
 * angle. Start reads quoted tokens from comments: "BEFROT_n" sets befRot[n-1], "DELAY_x" sets
 * delaySwitch and "NOSLIP" sets noSlip. OnTriggerStay checks each enabled angleN flag against the
 * current and next angle of the active level manager and against CameraBehaviour's remaining
 * rotation time.
 */
using UnityEngine;

public class PlayerMatSwitch : MonoBehaviour
{
    /// <summary>
    /// angleN enables switching for level angle N, where N is 1 to 4.
    /// </summary>
    public bool angle1;
    public bool angle2;
    public bool angle3;
    public bool angle4;

    public Material targetMaterial;

    public string comments;
    
    /// <summary>
    /// The switch happens only once _rotRem is at or below this value; the default is 0.5.
    /// </summary>
    float delaySwitch;

    bool noSlip;

    /// <summary>
    /// befRot[k] allows an early switch during a rotation that starts from angle k+1 toward a
    /// neighbouring enabled angle.
    /// </summary>
    bool[] befRot = new bool[4];

    int currAngle
    {
        get
        {
            return GameManager.endurance ? EnduranceLevelManager.instance.currentAngle : LevelManager.instance.currentAngle;
        }
    }

    int nextAngle
    {
        get
        {
            return GameManager.endurance ? EnduranceLevelManager.instance.nextAngle : LevelManager.instance.nextAngle;
        }
    }

    bool isLevelRot
    {
        get
        {
            return GameManager.endurance ? EnduranceLevelManager.instance.isRotating : LevelManager.instance.isRotating;
        }
    }

    float timeRemaining
    {
        get
        {
            return CameraBehaviour.instance._rotRem;
        }
    }

    void Start()
    {
        delaySwitch = 0.5f;

        // Tokens count only with their double quotes, so BEFROT_1 written without quotes is
        // ignored.
        if (comments.Contains("\"BEFROT_1\""))
        {
            befRot[0] = true;
        }
        else
        {
            befRot[0] = false;
        }

        if (comments.Contains("\"BEFROT_2\""))
        {
            befRot[1] = true;
        }
        else
        {
            befRot[1] = false;
        }

        if (comments.Contains("\"BEFROT_3\""))
        {
            befRot[2] = true;
        }
        else
        {
            befRot[2] = false;
        }

        if (comments.Contains("\"BEFROT_4\""))
        {
            befRot[3] = true;
        }
        else
        {
            befRot[3] = false;
        }

        if (comments.Contains("\"DELAY_"))
        {
            string[] strSplit = comments.Split('"');
            string delay = string.Empty;

            for (int i = 0; i < strSplit.Length; i++)
            {
                if (strSplit[i].StartsWith("DELAY_"))
                {
                    delay = strSplit[i].TrimStart('D', 'E', 'L', 'A', 'Y', '_');

                    break;
                }
            }
            
            if (delay.Equals(string.Empty))
            {
                delaySwitch = 0.5f;
            }
            else
            {
                delaySwitch = 0.5f - (float)System.Convert.ToDouble(delay) / 10f;
            }
        }

        noSlip = comments.Contains("\"NOSLIP\"") ? true : false;
    }

    void SwitchMaterial(Collider col)
    {
        if (noSlip)
            col.GetComponent<Renderer>().material = targetMaterial;
        else
            col.GetComponent<Renderer>().material = targetMaterial;
    }

    /// <summary>
    /// Each angleN block has the same shape. During a rotation from a neighbouring angle k into N,
    /// the switch happens early if befRot[k-1] is set; otherwise it happens only when resting at N.
    /// The _rotRem test gates all three cases. Example: with angle2, befRot[0] and a delay of 0.3,
    /// the switch happens during a 1 to 2 rotation once 0.3 s or less remains.
    /// </summary>
    private void OnTriggerStay(Collider col)
    {
        if (col.gameObject.layer == 8)
        {
            if (angle1 && timeRemaining <= delaySwitch)
            {
                if (befRot[1] && currAngle == 2 && nextAngle == 1)
                {
                    SwitchMaterial(col);
                }
                else if (befRot[3] && currAngle == 4 && nextAngle == 1)
                {
                    SwitchMaterial(col);
                }
                else if (currAngle == 1 && !isLevelRot)
                {
                    SwitchMaterial(col);
                }
            }

            if (angle2 && timeRemaining <= delaySwitch)
            {
                if (befRot[0] && currAngle == 1 && nextAngle == 2)
                {
                    SwitchMaterial(col);
                }
                else if (befRot[2] && currAngle == 3 && nextAngle == 2)
                {
                    SwitchMaterial(col);
                }
                else if (currAngle == 2 && !isLevelRot)
                {
                    SwitchMaterial(col);
                }
            }

            if (angle3 && timeRemaining <= delaySwitch)
            {
                if (befRot[1] && currAngle == 2 && nextAngle == 3)
                {
                    SwitchMaterial(col);
                }
                else if (befRot[3] && currAngle == 4 && nextAngle == 3)
                {
                    SwitchMaterial(col);
                }
                else if (currAngle == 3 && !isLevelRot)
                {
                    SwitchMaterial(col);
                }
            }

            if (angle4 && timeRemaining <= delaySwitch)
            {
                if (befRot[0] && currAngle == 1 && nextAngle == 4)
                {
                    SwitchMaterial(col);
                }
                else if (befRot[2] && currAngle == 3 && nextAngle == 4)
                {
                    SwitchMaterial(col);
                }
                else if (currAngle == 4 && !isLevelRot)
                {
                    SwitchMaterial(col);
                }
            }
        }
    }
}
