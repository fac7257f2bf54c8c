using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// <para>Container for a snapshot of player stats, as returned by the load. </para>
    /// </summary>
    /// <java-name>
    /// com/google/android/gms/games/stats/Stats$LoadPlayerStatsResult
    /// </java-name>
    public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
    {
        /// <summary>
        /// <para>Returns the player stats.</para>
        /// </summary>
        /// <java-name>
        /// getPlayerStats
        /// </java-name>
        PlayerStats getPlayerStats();

    }
}
