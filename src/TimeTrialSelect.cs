/*
 * Fills a scrolling list with one time-trial button per entry in GameManager._levelData and shows
 * the total medal count. Start zeroes btnGap and starts DisplayBtns. DisplayBtns instantiates one
 * prefab copy per frame, places each SPACING units below the last and resizes this RectTransform
 * to fit. Buttons whose level id is in dhthd with the value jxcwh also get an icon, localized
 * name, best time and medal icons. Every button loads its level's time trial through ButtonManager
 * when clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class TimeTrialSelect : MonoBehaviour
{
    /// <summary>
    /// Vertical distance between consecutive buttons in local units; the first three buttons sit at
    /// y = 0, -110 and -220.
    /// </summary>
    const int SPACING = 110;

    public Text medalNoDisplay;

    public Button timeTrialBtnPrefab;

    /// <summary>
    /// Local y for the next button; it only ever decreases, by SPACING after each button.
    /// </summary>
    float btnGap;

    void Start()
    {
        btnGap = 0;
        StartCoroutine(DisplayBtns());

        // Sum of four counters from playerData, shown over a fixed total of 140; with counts 30,
        // 20, 10 and 2 the label reads 62 / 140.
        int medalCount = GameManager.playerData.kuxy + GameManager.playerData.agdt + GameManager.playerData.oxdi + GameManager.playerData.jzhl;
        medalNoDisplay.text = medalCount + " / 140";
    }

    IEnumerator DisplayBtns()
    {
        for (int i = 0; i < GameManager._levelData.Length; i++)
        {
            Button btn;
            LevelData data = GameManager._levelData[i];
            // There are three outcomes. A level missing from dhthd, or present with a value other
            // than jxcwh, gets a bare button that keeps the prefab's Hidden child. Only jxcwh gets
            // the details below.
            if (GameManager.playerData.dhthd.ContainsKey(data.levelId))
            {
                #region medaled
                if (GameManager.playerData.dhthd[data.levelId] == PlayerData.dablbh.jxcwh)
                {
                    btn = Instantiate(timeTrialBtnPrefab, transform);
                    btn.transform.localPosition = new Vector2(0, btnGap);
                    // Removing Hidden is what sets a detailed button apart; Destroy takes effect
                    // at the end of the frame, not immediately.
                    Destroy(btn.transform.FindChild("Hidden").gameObject);
                    btn.transform.FindChild("Icon").GetComponent<Image>().sprite = data.icon;
                    var lvName = btn.transform.FindChild("Name").GetComponent<Text>();
                    switch (GameManager.lang)
                    {
                        default:
                        case SystemLanguage.English:
                            lvName.font = GameManager.instance.fontEn;
                            // Looks up the entry in stringData[0] whose id equals the level id as
                            // a string; First throws InvalidOperationException if none matches.
                            lvName.text = GameManager.instance.stringData[0].data.First(str => str.id == data.levelId.ToString()).en;
                            break;

                        case SystemLanguage.Japanese:
                            lvName.font = GameManager.instance.fontJp;
                            lvName.text = GameManager.instance.stringData[0].data.First(str => str.id == data.levelId.ToString()).jp;
                            break;

                        case SystemLanguage.Chinese:
                        case SystemLanguage.ChineseSimplified:
                            lvName.font = GameManager.instance.fontZh_cn;
                            lvName.text = GameManager.instance.stringData[0].data.First(str => str.id == data.levelId.ToString()).zh_cn;
                            break;

                        case SystemLanguage.ChineseTraditional:
                            lvName.font = GameManager.instance.fontZh_tw;
                            lvName.text = GameManager.instance.stringData[0].data.First(str => str.id == data.levelId.ToString()).zh_tw;
                            break;
                    }
                    // data is declared inside the loop, so each lambda captures its own level
                    // rather than the last one.
                    btn.onClick.AddListener(() => ButtonManager.instance.LoadTimeTrial(data.levelId));
                    if (GameManager.playerData.hyimbgc.ContainsKey(data.levelId))
                    {
                        // Minutes use TotalMinutes, so hours fold into minutes: a bgch of 3725
                        // gives 62'05"00, and 83.456 gives 01'23"45. Seconds are the TimeSpan's 0
                        // to 59 part, and hundredths are its milliseconds divided by 10.
                        int _min = Mathf.FloorToInt((float)TimeSpan.FromSeconds(GameManager.playerData.hyimbgc[data.levelId].bgch).TotalMinutes);
                        // Below 100 the minutes are padded to two digits; from 100 up they are
                        // printed as they are.
                        if (_min < 100)
                        {
                            btn.transform.FindChild("BestTimeLabel").FindChild("BestTime").GetComponent<Text>().text = _min.ToString().PadLeft(2, '0') + "'"
                        + TimeSpan.FromSeconds(GameManager.playerData.hyimbgc[data.levelId].bgch).Seconds.ToString().PadLeft(2, '0') + "\""
                        + (TimeSpan.FromSeconds(GameManager.playerData.hyimbgc[data.levelId].bgch).Milliseconds / 10)
                            .ToString().PadLeft(2, '0');
                        }
                        else
                        {
                            btn.transform.FindChild("BestTimeLabel").FindChild("BestTime").GetComponent<Text>().text = _min.ToString() + "'"
                        + TimeSpan.FromSeconds(GameManager.playerData.hyimbgc[data.levelId].bgch).Seconds.ToString().PadLeft(2, '0') + "\""
                        + (TimeSpan.FromSeconds(GameManager.playerData.hyimbgc[data.levelId].bgch).Milliseconds / 10)
                            .ToString().PadLeft(2, '0');
                        }

                        // Medals are checked from lowest to highest. Each one found moves to x = 0
                        // and pushes the lower medals 10 units right each, so with all four, Dev
                        // sits at 0, Gold at 10, Silver at 20 and Bronze at 30.
                        if (GameManager.playerData.hyimbgc[data.levelId].kuxy)
                        {
                            btn.transform.FindChild("Medals").FindChild("Bronze").gameObject.SetActive(true);
                            btn.transform.FindChild("Medals").FindChild("Bronze").transform.localPosition = Vector2.zero;
                        }
                        if (GameManager.playerData.hyimbgc[data.levelId].agdt)
                        {
                            btn.transform.FindChild("Medals").FindChild("Silver").gameObject.SetActive(true);
                            btn.transform.FindChild("Medals").FindChild("Silver").transform.localPosition = Vector2.zero;
                            btn.transform.FindChild("Medals").FindChild("Bronze").transform.localPosition = Vector2.right * 10;
                        }
                        if (GameManager.playerData.hyimbgc[data.levelId].oxdi)
                        {
                            btn.transform.FindChild("Medals").FindChild("Gold").gameObject.SetActive(true);
                            btn.transform.FindChild("Medals").FindChild("Gold").transform.localPosition = Vector2.zero;
                            btn.transform.FindChild("Medals").FindChild("Silver").transform.localPosition = Vector2.right * 10;
                            btn.transform.FindChild("Medals").FindChild("Bronze").transform.localPosition = Vector2.right * 20;
                        }
                        if (GameManager.playerData.hyimbgc[data.levelId].jzhl)
                        {
                            btn.transform.FindChild("Medals").FindChild("Dev").gameObject.SetActive(true);
                            btn.transform.FindChild("Medals").FindChild("Dev").transform.localPosition = Vector2.zero;
                            btn.transform.FindChild("Medals").FindChild("Gold").transform.localPosition = Vector2.right * 10;
                            btn.transform.FindChild("Medals").FindChild("Silver").transform.localPosition = Vector2.right * 20;
                            btn.transform.FindChild("Medals").FindChild("Bronze").transform.localPosition = Vector2.right * 30;
                        }
                    }
                    // Every branch advances btnGap by the same step, so bare and detailed buttons
                    // stack evenly.
                    btnGap -= SPACING;
                }
                #endregion
                #region unmedaled
                else
                {
                    btn = Instantiate(timeTrialBtnPrefab, transform);
                    btn.transform.localPosition = new Vector2(0, btnGap);
                    btn.onClick.AddListener(() => ButtonManager.instance.LoadTimeTrial(data.levelId));
                    btnGap -= SPACING;
                }
                #endregion
            }
            else
            {
                btn = Instantiate(timeTrialBtnPrefab, transform);
                btn.transform.localPosition = new Vector2(0, btnGap);
                btn.onClick.AddListener(() => ButtonManager.instance.LoadTimeTrial(data.levelId));
                btnGap -= SPACING;
            }
            // Recomputed after each button so the content grows while buttons appear: after three
            // buttons btnGap is -330 and the height becomes 355.
            GetComponent<RectTransform>().sizeDelta = new Vector2(0, Mathf.Abs(btnGap) + 25);
            // Yielding null spreads creation over frames, one button per frame.
            yield return null;
        }
    }
}
