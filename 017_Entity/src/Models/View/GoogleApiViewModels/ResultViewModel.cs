/*
 * One result holding a Geometry, created up front so that a new Results→Geometry→Location chain
 * holds no null.
 */
namespace Entity.Models.View.GoogleApiViewModels
{
    public class ResultViewModel
    {
        public GeometryViewModel Geometry { get; set; }

        public ResultViewModel()
        {
            Geometry = new GeometryViewModel();
        }
    }
}
