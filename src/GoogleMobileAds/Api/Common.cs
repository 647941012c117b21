namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Unknown is the default value 0.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }

    // An enumeration of the available types of native ads.
    public enum NativeAdType
    {
        CustomTemplate
    }
}
