/*
 * Validation and send-failure messages for an SMTP server setup: a required name, server, e-mail,
 * reply address and port, a duplicate server, and an oversized attachment.
 */
namespace ConstantManager.Exceptions
{
    public class ServidorEmailExceptionConstant
    {
        public const string NOME_OBRIGATORIO = "Nome da configuração é obrigatório";
        public const string SERVIDOR_SMTP_OBRIGATORIO = "Servidor SMTP é obrigatório";
        public const string EMAIL_OBRIGATORIO = "Nome do e-mail é obrigatório";
        public const string EMAIL_RESPOSTA_OBRIGATORIO = "E-mail resposta é obrigatório";
        public const string PORTA_ENVIO_OBRIGATORIO = "A porta envio é obrigatória";
        public const string SERVIDOR_CADASTRADO = "Este servidor de e-mail já foi cadastrado";
        /// <summary>
        /// The embedded \n splits this text over two lines wherever it is rendered.
        /// </summary>
        public const string ANEXO_MAIOR_PERMITIDO = "Não foi possível enviar o email. \nO tamanho do aquivo em anexo é maior que o permitido.";
    }
}
