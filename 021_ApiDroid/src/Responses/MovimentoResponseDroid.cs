/*
 * Serializable response with the Movimento record, a Movimento_Produto item, several flags and
 * decimal totals, ticket text, and a VendasViewModel list. Only Movimento is pre-created, so the
 * other reference fields stay null when the JSON omits them.
 */
using EntityDroid;
using EntityDroid.Models.ViewModels;
using System;
using System.Collections.Generic;

namespace ApiDroid.Responses {
    [Serializable]
    public class MovimentoResponseDroid : BaseResponseDroid {
        public int Sequencia { get; set; }
        public MovimentoDroid Movimento { get; set; }
        public MovimentoProdutoDroid Movimento_Produto { get; set; }
        public bool SelecionaItemAuto { get; set; }
        public bool MesaCancelada { get; set; }
        public bool IsConferencia { get; set; }
        public bool IsObrigatorioInformarQtdePessoasNaMesa { get; set; }
        /// <summary>
        /// Has no storage of its own and reads and writes Movimento.Movimento_Mesa.Qtde_Pessoas
        /// directly. It therefore needs Movimento and its Movimento_Mesa to be set whenever it is
        /// used, including during serialization, because Json.NET calls this getter.
        /// </summary>
        public int QtdePessoasNaMesa { get => Movimento.Movimento_Mesa.Qtde_Pessoas; set => Movimento.Movimento_Mesa.Qtde_Pessoas = value; }
        public bool ObrigaInformarLocalizacaoDaComanda { get; set; }
        public decimal RecebidoTotalWithoutTroco { get; set; }
        public decimal getValorRestanteVenda { get; set; }
        public decimal getTotalPago { get; set; }
        public string ConteudoTicketForImpressaoPos { get; set; }
        public List<MovimentoBuscaVendaDroidViewModel> VendasViewModel { get; set; }
        public MovimentoResponseDroid() {
            Movimento = new MovimentoDroid();
        }
    }
}
