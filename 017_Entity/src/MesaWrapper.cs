/*
 * Bundles a Mesa with its current Movimento, Movimento_Mesa, reservation, waiter and associated
 * Mesa, and turns them into the texts, colors and icons a table or comanda tile shows. Most
 * getters pick a state in the same order: pending waiter call, open, StatusMesa 2 (or CONFERENCIA
 * in the sigla), reserved, then the fallback. Open and reserved come from getMov_Mesa_Nao_Fechada
 * and getMesaIsReservada; idle time comes from Movimento's last change, checked by
 * Mesa.checkIfIdle. Most getters dereference Mesa directly, so it has to be assigned first;
 * Movimento, MesaReserva and MovimentoMesa are needed by the branches that read them.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Util.Enumerators;
using Util.Extensions;
using Util;

namespace Entity
{
    /// <summary>
    /// Only Mesa and the getters marked DataMember are in the data contract; the raw movement,
    /// reservation and waiter objects are not.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MesaWrapper
    {
        #region Construct
        public MesaWrapper()
        {
        }
        #endregion
        #region Propertys
        public System.Guid mesaIde { get; set; }
        [DataMember]
        public Entity.Mesa Mesa { get; set; }
        public Entity.Mesa Mesa_Associada { get; set; }
        public System.DateTime Data_Abertura_Original { get; set; }
        public System.DateTime Data_Fechamento { get; set; }
        public Entity.Funcionario Garcom { get; set; }
        public Int32 StatusMesa { get; set; }
        public Int32 Qtde_Pessoas { get; set; }
        public Movimento Movimento { get; set; }
        public MesaReserva MesaReserva { get; set; }
        public string ObservacaoReserva { get; set; }
        public Movimento_Mesa MovimentoMesa { get; set; }

        #endregion
        #region Relatório
        /// <summary>
        /// A pending waiter call outranks every other state, so a called open table shows "CHAMOU".
        /// StatusMesa 2 is tested only after the open check, and the reservation only when the
        /// table is neither open nor at 2.
        /// </summary>
        public string getSituacao
        {
            get
            {
                if (this.Mesa.GarcomNotificacaoData.isNotDefaultDate())
                    return "CHAMOU";
                else if (isMesaComandaAberta(this.StatusMesa, this.Mesa.AbertaSemProduto))
                    return Movimento_Mesa.STATUS_MESA.ABERTA.toStringDescription();
                else if (this.StatusMesa.Equals(2))
                    return Movimento_Mesa.STATUS_MESA.CONFERENCIA.toStringDescription();
                else if (getMesaIsReservada)
                    return Movimento_Mesa.STATUS_MESA.RESERVADA.toStringDescription();
                else return
                        Movimento_Mesa.STATUS_MESA.FECHADA.toStringDescription();
            }
        }
        /// <summary>
        /// Follows the same order as getSituacao without the waiter-call check, so a called table
        /// still gets its state color.
        /// </summary>
        public string getColorDotStatus
        {
            get
            {
                if (isMesaComandaAberta(this.StatusMesa, Mesa.AbertaSemProduto))
                    return "#fc605c";
                else if (this.StatusMesa.Equals(2))
                    return "#FFF3E33E";
                else
                    if (getMesaIsReservada)
                    return "Black";
                else
                    return "#34c84a";
            }
        }
        public string getIconStatus
        {
            get
            {
                if (this.Mesa.GarcomNotificacaoData.isNotDefaultDate())
                    return "/Resources/img/gourmet/bell.png";
                else
                    return "/Resources/img/gourmet/dot-circle-o.png";
            }
        }
        /// <summary>
        /// Text only for Tipo MESA. An open movement gives "3 pessoas na mesa" from Qtde_Pessoas 3,
        /// and a reservation gives "para 4 pessoas" from its QtdePessoa. Otherwise it shows the
        /// seat count, or empty when Lugares is 0; comandas and other types get an empty string.
        /// </summary>
        [DataMember]
        public string getLugares
        {
            get
            {
                if (this.Mesa.Tipo.Equals(Mesa.TIPO_MESA.MESA.toInt()))
                {
                    if (getMov_Mesa_Nao_Fechada)
                        return this.Qtde_Pessoas.ToString() + " pessoas na mesa";
                    else if (getMesaIsReservada)
                        return string.Format("para {0} pessoas", this.MesaReserva.QtdePessoa);
                    else
                    {
                        if (this.Mesa.Lugares > 0)
                            return this.Mesa.Lugares.ToString() + " lugares disponíveis";
                        else
                            return string.Empty;
                    }
                }
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Reserved and the fallback both give White, so only the open and status-2 branches change
        /// the text color.
        /// </summary>
        public string getColorForegroundStatus
        {
            get
            {
                if (this.Mesa.GarcomNotificacaoData.isNotDefaultDate())
                    return "White";
                else if (isMesaComandaAberta(this.StatusMesa, this.Mesa.AbertaSemProduto))
                    return "#fc605c";
                else if (this.StatusMesa.Equals(2))
                    return "#1b4478";
                else if (getMesaIsReservada)
                    return "White";
                else
                    return "White";
            }
        }
        /// <summary>
        /// Same sources as getLugares, but as bare numbers and for every Tipo; MesaReserva must be
        /// set whenever ReservaData marks the table as reserved.
        /// </summary>
        public string getStrQtdeLugares
        {
            get
            {
                if (this.getMov_Mesa_Nao_Fechada)
                    return this.Qtde_Pessoas.ToString();
                else if (getMesaIsReservada)
                    return this.MesaReserva.QtdePessoa.ToString();
                else
                    return (this.Mesa.Lugares > 0 ? this.Mesa.Lugares.ToString() : string.Empty);
            }
        }
        /// <summary>
        /// An open movement without a waiter falls through to the reservation check. A reserved
        /// table shows the reservation note in upper case in the waiter slot.
        /// </summary>
        public string getStrGarcom
        {
            get
            {
                if (getMov_Mesa_Nao_Fechada && Garcom != null)
                    return Garcom.Apelido;
                else if (this.getMesaIsReservada)
                    return this.MesaReserva.Obs.ToUpper();
                else
                    return string.Empty;
            }
        }
        public string getStrCliente
        {
            get
            {
                return this.getMov_Mesa_Nao_Fechada ? this.Movimento.Cli_For.Nome : string.Empty;
            }
        }
        /// <summary>
        /// The dash is highlighted for an open movement or a sigla of C or H, that is the
        /// CONFERENCIA status or a pending call.
        /// </summary>
        public string getColorDashStatus
        {
            get
            {
                if (this.getMov_Mesa_Nao_Fechada ||
                    this.getSituacaoComanda.Equals("C") || this.getSituacaoComanda.Equals("H"))
                    return "#fc605c";
                else
                    return "White";
            }
        }

        public string getColorBackgroundStatus
        {
            get
            {
                if (this.Mesa.GarcomNotificacaoData.isNotDefaultDate())
                    return "#fc605c";
                else if(isMesaComandaAberta(this.StatusMesa, this.Mesa.AbertaSemProduto))
                        return "White";
                else if (this.StatusMesa.Equals(2))
                    return "#FFF3E33E";
                else
                        if (getMesaIsReservada)
                    return "Black";
                else
                    return "#34c84a";
            }
        }
        /// <summary>
        /// Differs from getColorBackgroundStatus by having no waiter-call branch and by using its
        /// own color for the open case, where the other getter returns White.
        /// </summary>
        [DataMember]
        public string getColorBackgroundStatusDroid
        {
            get
            {
                if (isMesaComandaAberta(this.StatusMesa, this.Mesa.AbertaSemProduto))
                    return "#ff1111";
                else if (this.StatusMesa.Equals(2))
                    return "#FFF3E33E";
                else
                        if (getMesaIsReservada)
                    return "Black";
                else
                    return "#34c84a";
            }
        }

        [DataMember]
        public string getApelidoGarcom
        {
            get
            {
                return (getMov_Mesa_Nao_Fechada && Garcom != null) ? Garcom.Apelido : string.Empty;
            }
        }

        /// <summary>
        /// Open means the opening date differs from the sentinel date the code compares with and
        /// the closing date still equals it. A closed movement, or one never opened, gives false.
        /// </summary>
        public bool getMov_Mesa_Nao_Fechada
        {
            get
            {
                return (this.Data_Abertura_Original.Equals(new DateTime(1900, 1, 1)) == false && this.Data_Fechamento.Equals(new DateTime(1900, 1, 1)));
            }
        }
        /// <summary>
        /// Any ReservaData whose year differs from the sentinel year the code checks counts as
        /// reserved.
        /// </summary>
        public bool getMesaIsReservada
        {
            get
            {
                return (this.Mesa.ReservaData.Year.Equals(1900)) ? false : true;
            }
        }
        public string Data_AberturaBotao
        {
            get
            {
                return this.getMov_Mesa_Nao_Fechada ? this.Data_Abertura_Original.ToString("dd/MM/yy HH:mm") : string.Empty;
            }
        }

        [DataMember(IsRequired = false)]
        public string getTempoMesaAberta
        {
            get
            {
                if (getMov_Mesa_Nao_Fechada)
                {
                    TimeSpan _ret;
                    DateTime now = DateTime.Now;
                    // While idle, time counts from the moment the table became idle rather than
                    // from opening. Opened at 9:00 and last changed at 10:00 with a 30-minute
                    // limit, at 11:00 it measures 30 minutes; without idleness it would measure 2
                    // hours. Login.get.Gourmet is read only when isIdle is true, which requires it
                    // to be set.
                    _ret = now.Subtract(this.isIdle ? DataAlteracaoOciosidade.AddMinutes((Double)Login.get.Gourmet.TempoOciosidadeMesa) : Data_Abertura_Original);
                    return _ret.toStringIntervaloTempoFormat();
                }
                else if (getMesaIsReservada)
                    return this.MesaReserva.Data.toStringDataHoraSimplificada();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses MovimentoMesa's own status, not StatusMesa. It returns Movimento's last change only
        /// for ABERTA or CONFERENCIA, and Tool.getDefaultDateTime() for any other status.
        /// </summary>
        private DateTime DataAlteracaoOciosidade
        {
            get
            {
                var validaStatus = new int[] {
                    Movimento_Mesa.STATUS_MESA.ABERTA.toInt(),
                    Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt()
                };
                return validaStatus.Contains(this.MovimentoMesa.StatusMesa) ? this.Movimento.Data_Alteracao : Tool.getDefaultDateTime();
            }
        }

        public bool isIdle
        {
            get
            {
                return Entity.Mesa.checkIfIdle(DataAlteracaoOciosidade);
            }
        }
        public string getForegroundMesaTile
        {
            get
            {
                return this.isIdle ? "#fc605c" : "#4e4d4d";
            }
        }

        public string getSituacaoComanda
        {
            get
            {
                return getSiglaSituacaoComanda(this.StatusMesa, this.getMesaIsReservada, this.Mesa.GarcomNotificacaoData, this.Mesa.AbertaSemProduto);
            }
        }
        /// <summary>
        /// Static, so callers can classify from raw values without a wrapper. Checked in order: "H"
        /// waiter call, "A" open, "C" CONFERENCIA, "R" reserved, else "D". For example, a reserved
        /// comanda opened without product gives "A".
        /// </summary>
        public static string getSiglaSituacaoComanda(int StatusMesa, bool getMesaIsReservada, DateTime garcomNotificacaoData, bool mesaAbertaSemProduto)
        {
            if (garcomNotificacaoData.isNotDefaultDate())
                return "H";
            else if (isMesaComandaAberta(StatusMesa, mesaAbertaSemProduto))
                return "A";
            else if (StatusMesa.Equals(Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt()))
                return "C";
            else if (getMesaIsReservada)
                return "R";
            else
                return "D";
        }


        public string getCodigoMesa
        {
            get
            {
                return this.Mesa.Numero.ToString();
            }
        }

        public System.Guid getIdeMesa
        {
            get
            {
                return this.Mesa.Ide;
            }
        }

        public string getCodigoMesaAssociada
        {
            get
            {

                return this.Mesa_Associada == null ? string.Empty : Mesa_Associada.Numero.ToString();
            }
        }

        public decimal getTotalFinalMovimento
        {
            get
            {
                return this.Movimento.Total_Final;
            }
        }

        [DataMember]
        public string getClienteNome
        {
            get
            {
                // Text only while MovimentoMesa exists with a default closing date. It shows the
                // client name, a space, then "- " and the nickname when there is one, e.g.
                // "Cliente - Balcao", or "Cliente " without a nickname.
                return (this.MovimentoMesa?.Data_Fechamento.isDefaultDate() ?? false) ? (this.Movimento?.Cli_For.Nome ?? string.Empty) + " " +
                        (this.Mesa.ApelidoComanda.isNotEmpty() ?
                            "- " + (this.Mesa?.ApelidoComanda ?? string.Empty) : string.Empty) : string.Empty;
            }
        }

        [DataMember]
        public string getNumeroComandaComIdentificacao
        {
            get
            {
                // The nickname wins over the client name: Numero 12 gives "12 - nickname", "12 -
                // client name" without a nickname, and "12" when both are empty.
                var nome = this.Mesa.ApelidoComanda.isNotEmpty() ? this.Mesa.ApelidoComanda : this.Movimento?.Cli_For?.Nome ?? string.Empty;

                return nome.isNotEmpty() ?
                        string.Format("{0} - {1}", this.Mesa.Numero, nome) : this.Mesa.Numero.ToString();
            }
        }

        [DataMember]
        public string getTotalComandaAssociada
        {
            get
            {
                // Only comandas get a total. With no Movimento it prints zero, and the amount uses
                // the default decimal formatting rather than n2.
                return this.Mesa.isComanda() ? string.Format("Total: {0}", this.Movimento?.Total_Final ?? decimal.Zero) : string.Empty;
            }
        }

        /// <summary>
        /// The non-short-circuit | gives the same result as || here. The record counts as open when
        /// the status is ABERTA or it was opened without product, whatever the status.
        /// </summary>
        private static bool isMesaComandaAberta(int statusMesa, bool mesaAbertaSemProduto) =>
            statusMesa.Equals(Movimento_Mesa.STATUS_MESA.ABERTA.toInt()) | mesaAbertaSemProduto;

        public string getObservacao
        {
            get
            {
                return this.Movimento.Observacao;
            }
        }
        #endregion
    }
}
