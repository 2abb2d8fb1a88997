/*
 * Holds the settings of a fiscal operation. The tax calculators read its switches to decide
 * whether to compute: CalculaICMS gates the ICMS credit and every FCP part, CalculaCOFINS gates
 * Cofins and CofinsSt, and CalculaIbsCbs gates the IBS/CBS steps. The constructor sets every
 * string to empty and sets the switch defaults a new instance starts with.
 */
using System;

namespace DFe.Entity
{
    public class OperacaoDFe
    {
        public int Codigo { get; set; }
        public string Entrada_Saida { get; set; }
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
        /// <summary>
        /// When false, CreditoIcms and all four FCP steps leave their values at zero. Both branches
        /// of the withheld FCP-ST step also require it.
        /// </summary>
        public bool CalculaICMS { get; set; }
        public bool CalculaIpi { get; set; }
        public bool CalculaPIS { get; set; }
        /// <summary>
        /// Read by both Cofins and CofinsSt. When false, each still fills CST and base but computes
        /// no value.
        /// </summary>
        public bool CalculaCOFINS { get; set; }
        public string ObsFiscais { get; set; }
        public string ObsNFCe { get; set; }
        public bool Ticket { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public bool Solicitar_Ticket { get; set; }
        public bool Solicitar_Impressora { get; set; }
        public bool Imprime_Agrupado { get; set; }
        public Guid Layout_Ticket__Ide { get; set; }
        public bool Solicita_Liberar_Movimento { get; set; }
        public int Tipo_Baixa_Estoque { get; set; }
        public bool Permite_Baixa_Parcial_Estoque { get; set; }
        public bool Emitir_NF_Sem_Receb { get; set; }
        public Guid Layout_Ticket_OS__Ide { get; set; }
        public bool Permite_Abertura_OS { get; set; }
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
        public bool CalculaIs { get; set; }
        /// <summary>
        /// Read by IbsCbs and by the diferido and credito presumido steps. When false, IbsCbs
        /// leaves CST and classification empty and the base at zero.
        /// </summary>
        public bool CalculaIbsCbs { get; set; }

        public OperacaoDFe()
        {
            Codigo = 0;
            Entrada_Saida = string.Empty;
            Tipo = string.Empty;
            Nome = string.Empty;
            Estoque = false;
            Financeiro = false;
            Comissao = true;
            TotalSomaComissao = false;
            Nota = false;
            CupomFiscal = false;
            PercAproveitamento = false;
            DetalheNFe = false;
            DetalheTicket = false;
            // ICMS, IPI, PIS and COFINS are on by default, so a new operation computes them until
            // they are switched off.
            CalculaICMS = true;
            CalculaIpi = true;
            CalculaPIS = true;
            CalculaCOFINS = true;
            ObsFiscais = string.Empty;
            ObsNFCe = string.Empty;
            Ticket = true;
            Data_Alteracao = new DateTime(1900, 1, 1);
            Solicitar_Ticket = false;
            Solicitar_Impressora = false;
            Imprime_Agrupado = false;
            Solicita_Liberar_Movimento = false;
            Tipo_Baixa_Estoque = 0;
            Permite_Baixa_Parcial_Estoque = false;
            Emitir_NF_Sem_Receb = false;
            PermiteEmitirCfe = false;
            CalculaISS = false;
            PermiteEmitirNFSe = false;
            Inativo = false;
            Descricao = string.Empty;
            ImprimeAgrupadoCozinha = false;
            SaveWeb = false;
            // IS and IBS/CBS start off, so a new operation computes no IBS/CBS until CalculaIbsCbs
            // is set. The layout Guid properties are not assigned here and stay Guid.Empty.
            CalculaIs = CalculaIbsCbs = false;
        }
    }
}
