/*
 * Latitude and longitude pair stored as doubles, both starting at 0.
 */
namespace Entity.Models.View.GoogleApiViewModels
{
    public class LocationViewModel
    {
        public double Lat { get; set; }
        
        public double Lng { get; set; }

        public LocationViewModel()
        {
            Lat = Lng = 0;
        }
    }
}
