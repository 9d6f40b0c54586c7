// Stand-in for the ads API types that the GoogleMobileAds interfaces in src name; nothing calls them.
namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class AdSize { }
    public class AdFailedToLoadEventArgs { }
    public class CustomNativeEventArgs { }
}
