/*
 * Defines AutoMapper conversions for the financial account record, bridging the
 * underscore-separated member names of the Financeiro_Conta entity and the PascalCase names used
 * by the web models. The constructor registers two one-way maps: one from the entity to
 * FinanceiroContaWebInputModel, and one from FinanceiroContaWebViewModel back to the entity. Each
 * ForMember call pairs one destination member with one source member explicitly, and members left
 * out of the chains are filled by AutoMapper's usual name matching. Neither map calls ReverseMap,
 * so converting in the opposite direction of either type pair needs its own CreateMap call.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// Deriving from Profile lets AutoMapper collect these maps once the profile is added to its
    /// configuration. The class holds no fields, so all of its behaviour is the map setup done in
    /// the constructor.
    /// </summary>
    public class FinanceiroContaMapper : Profile
    {
        /// <summary>
        /// Both maps are registered here, and any change alters every mapping of these type pairs
        /// made through a configuration built from this profile. The lambda parameter names are
        /// misleading and stay the same in both chains. In each ForMember, the first lambda's
        /// parameter is always the destination object and the MapFrom lambda's parameter is always
        /// the source, whatever the names suggest.
        /// </summary>
        public FinanceiroContaMapper()
        {
            // Entity to input model, so the destinations here are the PascalCase members and the
            // sources are the underscore-named entity members. Most pairs only drop the
            // underscores, but four also change the name. Cliente__Codigo feeds Pessoa__Codigo,
            // Cli_For__Ide feeds Pessoa__Ide, Funcionario_Alteracao feeds
            // FuncionarioAlteracao__Codigo, and Plano_Conta__Codigo feeds PlanoConta1__Codigo. For
            // example, an entity whose Cliente__Codigo holds a code comes out with that same code
            // in the input model's Pessoa__Codigo. Renaming a listed property on either side makes
            // its lambda fail to compile. A newly added property whose names differ between the
            // types stays at its default value unless it matches by name or a pair is added here.
            CreateMap<Financeiro_Conta, FinanceiroContaWebInputModel>()
                .ForMember(financeiroConta => financeiroConta.PagarReceber, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Pagar_Receber))
                .ForMember(financeiroConta => financeiroConta.TipoConta, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Tipo_Conta))
                .ForMember(financeiroConta => financeiroConta.TipoRecebimento, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Tipo_Recebimento))
                .ForMember(financeiroConta => financeiroConta.Pessoa__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cliente__Codigo))
                .ForMember(financeiroConta => financeiroConta.Pessoa__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cli_For__Ide))
                .ForMember(financeiroConta => financeiroConta.VencimentoOriginal, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Vencimento_Original))
                .ForMember(financeiroConta => financeiroConta.QuitacaoOriginal, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Quitacao_Original))
                .ForMember(financeiroConta => financeiroConta.ValorFinal, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Valor_Final))
                .ForMember(financeiroConta => financeiroConta.ValorQuitado, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Valor_Quitado))
                .ForMember(financeiroConta => financeiroConta.CartaoNumero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cartao_Numero))
                .ForMember(financeiroConta => financeiroConta.ParcelaDescricao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Parcela_Descricao))
                .ForMember(financeiroConta => financeiroConta.TelaOrigem, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Tela_Origem))
                .ForMember(financeiroConta => financeiroConta.MachineName, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Machine_Name))
                .ForMember(financeiroConta => financeiroConta.ContaCorrenteCarteira__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Conta_Corrente_Carteira__Ide))
                .ForMember(financeiroConta => financeiroConta.FuncionarioAlteracao__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Funcionario_Alteracao__Ide))
                .ForMember(financeiroConta => financeiroConta.DataCriacao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Data_Criacao))
                .ForMember(financeiroConta => financeiroConta.MachineNameAlteracao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Machine_Name_Alteracao))
                .ForMember(financeiroConta => financeiroConta.ChequeBanco__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cheque_Banco__Codigo))
                .ForMember(financeiroConta => financeiroConta.ChequeAgencia, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cheque_Agencia))
                .ForMember(financeiroConta => financeiroConta.ChequeConta, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cheque_Conta))
                .ForMember(financeiroConta => financeiroConta.ChequeNumero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cheque_Numero))
                .ForMember(financeiroConta => financeiroConta.ChequeTerceiro, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Cheque_Terceiro))
                .ForMember(financeiroConta => financeiroConta.ParcelaNumero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Parcela_Numero))
                .ForMember(financeiroConta => financeiroConta.TelaDestino, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Tela_Destino))
                .ForMember(financeiroConta => financeiroConta.IdeOrigem, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Ide_Origem))
                .ForMember(financeiroConta => financeiroConta.IdeDestino, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Ide_Destino))
                .ForMember(financeiroConta => financeiroConta.DataAlteracao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Data_Alteracao))
                .ForMember(financeiroConta => financeiroConta.NossoNumero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Nosso_Numero))
                .ForMember(financeiroConta => financeiroConta.FuncionarioAlteracao__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Funcionario_Alteracao))
                .ForMember(financeiroConta => financeiroConta.PlanoConta1__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Plano_Conta__Codigo))
                .ForMember(financeiroConta => financeiroConta.CentroCusto__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Centro_Custo__Ide));

            // View model to entity, with the same 31 member pairs as the map above but with source
            // and destination swapped, so the entity's underscore names are now the destinations.
            // The same renames apply in reverse: Pessoa__Codigo feeds Cliente__Codigo, Pessoa__Ide
            // feeds Cli_For__Ide, FuncionarioAlteracao__Codigo feeds Funcionario_Alteracao, and
            // PlanoConta1__Codigo feeds Plano_Conta__Codigo. Here the source type is the view
            // model, not the input model produced above, even though the MapFrom parameter is
            // still named financeiroContaInputModel, and the parameter named financeiroConta is
            // the entity destination. When a field with differing names is added, it must be
            // paired in both chains to travel both ways. If it is paired in only one chain, the
            // value crosses in that direction only.
            CreateMap<FinanceiroContaWebViewModel, Financeiro_Conta>()
                .ForMember(financeiroConta => financeiroConta.Pagar_Receber, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.PagarReceber))
                .ForMember(financeiroConta => financeiroConta.Tipo_Conta, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.TipoConta))
                .ForMember(financeiroConta => financeiroConta.Tipo_Recebimento, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.TipoRecebimento))
                .ForMember(financeiroConta => financeiroConta.Cliente__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Pessoa__Codigo))
                .ForMember(financeiroConta => financeiroConta.Cli_For__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.Pessoa__Ide))
                .ForMember(financeiroConta => financeiroConta.Vencimento_Original, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.VencimentoOriginal))
                .ForMember(financeiroConta => financeiroConta.Quitacao_Original, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.QuitacaoOriginal))
                .ForMember(financeiroConta => financeiroConta.Valor_Final, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ValorFinal))
                .ForMember(financeiroConta => financeiroConta.Valor_Quitado, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ValorQuitado))
                .ForMember(financeiroConta => financeiroConta.Cartao_Numero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.CartaoNumero))
                .ForMember(financeiroConta => financeiroConta.Parcela_Descricao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ParcelaDescricao))
                .ForMember(financeiroConta => financeiroConta.Tela_Origem, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.TelaOrigem))
                .ForMember(financeiroConta => financeiroConta.Machine_Name, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.MachineName))
                .ForMember(financeiroConta => financeiroConta.Conta_Corrente_Carteira__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ContaCorrenteCarteira__Ide))
                .ForMember(financeiroConta => financeiroConta.Funcionario_Alteracao__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.FuncionarioAlteracao__Ide))
                .ForMember(financeiroConta => financeiroConta.Data_Criacao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.DataCriacao))
                .ForMember(financeiroConta => financeiroConta.Machine_Name_Alteracao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.MachineNameAlteracao))
                .ForMember(financeiroConta => financeiroConta.Cheque_Banco__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ChequeBanco__Codigo))
                .ForMember(financeiroConta => financeiroConta.Cheque_Agencia, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ChequeAgencia))
                .ForMember(financeiroConta => financeiroConta.Cheque_Conta, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ChequeConta))
                .ForMember(financeiroConta => financeiroConta.Cheque_Numero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ChequeNumero))
                .ForMember(financeiroConta => financeiroConta.Cheque_Terceiro, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ChequeTerceiro))
                .ForMember(financeiroConta => financeiroConta.Parcela_Numero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.ParcelaNumero))
                .ForMember(financeiroConta => financeiroConta.Tela_Destino, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.TelaDestino))
                .ForMember(financeiroConta => financeiroConta.Ide_Origem, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.IdeOrigem))
                .ForMember(financeiroConta => financeiroConta.Ide_Destino, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.IdeDestino))
                .ForMember(financeiroConta => financeiroConta.Data_Alteracao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.DataAlteracao))
                .ForMember(financeiroConta => financeiroConta.Nosso_Numero, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.NossoNumero))
                .ForMember(financeiroConta => financeiroConta.Funcionario_Alteracao, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.FuncionarioAlteracao__Codigo))
                .ForMember(financeiroConta => financeiroConta.Plano_Conta__Codigo, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.PlanoConta1__Codigo))
                .ForMember(financeiroConta => financeiroConta.Centro_Custo__Ide, mapper => mapper.MapFrom(financeiroContaInputModel => financeiroContaInputModel.CentroCusto__Ide));
        }
    }
}
