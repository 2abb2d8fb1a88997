/*
 * Holds one payable or receivable entry as flat properties: the party, accounts and staff
 * involved, the due and settlement dates, the amounts, card, bill and cheque details, and a block
 * of members ending in Dfe. The class has no logic and no validation, so every rule tying these
 * values together lives outside it. Unset value-type members keep their defaults: 0, Guid.Empty or
 * DateTime.MinValue.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// FinanceiroConta as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FinanceiroContaWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public string PagarReceber { get; set; }
        public string Tipo { get; set; }
        public string TipoConta { get; set; }
        public string TipoRecebimento { get; set; }
        public string Situacao { get; set; }
        public int Caixa__Codigo { get; set; }
        /// <summary>
        /// Pessoa__Codigo is a long, unlike the other __Codigo members here, which are int, so
        /// codes above int.MaxValue (2,147,483,647) still fit.
        /// </summary>
        public long Pessoa__Codigo { get; set; }
        public Guid Pessoa__Ide { get; set; }
        public int PlanoConta1__Codigo { get; set; }
        public Guid PlanoConta1__Ide { get; set; }
        public Guid CentroCusto__Ide { get; set; }
        public int Vendedor__Codigo { get; set; }
        public Guid Vendedor__Ide { get; set; }
        public int Sequencia { get; set; }
        public int NFCe { get; set; }
        public int NFe { get; set; }
        public string Fatura { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// Emissao, Vencimento and Quitacao are non-nullable DateTime, so an entry with no
        /// settlement keeps DateTime.MinValue in Quitacao unless the source sets it.
        /// VencimentoOriginal and QuitacaoOriginal are separate members, so changing Vencimento
        /// leaves VencimentoOriginal untouched.
        /// </summary>
        public DateTime Emissao { get; set; }
        public DateTime Vencimento { get; set; }
        public DateTime VencimentoOriginal { get; set; }
        public DateTime Quitacao { get; set; }
        public DateTime QuitacaoOriginal { get; set; }
        /// <summary>
        /// Valor, Desconto, Juros, Multa, ValorFinal and ValorQuitado are stored independently; the
        /// class does not compute ValorFinal, so Valor 100, Desconto 10 and Juros 5 do not by
        /// themselves make ValorFinal 95.
        /// </summary>
        public decimal Valor { get; set; }
        public decimal Desconto { get; set; }
        public decimal Juros { get; set; }
        public decimal Multa { get; set; }
        public decimal ValorFinal { get; set; }
        public decimal ValorQuitado { get; set; }
        public Guid AdministradoraCartao__Ide { get; set; }
        public string CartaoNumero { get; set; }
        public string Boleto_Nosso_Numero { get; set; }
        public string Boleto_DV { get; set; }
        public int ChequeBanco__Codigo { get; set; }
        public string ChequeAgencia { get; set; }
        public string ChequeConta { get; set; }
        public string ChequeNumero { get; set; }
        public string ChequeTerceiro { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int ParcelaNumero { get; set; }
        public string ParcelaDescricao { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime DataCompetencia { get; set; }
        public string TelaOrigem { get; set; }
        public string TelaDestino { get; set; }
        /// <summary>
        /// TelaOrigem and TelaDestino are strings that sit beside the Guids IdeOrigem and
        /// IdeDestino; each pair is set separately by the mapping.
        /// </summary>
        public Guid IdeOrigem { get; set; }
        public Guid IdeDestino { get; set; }
        public string MachineName { get; set; }
        public string Versao { get; set; }
        public int Id { get; set; }
        public string NossoNumero { get; set; }
        public Guid ContaCorrenteCarteira__Ide { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public string MachineNameAlteracao { get; set; }
        public Guid FuncionarioAlteracao__Ide { get; set; }
        public int FuncionarioAlteracao__Codigo { get; set; }
        /// <summary>
        /// Status is a bare int with no enum, so the meaning of each value is not defined in this
        /// class.
        /// </summary>
        public int Status { get; set; }
        public int Quitacao_Filial__Codigo { get; set; }
        public int Controle { get; set; }
        public decimal ValorLiquido { get; set; }
        public int NotaEntrada { get; set; }
        public bool ConfirmacaoEntregue { get; set; }
        public Guid TokenBridge { get; set; }
        /// <summary>
        /// The members ending in Dfe carry no checks; ChaveDfe, SerieDfe and SubserieDfe are
        /// strings, so leading zeros survive where an int would drop them.
        /// </summary>
        public int ModeloDfe { get; set; }
        public string SerieDfe { get; set; }
        public string SubserieDfe { get; set; }
        public string ChaveDfe { get; set; }
        public DateTime EmissaoDfe { get; set; }
        public DateTime DataHoraEntradaDfe { get; set; }
        public int CfopDfe { get; set; }
        public decimal BcIcmsDfe { get; set; }
        public decimal ValorIcmsDfe { get; set; }
        public decimal IcmsPercDfe { get; set; }
        public decimal BcIcmsStDfe { get; set; }
        public decimal ValorIcmsStDfe { get; set; }
        public decimal ValorFreteDfe { get; set; }
        public decimal ValorSeguroDfe { get; set; }
        public decimal ValorOutrosDfe { get; set; }
        public decimal ValorDescontoDfe { get; set; }
        public decimal ValorTotalDfe { get; set; }
        public decimal ValorIsencaoDfe { get; set; }
        public int ModalidadeFreteDfe { get; set; }
        public int CstIcmsDfe { get; set; }
        public int IdMercos { get; set; }
        public Guid FuncionarioQuitacao__Ide { get; set; }
        public Guid FuncionarioEstorno__Ide { get; set; }
        public DateTime DataEstorno { get; set; }
        public Guid GeradoDoContrato__Ide { get; set; }
        public bool SaveWeb { get; set; }
        public Guid MovimentoGeradoPorRecebimento__Ide { get; set; }
        public Guid Vendedor2__Ide { get; set; }
        public Guid Caixa__Ide { get; set; }
        public string DadosGnre { get; set; }
        public bool BoletoExportado { get; set; }
    }
}
