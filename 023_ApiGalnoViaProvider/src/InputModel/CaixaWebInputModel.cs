/*
 * Carries one Caixa record as settable properties: mostly bool switches, plus codes, keys and a
 * change date. Nothing here reads or combines them, so each flag is independent. Because bool,
 * int, Guid and DateTime are value types, an instance whose members were never set holds false, 0,
 * Guid.Empty and DateTime.MinValue. These are real values and cannot be told apart from values set
 * on purpose.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Caixa as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class CaixaWebInputModel : BaseWebInputModel
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// CaixaDestino (an int) and CaixaDestino__Ide (a Guid) are two separate properties, and
        /// the class keeps no link between them, so changing one leaves the other unchanged.
        /// </summary>
        public int CaixaDestino { get; set; }
        public bool ConfereDinheiro { get; set; }
        public bool ConfereCheque { get; set; }
        public bool ConfereParcelamentoBoleto { get; set; }
        public bool ConfereParcelamentoCarne { get; set; }
        public bool ConfereParcelamentoCarteira { get; set; }
        public bool ConfereCartao { get; set; }
        public bool ConfereOutros { get; set; }
        public bool ResumoVendedor { get; set; }
        /// <summary>
        /// Some names put underscores between words, such as Resumo_Modo_Consumo. Since members map
        /// by name, renaming any of them changes the name that must match on the other side.
        /// </summary>
        public bool Resumo_Modo_Consumo { get; set; }
        public bool Resumo_Movimento_Aberto { get; set; }
        public bool DetalhamentoCancelamentoMov { get; set; }
        public bool DetalhamentoCancelamentoItem { get; set; }
        public bool Isencao_Taxa_Servico { get; set; }
        public bool ResumoProdutosVendidos { get; set; }
        public bool Informacao_Sobre_Pessoas { get; set; }
        public bool Computado { get; set; }
        public bool FundoTroco { get; set; }
        public bool ResumoVendas { get; set; }
        public bool ConferePix { get; set; }
        public bool ResumoCaixa { get; set; }
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public bool SaveWeb { get; set; }
        public bool BaixaAutomaticaCartaoPixOnFechamento { get; set; }
        public bool Inativo { get; set; }
        public int Status { get; set; }
        public Guid CaixaDestino__Ide { get; set; }
        public bool ResumoFormaPagamento { get; set; }
        public bool ResumoDelivery { get; set; }
        public bool ConfereContaBancaria { get; set; }
        public bool VisualizaObservacao { get; set; }
        public bool DetalhamentoRetiradas { get; set; }
        public bool ResumoFormaPagamentoTrocoAbateDinheiro { get; set; }
        public bool CaixaPadraoBridge { get; set; }
        public bool BloquearFechamentoMesaAberto { get; set; }
        public bool BloquearFechamentoPedidoAberto { get; set; }
        public bool BloquearFechamentoDeliveryAberto { get; set; }
        public bool ResumoTotalTaxaEntrega { get; set; }
        public bool EnviarEmailFechamento { get; set; }
        public bool VendasIfood { get; set; }
        public bool FundoTrocoNaoAbateCaixaDestino { get; set; }
        public bool InformarSaldoParaProximaAbertura { get; set; }
        public bool DiferencaUltimoFechamento { get; set; }
        public bool ResumoSaldoProximaAbertura { get; set; }
        public bool ConferenciaDinheiroIgualSaldoProximaAbertura { get; set; }
        /// <summary>
        /// ShipayClientId and Nome are the only string members, so they alone default to null when
        /// left unset.
        /// </summary>
        public string ShipayClientId { get; set; }
        public bool DetalhamentoRecebimento { get; set; }
    }
}
