/*
 * Records one status change of a logged e-mail for a recipient, with its time and message; the
 * status is kept as an int.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Email_Log_Status
    {
        public Email_Log_Status()
        {
            this.Para = string.Empty;
            this.Status_Email = 0;
            this.Status_Alteracao = new DateTime(1900, 1, 1);
            this.Mensagem = string.Empty;
        }

        /// <summary>
        /// Para.
        /// </summary>
        public String Para { set; get; }

        /// <summary>
        /// Status.
        /// </summary>
        public Int32 Status_Email { set; get; }
        public String getStatus_Email_Name
        {
            get
            {
                // Casts the stored int to Email_Log.STATUS_EMAIL and returns its Description, so 5
                // reads "ENVIADO" and the default 0 reads "ALL".
                Email_Log.STATUS_EMAIL statusEmail = (Email_Log.STATUS_EMAIL)this.Status_Email;
                return statusEmail.toStringDescription();
            }
        }

        /// <summary>
        /// Data de alteração do status.
        /// </summary>
        public DateTime Status_Alteracao { set; get; }

        /// <summary>
        /// Mensagem da alteração.
        /// </summary>
        public String Mensagem { set; get; }
    }
}
