namespace GoogleMobileAds.Api
{
    ///  <summary>Represents the gender of a user.</summary>
    public enum Gender
    {
        /// <summary>The gender is unknown.</summary>
        Unknown,

        /// <summary>The user is male.</summary>
        Male,

        /// <summary>The user is female.</summary>
        Female
    }
}
