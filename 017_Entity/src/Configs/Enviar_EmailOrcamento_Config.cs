/*
 * Holds a subject, a message text and the code of the default mail server, starting empty and 0,
 * with TELA fixed to ENVIAR_EMAILORCAMENTO_CONFIG.
 */
namespace Entity.Configs
{
    public class Enviar_EmailOrcamento_Config
    {
        public string Assunto { get; set; }
        public string Mensagem { get; set; }
        public int ServidorEmailPadraoOrcamento__Codigo { get; set; }
        public string TELA = "ENVIAR_EMAILORCAMENTO_CONFIG";

        public Enviar_EmailOrcamento_Config()
        {
            this.Assunto = string.Empty;
            this.Mensagem = string.Empty;
            this.ServidorEmailPadraoOrcamento__Codigo = 0;
        }
    }
}
