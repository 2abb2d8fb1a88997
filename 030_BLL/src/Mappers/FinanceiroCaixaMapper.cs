/*
 * Defines AutoMapper conversions for cash-register records (Financeiro_Caixa) in both directions:
 * the entity becomes a FinanceiroCaixaWebInputModel, and a FinanceiroCaixaWebViewModel becomes the
 * entity again. When this profile is added to an AutoMapper configuration, its constructor
 * registers both maps, so they exist before any Map call. Properties with identical names on both
 * sides are copied by AutoMapper's name convention. Each ForMember call pairs a property whose
 * name differs only by underscores.
 */
using ApiGalnoVia.InputModel;
using AutoMapper;

namespace BLL.Mappers
{
    /// <summary>
    /// Holds no state of its own; everything it contributes is the set of maps registered in the
    /// constructor.
    /// </summary>
    public class FinanceiroCaixaMapper : Profile
    {
        /// <summary>
        /// The two CreateMap calls name different source and destination types, so their order does
        /// not matter.
        /// </summary>
        public FinanceiroCaixaMapper()
        {
            // Entity to input model: single underscores inside entity names are dropped on the
            // input model, e.g. Usuario_Caixa__Codigo maps to UsuarioCaixa__Codigo and
            // Cartao_Credito to CartaoCredito. Caixa_MovIde maps to CaixaMov__Ide, which does not
            // follow that pattern, so it must stay paired explicitly. Because MapFrom takes
            // lambdas, renaming or removing a property on either type breaks the build here rather
            // than silently skipping the member.
            CreateMap<Entity.Financeiro_Caixa, FinanceiroCaixaWebInputModel>()
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.UsuarioCaixa__Codigo, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Usuario_Caixa__Codigo))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.UsuarioCaixa__Ide, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Usuario_Caixa__Ide))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.TipoMovimentacao, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Tipo_Movimentacao))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.CartaoCredito, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Cartao_Credito))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.CartaoDebito, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Cartao_Debito))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.ParcelamentoBoleto, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Parcelamento_Boleto))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.ParcelamentoCarne, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Parcelamento_Carne))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.ParcelamentoCarteira, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Parcelamento_Carteira))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.MachineName, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Machine_Name))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.MachineNameAlteracao, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Machine_Name_Alteracao))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.CaixaMov__Ide, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Caixa_MovIde))
                .ForMember(financeiroCaixaInputModel => financeiroCaixaInputModel.DataAlteracao, mapper => mapper.MapFrom(financeiroCaixa => financeiroCaixa.Data_Alteracao));

            // The reverse map reads from the view model, not the input model, even though its
            // lambda parameters are named financeiroCaixaInputModel. The view model therefore has
            // to expose the same twelve property names used on this map's source side.
            CreateMap<ApiGalnoVia.ViewModel.FinanceiroCaixaWebViewModel, Entity.Financeiro_Caixa>()
                .ForMember(financeiroCaixa => financeiroCaixa.Usuario_Caixa__Codigo, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.UsuarioCaixa__Codigo))
                .ForMember(financeiroCaixa => financeiroCaixa.Usuario_Caixa__Ide, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.UsuarioCaixa__Ide))
                .ForMember(financeiroCaixa => financeiroCaixa.Tipo_Movimentacao, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.TipoMovimentacao))
                .ForMember(financeiroCaixa => financeiroCaixa.Cartao_Credito, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.CartaoCredito))
                .ForMember(financeiroCaixa => financeiroCaixa.Cartao_Debito, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.CartaoDebito))
                .ForMember(financeiroCaixa => financeiroCaixa.Parcelamento_Boleto, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.ParcelamentoBoleto))
                .ForMember(financeiroCaixa => financeiroCaixa.Parcelamento_Carne, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.ParcelamentoCarne))
                .ForMember(financeiroCaixa => financeiroCaixa.Parcelamento_Carteira, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.ParcelamentoCarteira))
                .ForMember(financeiroCaixa => financeiroCaixa.Machine_Name, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.MachineName))
                .ForMember(financeiroCaixa => financeiroCaixa.Machine_Name_Alteracao, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.MachineNameAlteracao))
                .ForMember(financeiroCaixa => financeiroCaixa.Caixa_MovIde, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.CaixaMov__Ide))
                .ForMember(financeiroCaixa => financeiroCaixa.Data_Alteracao, mapper => mapper.MapFrom(financeiroCaixaInputModel => financeiroCaixaInputModel.DataAlteracao));
        }
    }
}
