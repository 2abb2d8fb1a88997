using Entity.Enumerators.TefEnumerators.SoftwareExpressEnumerators;
using Util.Extensions;

namespace Entity.Tef.SoftwareExpress
{
    /// <summary>
    /// A value typed on the pinpad (CPF, CNPJ, phone, password): the prompt, the accepted length
    /// and how long the pinpad waits for a key.
    /// </summary>
    public class CampoAberto
    {
        public SiTefTipoMensagemEnumerator MensagemExibidaPinPad { get; set; }
        public int TamanhoMinimo { get; set; }
        public int TamanhoMaximo { get; set; }
        /// <summary>Seconds without a key before the pinpad gives up.</summary>
        public int TempoEsperaInatividade { get; set; }

        /// <summary>
        /// With one length the value must have exactly that many characters.
        /// </summary>
        public CampoAberto(SiTefTipoMensagemEnumerator mensagem, int tamanhoMinimo, int tamanhoMaximo = 0)
        {
            MensagemExibidaPinPad = mensagem;
            TamanhoMinimo = tamanhoMinimo;
            TamanhoMaximo = tamanhoMaximo.isZero() ? tamanhoMinimo : tamanhoMaximo;
            TempoEsperaInatividade = 30;
        }
    }

    /// <summary>
    /// The prompt's code of an open-field read, in hexadecimal as the library asks it.
    /// </summary>
    public static class CampoAbertoMsg
    {
        public static string RetornarMensagemPinPad(SiTefTipoMensagemEnumerator mensagem) => ((int)mensagem).ToString("X");
    }
}
