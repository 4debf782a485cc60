/*
 * Delegate that reports a double progress for an id and answers through an Action<bool>.
 */
namespace GooglePlayGames
{
    using System;

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
