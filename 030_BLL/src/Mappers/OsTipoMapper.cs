/*
 * Maps OS_Tipo entities to input models, with the change date mapped explicitly. The map from view
 * model back to entity relies on name matching alone.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class OsTipoMapper : Profile
    {
        public OsTipoMapper()
        {
            CreateMap<OS_Tipo, OsTipoWebInputModel>()
                .ForMember(osTipoInputModel => osTipoInputModel.DataAlteracao, mapper => mapper.MapFrom(osTipo => osTipo.Data_Alteracao));

            CreateMap<OsTipoWebViewModel, OS_Tipo>();
        }
    }
}
