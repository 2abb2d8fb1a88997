/*
 * Maps OS_Situacao entities to input models, where only the change date is mapped explicitly, and
 * maps view models back to entities by name matching alone.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    class OsSituacaoMapper : Profile
    {
        public OsSituacaoMapper()
        {
            CreateMap<OS_Situacao, OsSituacaoWebInputModel>()
                .ForMember(osSituacaoInputModel => osSituacaoInputModel.DataAlteracao, mapper => mapper.MapFrom(osSituacao => osSituacao.Data_Alteracao));

            CreateMap<OsSituacaoWebViewModel, OS_Situacao>();
        }
    }
}
