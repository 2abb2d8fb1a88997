/*
 * Registers a pair of maps for each of PlanoConta1, PlanoConta2 and PlanoConta3. Each entity maps
 * to its input model, and each view model maps back to its entity, with every member matched by
 * name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;

namespace BLL.Mappers
{
    public class PlanoContaMapper : Profile
    {
        public PlanoContaMapper()
        {
            CreateMap<Entity.PlanoConta1, PlanoConta1WebInputModel>();
            CreateMap<PlanoConta1WebViewModel, Entity.PlanoConta1>();

            CreateMap<Entity.PlanoConta2, PlanoConta2WebInputModel>();
            CreateMap<PlanoConta2WebViewModel, Entity.PlanoConta2>();

            CreateMap<Entity.PlanoConta3, PlanoConta3WebInputModel>();
            CreateMap<PlanoConta3WebViewModel, Entity.PlanoConta3>();
        }
    }
}
