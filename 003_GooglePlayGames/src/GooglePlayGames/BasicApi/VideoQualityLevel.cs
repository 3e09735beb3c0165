/*
 * Declares capture quality levels; XHD is 2, which places it between HD and FullHD.
 */
namespace GooglePlayGames.BasicApi
{
    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        FullHD = 3,
        XHD = 2
    }
}
