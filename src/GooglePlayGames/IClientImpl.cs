/*
 * Lists the platform-specific calls a client needs: making a token client and a platform
 * configuration, and fetching player stats through a callback.
 */
using System;

#pragma warning disable 1591

namespace GooglePlayGames
{
    using GooglePlayGames.Native.PInvoke;

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(string playerId, bool reset);

        PlatformConfiguration CreatePlatformConfiguration();

        void GetPlayerStats(IntPtr apiClientPtr, System.Action<GooglePlayGames.BasicApi.CommonStatusCodes, GooglePlayGames.BasicApi.PlayerStats> callback);
    }
}
