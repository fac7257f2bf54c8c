using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Delegate used to report progress on an achievement growth.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
