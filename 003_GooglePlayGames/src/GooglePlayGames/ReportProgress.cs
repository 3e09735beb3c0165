/*
 * Declares ReportProgress, a callback that takes an ID, a progress value and a bool result
 * callback.
 */
using System;
using UnityEngine;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
                                        Action<bool> callback);
}
