/*
 * Each time the object is enabled, walks levelButtons in groups of three, one group per frame.
 * Each button's Mask/Hidden child is shown or hidden by whether dhthd has that button's array
 * index as a key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RelaxSelect : MonoBehaviour
{
    public Button[] levelButtons;

    void OnEnable()
    {
        StartCoroutine(UnlockBtns());
    }

    IEnumerator UnlockBtns()
    {
        // Indexes i + 1 and i + 2 are read without a bounds check, so the array length must be a
        // multiple of three.
        for (int i = 0; i < levelButtons.Length; i += 3)
        {
            //main
            if (GameManager.playerData.dhthd.ContainsKey(i))
            {
                // A present key hides the overlay and a missing one shows it, so every enable
                // rewrites the state.
                levelButtons[i].transform.FindChild("Mask").FindChild("Hidden").gameObject.SetActive(false);
            }
            else
            {
                levelButtons[i].transform.FindChild("Mask").FindChild("Hidden").gameObject.SetActive(true);
            }

            //prev
            if (GameManager.playerData.dhthd.ContainsKey(i + 1))
            {
                levelButtons[i + 1].transform.FindChild("Mask").FindChild("Hidden").gameObject.SetActive(false);
            }
            else
            {
                levelButtons[i + 1].transform.FindChild("Mask").FindChild("Hidden").gameObject.SetActive(true);
            }

            //next
            if (GameManager.playerData.dhthd.ContainsKey(i + 2))
            {
                levelButtons[i + 2].transform.FindChild("Mask").FindChild("Hidden").gameObject.SetActive(false);
            }
            else
            {
                levelButtons[i + 2].transform.FindChild("Mask").FindChild("Hidden").gameObject.SetActive(true);
            }
            yield return null;
        }
    }
}
