/*
 * Maps Pais entities to input models and view models back to entities. In both directions the
 * underscored Data_Alteracao is paired explicitly with DataAlteracao, and other members are
 * matched by name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class PaisMapper : Profile
    {
        public PaisMapper()
        {
            CreateMap<Pais, PaisWebInputModel>()
                .ForMember(paisInputModel => paisInputModel.DataAlteracao, mapper => mapper.MapFrom(pais => pais.Data_Alteracao));

            CreateMap<PaisWebViewModel, Pais>()
                .ForMember(paisInputModel => paisInputModel.Data_Alteracao, mapper => mapper.MapFrom(pais => pais.DataAlteracao));
        }
    }
}
