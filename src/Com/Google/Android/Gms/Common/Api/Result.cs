namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// <para>The result of an asynchronous API call.</para>
    /// </summary>
    /// <java-name>
    /// com/google/android/gms/common/api/Result
    /// </java-name>
    public interface Result
    {
        /// <summary>
        /// Every result type, including the player stats load result, exposes its outcome here.
        /// </summary>
        Status getStatus();
    }
}
