/*
 * Registers AutoMapper maps for a cash movement record in two separate directions: from the
 * Financeiro_Caixa_Mov entity to FinanceiroCaixaMovWebInputModel, and from
 * FinanceiroCaixaMovWebViewModel back to the entity. Both maps mostly bridge naming styles, since
 * the entity uses underscore-separated names and the web models use PascalCase with a double
 * underscore before Codigo or Ide. Each ForMember pairs one differently named member. Members
 * whose names already match are left to AutoMapper's by-name matching. Neither map gets a reverse
 * here, since no ReverseMap call is made.
 */
using AutoMapper;
using ApiGalnoVia.InputModel;
using Entity;
using ApiGalnoVia.ViewModel;

namespace BLL.Mappers
{
    /// <summary>
    /// As an AutoMapper Profile, its maps take effect only once the profile is added to a mapper
    /// configuration; the constructor is where they are declared.
    /// </summary>
    public class FinanceiroCaixaMovMapper : Profile
    {
        /// <summary>
        /// Runs when the mapper configuration is built, not on each Map call, so any change here
        /// affects every mapping between these type pairs.
        /// </summary>
        public FinanceiroCaixaMovMapper()
        {

            #region Entity -> InputModel

            // Renames fifteen members, for example Filial to Filial__Codigo, Caixa to
            // Caixa__Codigo and Data_Alteracao to DataAlteracao, plus the Confere_ members. A new
            // member whose name differs between the two types needs its own ForMember line here,
            // because matching is otherwise by name.
            CreateMap<Financeiro_Caixa_Mov, FinanceiroCaixaMovWebInputModel>()
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.DataAlteracao, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Data_Alteracao))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Filial__Codigo, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Filial))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.MovCaixa, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Mov_Caixa))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Caixa__Codigo, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Caixa))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.AberturaUsuario__Ide, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Abertura_Usuario__Ide))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.FechamentoUsuario__Ide, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Fechamento_Usuario__Ide))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereDinheiro, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Dinheiro))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereCheque, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Cheque))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereCartao, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Cartao))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereCartaoCredito, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Cartao_Credito))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereCartaoDebito, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Cartao_Debito))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereParcelamentoBoleto, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Parcelamento_Boleto))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereParcelamentoCarne, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Parcelamento_Carne))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereParcelamentoCarteira, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Parcelamento_Carteira))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.ConfereOutros, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Confere_Outros));
            #endregion



            #region ViewModel -> Entity

            // The source here is the view model, not the input model, so mapping an input model
            // into the entity needs a separate map. In these lambdas, the parameter named
            // financeiroCaixaMovInputModel selects members of the destination entity, and
            // financeiroCaixaMov reads from the view model.
            CreateMap<FinanceiroCaixaMovWebViewModel, Financeiro_Caixa_Mov>()
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Filial, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Filial__Codigo))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Mov_Caixa, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.MovCaixa))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Caixa, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.Caixa__Codigo))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Abertura_Usuario__Ide, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.AberturaUsuario__Ide))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Fechamento_Usuario__Ide, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.FechamentoUsuario__Ide))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Data_Alteracao, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.DataAlteracao))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Dinheiro, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereDinheiro))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Cheque, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereCheque))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Cartao, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereCartao))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Cartao_Credito, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereCartaoCredito))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Cartao_Debito, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereCartaoDebito))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Parcelamento_Boleto, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereParcelamentoBoleto))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Parcelamento_Carne, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereParcelamentoCarne))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Parcelamento_Carteira, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereParcelamentoCarteira))
                .ForMember(financeiroCaixaMovInputModel => financeiroCaixaMovInputModel.Confere_Outros, mapper => mapper.MapFrom(financeiroCaixaMov => financeiroCaixaMov.ConfereOutros));
            #endregion
        }
    }
}
