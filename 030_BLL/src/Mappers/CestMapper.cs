/*
 * Maps Cest to its input model, and its view model back to Cest, purely by matching member names.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class CestMapper : Profile
    {
        public CestMapper()
        {
            CreateMap<Cest, CestWebInputModel>();

            CreateMap<CestWebViewModel, Cest>();
        }
    }
}
