/*
 * Maps Area_Impressao from its web view model and to its web input model. In both directions the
 * entity's underscored Data_Alteracao is paired with the models' DataAlteracao, and every other
 * member relies on name matching.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class AreaImpressaoMapper : Profile
    {
        public AreaImpressaoMapper()
        {
            CreateMap<AreaImpressaoWebViewModel, Area_Impressao>()
                .ForMember(areaImpressao => areaImpressao.Data_Alteracao, mapper => mapper.MapFrom(areaImpressaoViewModel => areaImpressaoViewModel.DataAlteracao));

            CreateMap<Area_Impressao, AreaImpressaoWebInputModel>().ForMember(areaImpressaoInputModel => areaImpressaoInputModel.DataAlteracao, mapper => mapper.MapFrom(areaImpressao => areaImpressao.Data_Alteracao));
        }
    }
}
