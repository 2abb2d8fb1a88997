/*
 * Holds the Google geocoding JSON endpoint, which ends in "?" for query parameters, and ApiKey, a
 * static field rather than a const, so it can be reassigned at run time.
 */
namespace ConstantManager.Messages
{
    public class GoogleApiMessageConstant
    {
        public const string urlBase = "https://maps.googleapis.com/maps/api/geocode/json?";
        public static string ApiKey = "<GOOGLE_API_KEY>";
    }
}
