/*
 * Serializable response that carries table, order and associated-table numbers plus two flags
 * about required table data.
 */
using System;

namespace ApiDroid.Responses
{
    [Serializable]
    public class TelriBexResponseDroid : BaseResponseDroid
    {
        public int numeroMesa { get; set; }
        public int numeroPedido { get; set; }
        public int numeroMesaAssociada { get; set; }
        public bool IsObrigatorioInformarQtdePessoasNaMesa { get; set; }
        public bool ObrigaInformarLocalizacaoDaComanda { get; set; }

        /// <summary>
        /// Runs BaseResponseDroid's constructor before the body sets numeroMesa to 0.
        /// </summary>
        public TelriBexResponseDroid() : base() => this.numeroMesa = 0;
    }
}
