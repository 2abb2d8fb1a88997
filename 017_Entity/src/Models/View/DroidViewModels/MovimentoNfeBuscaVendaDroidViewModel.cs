/*
 * Holds a fiscal document's number, series, model and status fields, and derives CorSituacao, the
 * description of a CorSituacaoDfeEnumerator value for the document's state. The Movimento_NFe
 * constructor copies those fields and takes Autorizada from isAutorizada. CorSituacao reads only
 * the raw fields and does not consult Autorizada. The state rules depend on the model: NFC-e
 * documents go through a longer chain than any other model.
 */
using static Entity.Enumerators.DfeEnumerators;
using System;
using Util.Extensions;

namespace Entity.Models.View.DroidViewModels
{
    public class MovimentoNfeBuscaVendaDroidViewModel
    {
        public int Serie { get; set; }
        public int NumeroNota { get; set; }
        public int Modelo { get; set; }
        public bool Cancelado { get; set; }
        public bool Inutilizada { get; set; }
        public int Tipo_Emissao { get; set; }
        public int Codigo_Status { get; set; }

        public bool Autorizada { get; set; }

        public string CorSituacao
        {
            get
            {
                // The NFC-e branch checks in priority order: cancelled, inutilizada, status 100 or
                // 150 as authorized, offline contingency, then pending when a note number exists.
                // For example, Cancelado true with Codigo_Status 100 still yields Cancelada,
                // because cancellation is tested first.
                if (Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()))
                {
                    if (Cancelado) return CorSituacaoDfeEnumerator.Cancelada.toStringDescription();
                    else if (Inutilizada) return CorSituacaoDfeEnumerator.Inutilizada.toStringDescription();
                    else if (Codigo_Status.Equals(100) || Codigo_Status.Equals(150)) return CorSituacaoDfeEnumerator.Autorizada.toStringDescription();
                    else if (Tipo_Emissao.Equals(Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt())) return CorSituacaoDfeEnumerator.Contigencia.toStringDescription();
                    else if (Codigo_Status != 100 && Codigo_Status != 150 && NumeroNota.isGreaterThanZero()) return CorSituacaoDfeEnumerator.Pendente.toStringDescription();
                    else return CorSituacaoDfeEnumerator.None.toStringDescription();
                }

                else
                {
                    // Every other model has only three outcomes: cancelled, authorized when
                    // Codigo_Status is 6000, or None. Inutilizada and Tipo_Emissao play no part
                    // here.
                    if (Cancelado) return CorSituacaoDfeEnumerator.Cancelada.toStringDescription();
                    else if (Codigo_Status.Equals(6000)) return CorSituacaoDfeEnumerator.Autorizada.toStringDescription();
                    else return CorSituacaoDfeEnumerator.None.toStringDescription();
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default, zero for numbers and false for flags.
        /// </summary>
        public MovimentoNfeBuscaVendaDroidViewModel()
        {
        }

        public MovimentoNfeBuscaVendaDroidViewModel(Movimento_NFe dados_NFe)
        {
            Serie = dados_NFe.Serie;
            NumeroNota = dados_NFe.Numero_Nota;
            Modelo = dados_NFe.Modelo;
            Cancelado = dados_NFe.Cancelado;
            Inutilizada = dados_NFe.Inutilizada;
            Tipo_Emissao = dados_NFe.Tipo_Emissao;
            Codigo_Status = dados_NFe.Codigo_Status;
            // Autorizada comes from the source's isAutorizada and is not worked out from
            // Codigo_Status here.
            Autorizada = dados_NFe.isAutorizada();
        }
    }
}
