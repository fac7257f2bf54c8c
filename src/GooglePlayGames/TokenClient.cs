using System;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// Interface used abstract the authentication operations with the token backend
    /// </summary>
    internal interface TokenClient
    {
        // Gets the email associated with the logged in account.

        string GetEmail();

        // Async variant.
        void GetEmail(Action<CommonStatusCodes, string> callback);

        // Gets the access token for the user.
        string GetAccessToken();

        /// <summary>
        /// Unlike the access token, the id token is requested for a server client id and only
        /// arrives through the callback.
        /// </summary>
        void GetIdToken(string serverClientId, Action<string> idTokenCallback);

        void SetRationale(string rationale);
    }
}
