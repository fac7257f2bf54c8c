/*
 * Round-trips player progress through IO.WriteData and IO.ReadData, which replaces
 * GameManager.playerData. Also checks that ReadData(true) starts over from empty progress whatever
 * was written, using AssertEmpty as the shared check.
 */
using System.Collections.Generic;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressSavedThroughIOReadsBackTheSameTables()
    {
        using (GameSession game = new GameSession())
        {
            PlayerData data = new PlayerData();
            data.dhthd[1] = PlayerData.dablbh.jxcwh;
            data.dhthd[2] = PlayerData.dablbh.ltlgd;
            data.hyimbgc[1] = new PlayerTimeTrial(1, 2.5f, true, true, false, false);
            data.kuxy = 1;
            data.agdt = 1;
            data.yxabhw = 42;
            data.hyimcxih = true;
            data.enduranceBestTimeHard = 12.5f;
            GameManager.playerData = data;
            IO.WriteData();

            IO.ReadData(false);

            PlayerData read = GameManager.playerData;
            // The read builds a new PlayerData, so equal tables show that the values came back
            // from the written data.
            Assert.NotSame(data, read);
            Assert.Equal(new Dictionary<int, PlayerData.dablbh> { { 1, PlayerData.dablbh.jxcwh }, { 2, PlayerData.dablbh.ltlgd } }, read.dhthd);
            PlayerTimeTrial record = read.hyimbgc[1];
            Assert.Equal((1, 2.5f, true, true, false, false), (record.levelId, record.bgch, record.kuxy, record.agdt, record.oxdi, record.jzhl));
            Assert.Equal((1, 1, 0, 0, 42, true, 12.5f), (read.kuxy, read.agdt, read.oxdi, read.jzhl, read.yxabhw, read.hyimcxih, read.enduranceBestTimeHard));
        }
    }

    [Fact]
    public void WithNoSaveFileOrOnResetTheGameStartsFromEmptyProgress()
    {
        using (GameSession game = new GameSession())
        {
            IO.ReadData(false);
            AssertEmpty(GameManager.playerData);

            GameManager.playerData.dhthd[1] = PlayerData.dablbh.ltlgd;
            GameManager.playerData.jzhl = 3;
            IO.WriteData();
            // Passing true discards the data just written, so the result matches reading with no
            // save file.
            IO.ReadData(true);
            AssertEmpty(GameManager.playerData);
        }
    }

    /// <summary>
    /// Requires both tables empty, all five counters zero and hyimcxih false.
    /// </summary>
    static void AssertEmpty(PlayerData data)
    {
        Assert.Empty(data.dhthd);
        Assert.Empty(data.hyimbgc);
        Assert.Equal((0, 0, 0, 0, 0, false), (data.kuxy, data.agdt, data.oxdi, data.jzhl, data.yxabhw, data.hyimcxih));
    }
}
