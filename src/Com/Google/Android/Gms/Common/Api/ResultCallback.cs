namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// <para>A callback interface used to deliver results. </para>
    /// </summary>
    /// <java-name>
    /// com/google/android/gms/common/api/ResultCallback
    /// </java-name>
    public interface ResultCallback<R> where R : Result
    {
        /// <summary>
        /// <para>To be called once the requested operation has completed. </para>
        /// </summary>
        /// <java-name>
        /// onResult
        /// </java-name>
        void onResult(R result);

    }
}
