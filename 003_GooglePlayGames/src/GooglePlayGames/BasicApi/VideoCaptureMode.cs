/*
 * Declares video capture modes, with -1 for unknown.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoCaptureMode
    {
        File = 0,
        Unknown = -1,
        Stream = 1
    }
}
