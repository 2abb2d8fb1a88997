/*
 * Holds one table's service session: the table, its opening and closing times, an int status code,
 * the waiter, a linked session and linked orders, plus who saved and last changed the record. The
 * status is read through STATUS_MESA, where several aliases share each code. Dates of 1900-01-01
 * and empty Guids set by the constructor mean "not set", and the display properties test against
 * them. Table and waiter identifiers live inside the Mesa and Funcionario objects, which are
 * created on demand. setSaveProperties stamps the audit fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    [DataContract]
    public class Movimento_Mesa
    {
        /// <summary>
        /// Each alias has the same description as the base code it equals, so a description lookup
        /// gives the same text whichever name a value resolves to. A stored int does not record
        /// which alias was used.
        /// </summary>
        public enum STATUS_MESA
        {
            // The names callers also use for these values.
            [Description("Aberta")]
            Aberto = ABERTA,
            [Description("Cancelada")]
            CANCELADO = CANCELADA,
            [Description("Cancelada")]
            Cancelado = CANCELADA,
            [Description("Conferência")]
            Conferencia = CONFERENCIA,
            [Description("Disponível")]
            Fechado = FECHADA,
            [Description("Mesclada")]
            Juntado = MESCLADA,
            [Description("Mesclada")]
            MESCLADO = MESCLADA,
            [Description("")]
            NENHUM = 0,

            [Description("Aberta")]
            ABERTA = 1,

            [Description("Conferência")]
            CONFERENCIA = 2,

            [Description("Disponível")]
            FECHADA = 3,

            [Description("Mesclada")]
            MESCLADA = 4,

            [Description("Cancelada")]
            CANCELADA = 5,
            [Description("Reservada")]
            RESERVADA = 6,
            [System.ComponentModel.Description("Aberta")] Aberta = ABERTA,
            [System.ComponentModel.Description("Conferência")] EmEndereco = CONFERENCIA,
            [System.ComponentModel.Description("Cancelada")] FechadaSemPagar = CANCELADA,
            [System.ComponentModel.Description("Mesclada")] AssociadaSemPagar = MESCLADA,
            // The names the Gourmet's callers use
            [System.ComponentModel.Description("Conferência")] EM_CONFERENCIA = CONFERENCIA,
            [System.ComponentModel.Description("Disponível")] FECHADO = Fechado,
            // The names the PDV's callers use
            [System.ComponentModel.Description("Conferência")] RECEBIMENTO = CONFERENCIA,
            [System.ComponentModel.Description("Conferência")] STATUS_CONFERENCIA = CONFERENCIA
        }
        /// <summary>
        /// A new session starts as FECHADA (3, "Disponível"), with zero people, every date at the
        /// 1900-01-01 marker and every Guid empty. The table, waiter and order list are created
        /// here so the proxy properties and HasComandasAssociadas can be read at once.
        /// </summary>
        public Movimento_Mesa()
        {
            this.Ide = Guid.Empty;
            this.Mesa = new Mesa();
            // This writes into the Mesa created just above, so Mesa must be assigned before this
            // line.
            this.Mesa__Ide = Guid.Empty;
            this.Data_Abertura = new DateTime(1900, 1, 1);
            this.Data_Fechamento = new DateTime(1900, 1, 1);
            this.Movimento_Pai__Ide = Guid.Empty;
            this.StatusMesa = (int)STATUS_MESA.FECHADA;
            this.Qtde_Pessoas = 0;
            this.Save_Machine_Name = string.Empty;
            this.Save_Versao = string.Empty;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Movimento_Destino__Ide = Guid.Empty;
            this.Data_Abertura_Original = new DateTime(1900, 1, 1);
            this.Save_Machine_Mac = string.Empty;
            this.Machine_Mac_Alteracao = string.Empty;
            this.Machine_Name_Alteracao = string.Empty;
            this.Liberar_Movimento = 0;
            this.Garcom = new Funcionario();
            this.Mesa_Associada__Ide = Guid.Empty;
            this.ListaComandasAssocidas = new List<Movimento>();
            this.TokenBridge = Guid.Empty;
            this.Status = Util.Enumerators.Registro.Status.Ativo.toInt();
            this.SaveWeb = false;
        }

        [DataMember] public Guid Ide { get; set; }
        [DataMember] public Mesa Mesa { get; set; }

        /// <summary>
        /// Acts as a proxy for Mesa.Ide: setting it changes the Mesa object itself, so any other
        /// holder of that instance sees the new Ide.
        /// </summary>
        public Guid Mesa__Ide {
            get {
                if (this.Mesa == null) this.Mesa = new Mesa();
                return this.Mesa.Ide;
            }
            set {
                if (this.Mesa == null) this.Mesa = new Mesa();
                this.Mesa.Ide = value;
            }
        }

        public DateTime Data_Abertura { get; set; }
        public DateTime Data_Fechamento { get; set; }
        public Guid Movimento_Pai__Ide { get; set; }
        public int StatusMesa { get; set; }
        [DataMember] public int Qtde_Pessoas { get; set; }
        public string Save_Machine_Name { get; set; }
        public string Save_Versao { get; set; }
        public int Id { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public Guid Movimento_Destino__Ide { get; set; }
        public DateTime Data_Abertura_Original { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Machine_Name_Alteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public int Liberar_Movimento { get; set; }
        public Funcionario Garcom { get; set; }

        /// <summary>
        /// This property and Garcom_Abertura__Ide read and write Codigo and Ide on the same Garcom
        /// object. Replacing Garcom therefore changes both values at once.
        /// </summary>
        public int Garcom_Abertura {
            get {
                if (Garcom == null)
                    Garcom = new Funcionario();

                return this.Garcom.Codigo;
            }
            set {
                if (Garcom == null)
                    Garcom = new Funcionario();

                this.Garcom.Codigo = value;
            }
        }

        public Guid Garcom_Abertura__Ide {
            get {
                if (Garcom == null)
                    Garcom = new Funcionario();

                return this.Garcom.Ide;
            }
            set {
                if (Garcom == null)
                    Garcom = new Funcionario();

                this.Garcom.Ide = value;
            }
        }

        public Movimento_Mesa Mesa_Associada { get; set; }
        [DataMember] public Guid Mesa_Associada__Ide { get; set; }
        [DataMember] public List<Movimento> ListaComandasAssocidas { get; set; }

        public bool HasComandasAssociadas {
            get => this.ListaComandasAssocidas.Any();
        }

        public Guid TokenBridge { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        /// <summary>
        /// Does nothing during a bridge sync. Otherwise the creator's machine name, MAC and
        /// TokenBridge are filled only while empty, so the first save keeps them. The change date,
        /// changing machine, app version and SaveWeb = false are overwritten on every call.
        /// </summary>
        public void setSaveProperties()
        {
            if (!Login.get.IsSyncBridge) {
                this.Data_Alteracao = DateTime.Now;
                if (this.Save_Machine_Name.isEmpty()) this.Save_Machine_Name = Login.get.Machine_Name;

                if (this.Save_Machine_Mac.isEmpty()) this.Save_Machine_Mac = Login.get.Machine_Mac;

                if (this.TokenBridge.isEmpty()) this.TokenBridge = Login.get.TokenBridge;

                this.Machine_Mac_Alteracao = Login.get.Machine_Mac;
                this.Machine_Name_Alteracao = Login.get.Machine_Name;
                this.Save_Versao = Login.get.AppVersion;
                this.SaveWeb = false;
            }
        }

        public bool getMov_Mesa_Nao_Fechada {
            get {
                // Returns true only when the session has been opened and not yet closed. A fresh
                // instance has both dates at the marker, so it returns false.
                if (this.Data_Abertura != new DateTime(1900, 1, 1) && this.Data_Fechamento == new DateTime(1900, 1, 1))
                    return true;
                else
                    return false;
            }
        }

        public string getMesaAssociada {
            get {
                // Returns "0", not an empty string, when no session is linked or the linked
                // session's Ide is empty.
                if (this.Mesa_Associada == null || this.Mesa_Associada.Ide.Equals(Guid.Empty))
                    return "0";
                else
                    return this.Mesa_Associada.Mesa.Numero.ToString();
            }
        }

        public object Clone()
        {
            // Copies through Converter.Clone, but returns object, so callers must cast the result.
            Movimento_Mesa c = (Movimento_Mesa)Converter.Clone(this);

            return c;
        }

        public string getTempoPermanencia {
            get {
                TimeSpan ret = DateTime.Now.Subtract(this.Data_Abertura);

                // The day count appears only from one whole day up. For example, 1 day 2 h 5 min 9
                // s gives "1 dia(s) 02:05:09", and 3 h 4 min 5 s gives "03:04:05".
                string result = Math.Truncate(ret.TotalDays) > 0
                    ? $"{ret:%d} dia(s) {ret:hh}:{ret:mm}:{ret:ss}"
                    : $"{ret:hh}:{ret:mm}:{ret:ss}";

                return result;
            }
        }

        public string getSiglaSituacao {
            get {
                // The order of the checks matters. FECHADA on a numbered table gives "F". NENHUM
                // or table number 0 gives empty, which also keeps Substring away from NENHUM's
                // empty description. CONFERENCIA gives "E" rather than "C". Every other code takes
                // its description's first letter: ABERTA "A", MESCLADA "M", CANCELADA "C",
                // RESERVADA "R".
                if (this.StatusMesa.Equals((int)STATUS_MESA.FECHADA) && !this.Mesa.Numero.Equals(0))
                    return "F";
                else if (this.StatusMesa.Equals((int)STATUS_MESA.NENHUM) || this.Mesa.Numero.Equals(0))
                    return string.Empty;
                else if (this.StatusMesa.Equals((int)STATUS_MESA.CONFERENCIA))
                    return "E";
                else
                    return ((STATUS_MESA)this.StatusMesa).toStringDescription().Substring(0, 1).ToUpper();
            }
        }

        public string getStrSituacaoComanda {
            get {
                // Only ABERTA and CONFERENCIA get their own text; every other code, CANCELADA,
                // MESCLADA, RESERVADA and NENHUM included, reads "Disponível".
                if (this.StatusMesa.Equals(STATUS_MESA.ABERTA.toInt()))
                    return STATUS_MESA.ABERTA.toStringDescription();
                else if (this.StatusMesa.Equals(STATUS_MESA.CONFERENCIA.toInt()))
                    return STATUS_MESA.CONFERENCIA.toStringDescription();
                else
                    return STATUS_MESA.FECHADA.toStringDescription();
            }
        }

        public string getNumMesa {
            get {
                return this.Mesa.Numero != 0 ? this.Mesa.Numero.ToString() : string.Empty;
            }
        }

        public int getTipoMesa()
        {
            return this.Mesa.Tipo.toInt();
        }

        public string getHoraAbertura {
            // Uses Data_Abertura_Original, not Data_Abertura. The "/" here is the current
            // culture's date separator, so day 5 of month 3 at 14:07 reads "05/03 - 14:07" only
            // where that separator is a slash.
            get => this.Data_Abertura_Original.ToString("dd/MM - HH:mm");
        }

        public string getTempoMesaAberta {
            get {
                // Openness is judged from Data_Abertura and Data_Fechamento, but the elapsed time
                // runs from Data_Abertura_Original.
                if (getMov_Mesa_Nao_Fechada) {
                    TimeSpan ret = DateTime.Now.Subtract(this.Data_Abertura_Original);

                    // %h drops the hour's leading zero: 1 day 2 h 5 min gives "1 dia(s) 2h:05m",
                    // and 45 min gives "0h:45m".
                    string result = Math.Truncate(ret.TotalDays) > 0
                        ? $"{ret:%d} dia(s) {ret:%h}h:{ret:mm}m"
                        : $"{ret:%h}h:{ret:mm}m";

                    return result;
                } else {
                    return string.Empty;
                }
            }
        }

        public void validPermiteAbrirTelaComandaAssociada()
        {
            // Throws as soon as one order is linked; an empty list passes.
            if (this.HasComandasAssociadas)
                throw new ExceptionFP("Não permite abrir essa tela com comanda associada");
        }

        public bool isConferencia()
        {
            // Compares the raw int with 2, so every alias of CONFERENCIA matches as well.
            return this.StatusMesa.Equals((int)STATUS_MESA.CONFERENCIA);
        }

    }
}
