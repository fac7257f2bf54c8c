using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// <para>An API for reading a player&apos;s stats.</para>
    /// </summary>
    /// <java-name>
    /// com/google/android/gms/games/stats/Stats
    /// </java-name>
    public interface Stats
    {
        /// <summary>
        /// <para>Retrieves game activity for a player.</para>
        /// </summary>
        /// <returns>
        /// <para>A pending result, containing the player stats</para>
        /// </returns>
        /// <java-name>
        /// loadPlayerStats
        /// </java-name>
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient apiClient, bool forceReload);

    }
}
