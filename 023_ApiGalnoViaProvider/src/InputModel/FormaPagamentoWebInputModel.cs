/*
 * A property-only record for one item, with no logic. When unassigned, flags default to false,
 * Guids to Guid.Empty and numbers to 0, and a receiver sees those as real values.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FormaPagamento as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FormaPagamentoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public string Descricao { get; set; }
        public string UtilizarEm { get; set; }
        /// <summary>
        /// Tipo and Comportamento are ints, while TipoParcelamento and TipoIntervalo are strings.
        /// Their allowed values are not constrained here, so any int or string passes through.
        /// </summary>
        public int Tipo { get; set; }
        public string TipoParcelamento { get; set; }
        public Guid AdministradoraCartao__Ide { get; set; }
        public int Banco__Codigo { get; set; }
        public int DividirEm { get; set; }
        public int Intervalo { get; set; }
        public string TipoIntervalo { get; set; }
        public int DiaBase { get; set; }
        public bool ComEntradaObrigatoria { get; set; }
        public bool SolicitarCliente { get; set; }
        public bool SelfSendNfce { get; set; }
        public bool Inativo { get; set; }
        public Guid ContaBancariaCarteira__Ide { get; set; }
        public bool UtilizarTef { get; set; }
        public Guid ContaBancaria__Ide { get; set; }
        public bool TicketAutomatico { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SelfSendCfe { get; set; }
        public Guid LayoutTicket__Ide { get; set; }
        public bool FinanciadoAdministradora { get; set; }
        public int Comportamento { get; set; }
        public bool SolicitarAutorizacao { get; set; }
        public int ParcelaQtdeMax { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public decimal ValorMinimoAceito { get; set; }
        public bool UsarComoEntrada { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public decimal EntradaPercMinimo { get; set; }
        public int ViasTef { get; set; }
        /// <summary>
        /// Codigo is a string here, unlike the int Codigo on FuncionarioWebInputModel. Values with
        /// leading zeros or letters therefore survive intact.
        /// </summary>
        public string Codigo { get; set; }
        public string FormaPagamentoFilialCodigo { get; set; }
        public bool SaveWeb { get; set; }
        public bool UtilizarAutoatendimento { get; set; }
        public bool PixTroco { get; set; }
    }
}
