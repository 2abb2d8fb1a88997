/*
 * Registers AutoMapper conversions between the Financeiro_Caixa_Link entity and its web models,
 * pairing the underscored Ide_Filho and Ide_Pai with IdeFilho and IdePai. Other members match by
 * name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class FinanceiroCaixaLinkMapper : Profile
    {
        public FinanceiroCaixaLinkMapper()
        {
            // Entity to input model: only these two members need explicit rules.
            this.CreateMap<Financeiro_Caixa_Link, FinanceiroCaixaLinkWebInputModel>()
               .ForMember(financeiroCaixaLinkInputModel => financeiroCaixaLinkInputModel.IdeFilho, mapper => mapper.MapFrom(financeiroCaixaLink => financeiroCaixaLink.Ide_Filho))
               .ForMember(financeiroCaixaLinkInputModel => financeiroCaixaLinkInputModel.IdePai, mapper => mapper.MapFrom(financeiroCaixaLink => financeiroCaixaLink.Ide_Pai));

            // View model back to entity, with the same two pairs reversed.
            this.CreateMap<FinanceiroCaixaLinkWebViewModel, Financeiro_Caixa_Link>()
               .ForMember(financeiroCaixaLink => financeiroCaixaLink.Ide_Filho, mapper => mapper.MapFrom(financeiroCaixaLinkViewModel => financeiroCaixaLinkViewModel.IdeFilho))
               .ForMember(financeiroCaixaLink => financeiroCaixaLink.Ide_Pai, mapper => mapper.MapFrom(financeiroCaixaLinkViewModel => financeiroCaixaLinkViewModel.IdePai));
        }
    }
}
