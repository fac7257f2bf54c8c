namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// <para>Data Interface defining a snapshot of player stats at a point in time.</para>
    /// </summary>
    /// <java-name>
    /// com/google/android/gms/games/stats/PlayerStats
    /// </java-name>
    public interface PlayerStats
    {
        /// <summary>
        /// <para>Average amount of time per session the player has spent in this application.</para>
        /// </summary>
        float getAverageSessionLength();

        /// <summary>
        /// <para>Probability that the player will churn, that is, stop playing.</para>
        /// </summary>
        float getChurnProbability();

        /// <summary>
        /// <para>Number of days that have passed since this player last played this game.</para>
        /// </summary>
        int getDaysSinceLastPlayed();

        /// <summary>
        /// <para>The number of purchases made in this application.</para>
        /// </summary>
        int getNumberOfPurchases();

        /// <summary>
        /// <para>Number of sessions of the game the player had.</para>
        /// </summary>
        int getNumberOfSessions();

        /// <summary>
        /// <para>The percentile of the number of sessions the player has, compared to that of all players. </para>
        /// </summary>
        float getSessionPercentile();

        /// <summary>
        /// <para>The percentile of the amount of money the player has spent, compared to that of all players.</para>
        /// </summary>
        float getSpendPercentile();

        /// <summary>
        /// <para>Probability that the player will make a purchase.</para>
        /// </summary>
        float getSpendProbability();

        /// <summary>
        /// <para>Probability that this player will become one of the highest spenders in this application.</para>
        /// </summary>
        float getHighSpenderProbability();

        /// <summary>
        /// <para>Predicted revenue of this player for the next 28 days.</para>
        /// </summary>
        float getTotalSpendNext28Days();

    }
}
