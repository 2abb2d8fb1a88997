/*
 * DAV list entry with a caller-given type, the movement date and the movement sequence as text.
 */
using System;
using Util.Extensions;

namespace Entity.MenuFiscal
{
    public class RelacaoDav
    {
        public string Tipo { get; set; }
        public DateTime Data { get; set; }
        public string NumeroDav { get; set; }

        public RelacaoDav()
        {
            this.Tipo = this.NumeroDav = string.Empty;
            this.Data = Util.Tool.getDefaultDateTime();
        }

        /// <summary>
        /// Tipo is passed in unchanged, and NumeroDav is the movement's Sequencia turned into text.
        /// </summary>
        public static RelacaoDav toRelacaoDav(Movimento movimento, string tipo)
        {
            RelacaoDav relacao = new RelacaoDav();

            relacao.Tipo = tipo;
            relacao.Data = movimento.Data;
            relacao.NumeroDav = movimento.Sequencia.toString();

            return relacao;
        }
    }
}
