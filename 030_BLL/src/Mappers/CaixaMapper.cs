/*
 * Registers two AutoMapper conversions for the Caixa entity: one from the entity to
 * CaixaWebInputModel and one from CaixaWebViewModel back to the entity. The entity spells its
 * members with underscores, while both web models use the same words joined in PascalCase, so each
 * pair is bound explicitly with ForMember and MapFrom. The two maps are independent one-way rules
 * and neither is declared as the reverse of the other, so a change to one member list must be
 * repeated in the other.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// As an AutoMapper Profile, the class does all its work in its constructor and holds no state;
    /// the maps take effect once AutoMapper builds its configuration from this profile.
    /// </summary>
    public class CaixaMapper : Profile
    {
        /// <summary>
        /// Both CreateMap calls belong here because a Profile records its maps while it is being
        /// constructed, and the configuration reads them afterwards.
        /// </summary>
        public CaixaMapper()
        {
            // Entity to input model. In these lambdas the parameter named caixaInput is the Caixa
            // entity and caixaInputModel is the destination model. Each of the 16 ForMember
            // entries copies one underscore-named entity member into its PascalCase twin, so a
            // Fundo_Troco of 100 becomes a FundoTroco of 100. Members not listed are paired by
            // AutoMapper's default name matching, and a destination member with no match keeps its
            // default value.
            CreateMap<Caixa, CaixaWebInputModel>()
                .ForMember(caixaInputModel => caixaInputModel.CaixaDestino, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Caixa_Destino))
                .ForMember(caixaInputModel => caixaInputModel.DataAlteracao, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Data_Alteracao))
                .ForMember(caixaInputModel => caixaInputModel.ResumoVendedor, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Resumo_Vendedor))
                .ForMember(caixaInputModel => caixaInputModel.FundoTroco, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Fundo_Troco))
                .ForMember(caixaInputModel => caixaInputModel.ResumoVendas, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Resumo_Vendas))
                .ForMember(caixaInputModel => caixaInputModel.ResumoCaixa, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Resumo_Caixa))
                .ForMember(caixaInputModel => caixaInputModel.DetalhamentoCancelamentoMov, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Detalhamento_Cancelamento_Mov))
                .ForMember(caixaInputModel => caixaInputModel.DetalhamentoCancelamentoItem, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Detalhamento_Cancelamento_Item))
                .ForMember(caixaInputModel => caixaInputModel.ResumoProdutosVendidos, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Resumo_Produtos_Vendidos))
                .ForMember(caixaInputModel => caixaInputModel.ConfereDinheiro, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Dinheiro))
                .ForMember(caixaInputModel => caixaInputModel.ConfereCheque, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Cheque))
                .ForMember(caixaInputModel => caixaInputModel.ConfereCartao, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Cartao))
                .ForMember(caixaInputModel => caixaInputModel.ConfereParcelamentoBoleto, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Parcelamento_Boleto))
                .ForMember(caixaInputModel => caixaInputModel.ConfereParcelamentoCarne, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Parcelamento_Carne))
                .ForMember(caixaInputModel => caixaInputModel.ConfereParcelamentoCarteira, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Parcelamento_Carteira))
                .ForMember(caixaInputModel => caixaInputModel.ConfereOutros, mapper => mapper
                    .MapFrom(caixaInput => caixaInput.Confere_Outros));

            // View model back to entity, with the same 16 pairs in the opposite direction, so that
            // ConfereCartao, for instance, lands in Confere_Cartao. A new underscore-named entity
            // member needs an entry here and one in the map above, or it stays unmapped in that
            // direction.
            CreateMap<CaixaWebViewModel, Caixa>()
                .ForMember(caixa => caixa.Caixa_Destino, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.CaixaDestino))
                .ForMember(caixa => caixa.Data_Alteracao, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.DataAlteracao))
                .ForMember(caixa => caixa.Resumo_Vendedor, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ResumoVendedor))
                .ForMember(caixa => caixa.Fundo_Troco, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.FundoTroco))
                .ForMember(caixa => caixa.Resumo_Vendas, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ResumoVendas))
                .ForMember(caixa => caixa.Resumo_Caixa, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ResumoCaixa))
                .ForMember(caixa => caixa.Detalhamento_Cancelamento_Mov, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.DetalhamentoCancelamentoMov))
                .ForMember(caixa => caixa.Detalhamento_Cancelamento_Item, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.DetalhamentoCancelamentoItem))
                .ForMember(caixa => caixa.Resumo_Produtos_Vendidos, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ResumoProdutosVendidos))
                .ForMember(caixa => caixa.Confere_Dinheiro, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereDinheiro))
                .ForMember(caixa => caixa.Confere_Cheque, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereCheque))
                .ForMember(caixa => caixa.Confere_Cartao, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereCartao))
                .ForMember(caixa => caixa.Confere_Parcelamento_Boleto, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereParcelamentoBoleto))
                .ForMember(caixa => caixa.Confere_Parcelamento_Carne, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereParcelamentoCarne))
                .ForMember(caixa => caixa.Confere_Parcelamento_Carteira, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereParcelamentoCarteira))
                .ForMember(caixa => caixa.Confere_Outros, mapper => mapper
                    .MapFrom(caixaViewModel => caixaViewModel.ConfereOutros));
        }
    }
}
