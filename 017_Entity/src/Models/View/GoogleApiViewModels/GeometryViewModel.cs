/*
 * Wraps one Location, which the constructor creates so that it starts non-null.
 */
namespace Entity.Models.View.GoogleApiViewModels
{
    public class GeometryViewModel
    {
        public LocationViewModel Location { get; set; }

        public GeometryViewModel()
        {
            Location = new LocationViewModel();
        }
    }
}
