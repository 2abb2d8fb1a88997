using Util;

namespace Entity.Configs
{
    public class EnviarEmailConfig : BaseConfig<EnviarEmailConfig>
    {
        public override string Tela => "ENVIAR_EMAIL_CONFIG";

        /// <summary>
        /// Conta de email padrão ao enviar email da nota fiscal
        /// </summary>
        public int ServidorEmailPadraoNf__Codigo { get; set; }

        /// <summary>
        /// Conta de email padrão ao enviar email com boleto do contas a receber
        /// </summary>
        public int ServidorEmailPadraoBoleto__Codigo { get; set; }

        public EnviarEmailConfig()
        {
            // Zero means no default email server has been chosen.
            ServidorEmailPadraoNf__Codigo = ServidorEmailPadraoBoleto__Codigo = 0;
        }
    }
}
