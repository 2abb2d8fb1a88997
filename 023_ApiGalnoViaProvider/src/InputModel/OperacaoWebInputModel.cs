/*
 * Holds one Operacao record for transfer to and from the cloud service: mostly bool switches, some
 * codes and text, and Guid links to layout records. No member has logic, so any rule about which
 * switches go together lives in the code that fills or reads this object. The names mix styles
 * (Solicitar_Ticket, Layout_Ticket__Ide, infAdFisco), and because mapping is by name they must
 * stay spelled exactly as they are.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Operacao as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class OperacaoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string EntradaSaida { get; set; }
        public string Nome { get; set; }
        public bool Estoque { get; set; }
        public bool Financeiro { get; set; }
        public bool Comissao { get; set; }
        public bool TotalSomaComissao { get; set; }
        public bool Nota { get; set; }
        public bool CupomFiscal { get; set; }
        public string Tipo { get; set; }
        public bool PercAproveitamento { get; set; }
        public bool DetalheNFe { get; set; }
        public bool DetalheTicket { get; set; }
        public bool CalculaICMS { get; set; }
        public bool CalculaIPI { get; set; }
        public bool CalculaPIS { get; set; }
        public bool CalculaCOFINS { get; set; }
        public string ObsFiscais { get; set; }
        public string ObsNFCe { get; set; }
        public bool Ticket { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool Solicitar_Ticket { get; set; }
        public bool Solicitar_Impressora { get; set; }
        public bool ImprimeAgrupado { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Each layout link is a non-nullable Guid, so a missing link cannot be expressed as null
        /// and the member keeps its type's default.
        /// </summary>
        public Guid Layout_Ticket__Ide { get; set; }
        public bool Solicita_Liberar_Movimento { get; set; }
        public int TipoBaixaEstoque { get; set; }
        public bool PermiteBaixaParcialEstoque { get; set; }
        public bool EmitirNfSemReceb { get; set; }
        public Guid Layout_Ticket_OS__Ide { get; set; }
        public bool PermiteAberturaOs { get; set; }
        public bool PermiteEmitirCfe { get; set; }
        public bool CalculaISS { get; set; }
        public bool PermiteEmitirNFSe { get; set; }
        public Guid LayoutTicketCozinha__Ide { get; set; }
        public Guid LayoutTicketCozinhaCancelamento__Ide { get; set; }
        public bool Inativo { get; set; }
        public string Descricao { get; set; }
        public bool ImprimeAgrupadoCozinha { get; set; }
        public Guid LayoutNFe__Ide { get; set; }
        public Guid LayoutCarne__Ide { get; set; }
        public Guid LayoutNFeCancelamento__Ide { get; set; }
        public bool SaveWeb { get; set; }
        /// <summary>
        /// Cashback is a decimal and ValidadeMesesCashback is an int; nothing here ties them
        /// together or limits their ranges.
        /// </summary>
        public decimal Cashback { get; set; }
        public int ValidadeMesesCashback { get; set; }
        public Guid LayoutTicketPosDroid__Ide { get; set; }
        public Guid LayoutDav__Ide { get; set; }
        public bool NaoRecalcularPreco { get; set; }
        public bool CalculaIs { get; set; }
        public bool CalculaIbsCbs { get; set; }
        /// <summary>
        /// infAdFisco begins with a lower-case letter, unlike its neighbours, so a case-sensitive
        /// by-name mapping needs the other side spelled the same way.
        /// </summary>
        public string infAdFisco { get; set; }
        public Guid LayoutDavNfse__Ide { get; set; }
    }
}
