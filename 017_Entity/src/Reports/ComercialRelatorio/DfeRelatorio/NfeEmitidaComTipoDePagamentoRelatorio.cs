/*
 * A report row that extends RelVendasPorRecebimentoDiario with note identifiers and status fields.
 * NfeSituacao derives the status text from those fields.
 */
using Entity.Reports.ComercialRelatorio;
using Util.Extensions;
using static Entity.Movimento_NFe;

namespace Entity.Reports.ComercialRelatorio.DfeRelatorio
{
    public class NfeEmitidaComTipoDePagamentoRelatorio : RelVendasPorRecebimentoDiario
    {
        public int Filial { get; set; }
        public int Vendedor { get; set; }
        public int Sequencia { get; set; }
        public int Serie { get; set; }
        public int NumeroNota { get; set; }
        public bool NfeCancelado { get; set; }
        public bool NfeInutilizada { get; set; }
        public int NfeCodigoStatus { get; set; }
        public int NfeTipoEmissao { get; set; }

        /// <summary>
        /// The checks run in a fixed priority: cancelled, inutilizada, status in
        /// listStatusAutorizada, offline-contingency emission, pending (status 0 with a note number
        /// above 0), then status in listStatusDenegada. A cancelled note whose status is also
        /// authorized still shows as cancelled. When nothing matches, the text is empty.
        /// </summary>
        public string NfeSituacao
        {
            get
            {
                if (NfeCancelado)
                    return SITUACAO.CANCELADA.toStringDescription();

                if (NfeInutilizada)
                    return SITUACAO.INUTILIZADA.toStringDescription();

                if (listStatusAutorizada.Contains(NfeCodigoStatus))
                    return SITUACAO.AUTORIZADA.toStringDescription();

                if (NfeTipoEmissao.Equals(TIPO_EMISSAO.ContingenciaOffLine.toInt()))
                    return SITUACAO.CONTINGENCIA.toStringDescription();

                if (NfeCodigoStatus.isZero() && NumeroNota.isGreaterThanZero())
                    return SITUACAO.PENDENTE.toStringDescription();

                if (listStatusDenegada.Contains(NfeCodigoStatus))
                    return SITUACAO.Denegada.toStringDescription();

                return string.Empty;
            }
            // The setter discards its value, so the text always comes from the getter.
            private set { }
        }

        public NfeEmitidaComTipoDePagamentoRelatorio()
        {
            Filial = Vendedor = Sequencia = Serie = NumeroNota = 0;
            NfeCancelado = NfeInutilizada = false;
            NfeTipoEmissao = NfeCodigoStatus = 0;
            NfeSituacao = "";
        }
    }
}
