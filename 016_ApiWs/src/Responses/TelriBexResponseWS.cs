/*
 * Response with NumeroMesa and two booleans about required table input; both constructors reset
 * them to 0 and false.
 */
using System;

namespace ApiWs.Responses
{
    public class TelriBexResponseWS : BaseResponseWS
    {
        public int NumeroMesa { get; set; }
        public bool IsObrigatorioInformarQtdePessoasNaMesa { get; set; }
        public bool ObrigaInformarLocalizacaoDaComanda { get; set; }

        public TelriBexResponseWS(Guid token)
        {
            NumeroMesa = 0;
            IsObrigatorioInformarQtdePessoasNaMesa = false;
            ObrigaInformarLocalizacaoDaComanda = false;
            Token = token;
        }

        /// <summary>
        /// Same defaults as the token constructor, set after the token and error; the order has no
        /// effect.
        /// </summary>
        public TelriBexResponseWS(Guid token, string error)
        {
            Token = token;
            Error = error;
            NumeroMesa = 0;
            IsObrigatorioInformarQtdePessoasNaMesa = false;
            ObrigaInformarLocalizacaoDaComanda = false;
        }
    }
}
