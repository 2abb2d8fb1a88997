/*
 * Wraps a Usuarios_Ativos_Log to expose its activation count and deactivation date in forms suited
 * to binding, with the date as text.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Usuarios_Ativos_LogWrapper
    {

        public Usuarios_Ativos_Log UALog { get; set; }

        /// <summary>
        /// Creates an empty log on first access, so reading or writing this never meets a null
        /// UALog.
        /// </summary>
        public int AtivacaoRestante {
            get {
                if (UALog == null) UALog = new Entity.Usuarios_Ativos_Log();
                return this.UALog.Ativacao;
            }

            set {
                if (UALog == null) UALog = new Entity.Usuarios_Ativos_Log();
                this.UALog.Ativacao = value;
            }
        }

        /// <summary>
        /// Unlike AtivacaoRestante it needs UALog already set; any date in year 1900 reads as
        /// empty, and setting empty or null stores 1 January 1900 so the value round-trips to
        /// empty, while other text goes through DateTime.Parse with the current culture.
        /// </summary>
        public string dataInativado {
            get {
                if (this.UALog.Inativado.Year == 1900) return string.Empty;
                else return this.UALog.Inativado.ToString();
            }
            set {
                if (!string.IsNullOrEmpty(value))
                    this.UALog.Inativado = DateTime.Parse(value);
                else
                    this.UALog.Inativado = new DateTime(1900, 1, 1);
            }
        }
    }
}
