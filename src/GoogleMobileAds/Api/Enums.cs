/*
 * Screen edges and corners for ad placement, plus a Gender value whose default is Unknown.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    };

    public enum Gender
    {
        Unknown,
        Male,
        Female
    };
}
