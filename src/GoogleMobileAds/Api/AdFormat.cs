/*
 * Defines the banner placement positions and the gender values of the ads API.
 */
namespace GoogleMobileAds.Api
{
    // Represents the banner ad position.
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
