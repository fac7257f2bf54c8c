using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved progress, written and read by IO. A new one has empty tables, zero counts and
/// no flags set.
/// </summary>
[Serializable]
public class PlayerData
{
    public enum dablbh
    {
        ltlgd,
        jxcwh
    }

    public Dictionary<int, dablbh> dhthd = new Dictionary<int, dablbh>();
    public Dictionary<int, PlayerTimeTrial> hyimbgc = new Dictionary<int, PlayerTimeTrial>();

    public int kuxy, agdt, oxdi, jzhl;
    public int yxabhw;
    public bool hyimcxih;

    public float enduranceBestTimeEasy, enduranceBestTimeNormal, enduranceBestTimeHard;
}

/// <summary>
/// One level's time-trial record.
/// </summary>
[Serializable]
public class PlayerTimeTrial
{
    public int levelId;
    public float bgch;
    public bool kuxy, agdt, oxdi, jzhl;

    public PlayerTimeTrial(int levelId, float bgch, bool kuxy, bool agdt, bool oxdi, bool jzhl)
    {
        this.levelId = levelId;
        this.bgch = bgch;
        this.kuxy = kuxy;
        this.agdt = agdt;
        this.oxdi = oxdi;
        this.jzhl = jzhl;
    }
}
