/*
 * Holds one outgoing-mail server setup: host, port, SSL and authentication flags, sender and copy
 * addresses, and credentials. The constructor gives every field an empty or default value.
 * VR_System and getServidorPadrao build preset instances on each read, and CryptoSenha turns the
 * plain Senha into an encrypted form for storage and back.
 */
using System;
using Util.Extensions;
using Util;

namespace Entity
{
    [Serializable]
    public class Servidor_Email
    {
        
        #region Propriedades

        public int Codigo { get; set; }
        public string Configuracao { get; set; }
        public string Servidor { get; set; }
        public string Nome { get; set; }

        /// <summary>
        /// Conta de email
        /// </summary>
        public string Email { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public bool Autenticacao { get; set; }
        public string Usuario { get; set; }
        public string Senha { get; set; }
        public bool SSL { get; set; }
        public int Porta { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }

        #endregion

        #region Construtor
        public Servidor_Email()
        {
            this.Codigo = 0;
            this.Configuracao = string.Empty;
            this.Servidor = string.Empty;
            this.Nome = string.Empty;
            this.Email = string.Empty;
            this.Cc = string.Empty;
            this.Bcc = string.Empty;
            this.Autenticacao = false;
            this.Usuario = string.Empty;
            this.Senha = string.Empty;
            this.SSL = false;
            this.Porta = 0;
            // New records start active, matching the other entities.
            this.Status = (int)Util.Enumerators.Registro.Status.Ativo;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.SaveWeb = false;
        }

        #endregion
        /// <summary>
        /// Variável usada para enviar solicitações geradas pelo V_Remote
        /// </summary>
        public static Entity.Servidor_Email VR_System
        {
            get
            {
                // A new object is built on every access, so a caller can change it without
                // affecting other callers. Nome reads Login.get.Filial.Fantasia, so a logged-in
                // filial must exist before this is used.
                return new Entity.Servidor_Email
                {
                    Codigo = 0,
                    Configuracao = string.Empty,
                    Servidor = "smtp.mandrillapp.com",
                    Nome = Login.get.Filial.Fantasia,
                    Email = "noreply@mailer.example",
                    Cc = string.Empty,
                    Bcc = string.Empty,
                    Autenticacao = true,
                    Usuario = "<SMTP_USER>",
                    Senha = "<SMTP_PASSWORD>",
                    SSL = true,
                    Porta = 465,
                    Status = (int)Util.Enumerators.Registro.Status.Ativo,
                };
            }
        }



        #region utils

        /// <summary>
        /// Senha criptografada
        /// </summary>
        public string CryptoSenha
        {
            get
            {
                // Encrypts the current Senha on each read; the setter decrypts what it receives
                // into Senha, so the plain value is the only one stored.
                return Crypto.Criptografar(this.Senha);
            }
            set
            {
                this.Senha = Crypto.Descriptografar(value);
            }
        }
        #endregion

        public static Servidor_Email getServidorPadrao
        {
            get
            {
                // Only Codigo and Configuracao are set; every other field keeps its constructor
                // default. Codigo 0 is also what VR_System uses.
                return new Servidor_Email { Codigo = 0, Configuracao = "Padrão do MibeVio" };
            }
        }
    }
}
