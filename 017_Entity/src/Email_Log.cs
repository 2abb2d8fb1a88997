using System;
using System.Collections.Generic;
using System.ComponentModel;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Email_Log
    {
        /// <summary>
        /// Dates start at 1900-01-01, which here marks a date that has not been set.
        /// </summary>
        public Email_Log()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            // Defaults to MOVIMENTO; stored as the int value of RELACIONADO_TIPO, where MOVIMENTO
            // is 2.
            this.Relacionado_Tipo = (Int32)Email_Log.RELACIONADO_TIPO.MOVIMENTO;
            this.Relacionado_Ide = Guid.Empty;
            // 0 is ELASTIC in the SERVICO enum.
            this.Servico = 0;
            this.Transaction_ID = Guid.Empty;
            this.Email_Data = new DateTime(1900, 1, 1);
            this.Email_De = string.Empty;
            this.Email_Para = string.Empty;
            this.Assunto = string.Empty;
            this.Mensagem = string.Empty;
            this.Mensagem_TXT = string.Empty;
            this.Data_Envio = new DateTime(1900, 1, 1);
            this.Usuario_Envio = 0;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Status = 0;
            this.Funcionario = new Funcionario();
            this.Status_Email = new List<Email_Log_Status>();
            this.Usuario_Envio__Ide = Guid.Empty;
        }

        /// <summary>
        /// The braced tokens are placeholders; the footer keeps them as literal text for whatever
        /// fills them in.
        /// </summary>
        public const string DEFAULT_RODAPE = "<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" align=\"center\" width=\"100%\" style=\"display: none; font-size: 15px; font-family: 'Helvetica Neue', Arial, Helvetica, Geneva, sans-serif; line-height: 1.4em;\"><tr><td style=\"color: #777; background: #ddd; font-size: 11px; padding: 0 10px; line-height: 1.3em;\"><p style=\"margin: 10px 0\">E-mail enviado por: <a style=\"color: #555;\" href=\"http://mailer.example\">{accountcompany}</a></p><p style=\"margin: 10px 0\">{accountaddress1} - {accountcity} - {accountstate} - {accountzip} - {accountcountry} {accountphone}</p><p style=\"margin: 10px 0; \"><center><img src=\"http://mailer.example/assets/images/logo_tiny.png\" /></center></p></td></tr></table><p hidden><a href=\"{unsubscribe:http://redirect-to-your-own-unsubscribe}\">Unsubscribe</a></p>";

        /// <summary>
        /// Ide.
        /// </summary>
        public Guid Ide { set; get; }

        /// <summary>
        /// Id.
        /// </summary>
        public Int32 Id { set; get; }

        /// <summary>
        ///  Filial.
        /// </summary>
        public Int32 Filial { set; get; }
        /// <summary>
        /// 1 - XML / 2 - MOVIMENTO / 3 - CLIENTE
        /// </summary>
        public Int32 Relacionado_Tipo { set; get; }

        /// <summary>
        /// Id do relacionado
        /// </summary>
        public Guid Relacionado_Ide { set; get; }

        /// <summary>
        /// 0 - ELASTIC / 1 - MANDRIL
        /// </summary>
        public Int32 Servico { set; get; }

        /// <summary>
        /// Se o serviço trabalhar com ID, vai na transsaction_id.
        /// </summary>
        public Guid Transaction_ID { set; get; }

        /// <summary>
        /// Data que o email foi disparado. Próximo porém não idêntico ao dt mailop até milissegundos.
        /// </summary>
        public DateTime Email_Data { set; get; }

        /// <summary>
        /// De.
        /// </summary>
        public String Email_De { set; get; }

        /// <summary>
        /// Para.
        /// </summary>
        public String Email_Para { set; get; }

        /// <summary>
        /// Assunto do e-mail.
        /// </summary>
        public String Assunto { set; get; }

        /// <summary>
        /// Mensagem do e-mail em HTML.
        /// </summary>
        public String Mensagem { set; get; }

        /// <summary>
        /// Mensagem do e-mail em TEXTO.
        /// </summary>
        public String Mensagem_TXT { set; get; }

        /// <summary>
        /// Data que foi enviado o e-mail pelo funcionarioobj.
        /// </summary>
        public DateTime Data_Envio { set; get; }

        /// <summary>
        /// Código do funcionario que enviou o e-mail.
        /// </summary>
        public Int32 Usuario_Envio { set; get; }


        public Guid Usuario_Envio__Ide { get; set; }


        /// <summary>
        /// Data que foi alterado o registro pelo funcionarioobj.
        /// </summary>
        public DateTime Data_Alteracao { set; get; }

        /// <summary>
        /// Status do e-mail.
        /// </summary>
        public Int32 Status { set; get; }

        /// <summary>
        /// List of status.
        /// </summary>

        public List<Email_Log_Status> Status_Email { set; get; }

        /// <summary>
        /// Movimento relacionado.
        /// </summary>
        public Movimento Movimento { set; get; }

        /// <summary>
        /// Cliente relacionado.
        /// </summary>
        public Cli_For Cliente { set; get; }

        /// <summary>
        /// Funcionario que enviou o e-mail.
        /// </summary>
        public Funcionario Funcionario { set; get; }

        #region ENUM

        /// <summary>
        /// Enum relacionado tipo.
        /// </summary>
        public enum RELACIONADO_TIPO
        {
            // The names callers also use for these values.
            CONTA_BANCARIA_CONTRATO = Contrato,
            Movimento_Ficha_de_Vendas = MOVIMENTO,
            COBRANCA = 1000,
            /// <summary>
            /// NONE takes 0, so XML=1, MOVIMENTO=2 and CLIENTE=3, matching the Relacionado_Tipo
            /// comment; keep this order, since stored values depend on it.
            /// </summary>
            NONE = 0,
            XML,
            MOVIMENTO,
            CLIENTE,
            NF,
            Contrato,
            VENDA = MOVIMENTO
        }

        /// <summary>
        /// Enum serviço.
        /// </summary>
        public enum SERVICO
        {
            ELASTIC,
            MANDRIL
        }

        /// <summary>
        /// Enum status e-mail.
        /// </summary>
        public enum STATUS_EMAIL
        {
            /// <summary>
            /// Values are explicit and out of order on purpose; the stored Int32 matches these
            /// numbers, not the declaration position. ALL is 0.
            /// </summary>
            [Description("ALL")]
            ALL,
            [Description("CLICOU")]
            CLICKED = 7,
            [Description("ABUSO")]
            ABUSE_REPORT = 9,
            [Description("ERROR")]
            ERROR = 4,
            [Description("ABERTO")]
            OPENED = 6,
            [Description("PRONTO")]
            READY_TO_SEND = 1,
            [Description("ENVIANDO")]
            SENDING = 3,
            [Description("ENVIADO")]
            SENT = 5,
            [Description("SAIU")]
            UNSUBSCRIBED = 8,
            [Description("AGUARDANDO")]
            WAITING_TO_RETRY = 2,
            [Description("ENTREGUE")]
            DELIVERED = 10
        }

        #endregion ENUM
    }
}
