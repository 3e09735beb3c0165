/*
 * Declares capture overlay states. Values run from Shown at 1 to Dismissed at 4, with -1 for
 * unknown.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureOverlayState
    {
        Started = 2,
        Dismissed = 4,
        Unknown = -1,
        Shown = 1,
        Stopped = 3
    }
}
