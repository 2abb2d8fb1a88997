/*
 * Display state for one table or tab: identifiers, number, status, type, reservation,
 * notification, opening and closing dates, an associated table and a running total. The
 * constructor sets every date to the default date, which the getters test with isNotDefaultDate
 * and isDefaultDate. isIdle and getTempoMesaAberta both rest on getDataOciosidade, which yields
 * MovimentoDataAlteracao only while the status is ABERTA or CONFERENCIA.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity.Models.View.MesaComandaViewModel
{
    public class MesaViewModel
    {
        public Guid Ide { get; set; }
        public Guid MovimentoMesaIde { get; set; }
        public int Numero { get; set; }
        public int StatusMesa { get; set; }
        public int Tipo { get; set; }
        public DateTime ReservaData { get; set; }
        public DateTime GarcomNotificacaoData { get; set; }
        public DateTime DataAberturaOriginal { get; set; }
        public DateTime DataFechamento { get; set; }
        public Guid MovimentoMesaAssociadaIde { get; set; }
        public int NumeroMesaAssociada { get; set; }
        public DateTime MovimentoDataAlteracao { get; set; }
        public decimal TotalFinalMovimento { get; set; }
        public String ClienteNome { get; set; }
        public String ApelidoComanda { get; set; }
        public bool AbertaSemProduto { get; set; }

        public MesaViewModel()
        {
            this.Ide = this.MovimentoMesaIde = Guid.Empty;
            this.StatusMesa = this.Numero = 0;
            this.DataFechamento = this.MovimentoDataAlteracao  = this.DataAberturaOriginal =  this.GarcomNotificacaoData = this.ReservaData = Tool.getDefaultDateTime();
            this.MovimentoMesaAssociadaIde = Guid.Empty;
            this.NumeroMesaAssociada = 0;
            this.StatusMesa = 0;
            this.Tipo = 0;
            this.TotalFinalMovimento = 0.00m;
            this.ClienteNome = this.ApelidoComanda = string.Empty;
            this.AbertaSemProduto = false;
        }

        public String getCodigoMesaAssociada => this.NumeroMesaAssociada.emptyIfZero();
        /// <summary>
        /// For any status other than ABERTA or CONFERENCIA, the default date is what reaches
        /// Mesa.checkIfIdle.
        /// </summary>
        public bool isIdle => Mesa.checkIfIdle(getDataOciosidade());
        public String getSituacaoComanda => MesaWrapper.getSiglaSituacaoComanda(StatusMesa, this.ReservaData.isNotDefaultDate(), this.GarcomNotificacaoData , this.AbertaSemProduto);

        private DateTime getDataOciosidade()
        {
            List<int> list_status = new List<int>() { Movimento_Mesa.STATUS_MESA.ABERTA.toInt(), Movimento_Mesa.STATUS_MESA.CONFERENCIA.toInt() };
            return list_status.Contains(this.StatusMesa) ? this.MovimentoDataAlteracao : Tool.getDefaultDateTime();
        } //getDataOciosidade

        public String getTempoMesaAberta
        {
            get
            {
                // Checked in order: an opened table that is not yet closed shows elapsed time;
                // otherwise a set reservation shows its date and time; otherwise the text is
                // empty.
                if (this.DataAberturaOriginal.isNotDefaultDate() && this.DataFechamento.isDefaultDate())
                {
                    // When idle, time counts from the last change plus
                    // Login.get.Gourmet.TempoOciosidadeMesa minutes rather than from the opening.
                    // A last change at 10:00, a setting of 15 and a clock at 10:40 give 25
                    // minutes. Otherwise it counts from DataAberturaOriginal, and DateTime.Now is
                    // local time.
                    TimeSpan timeSpan = DateTime.Now.Subtract(this.isIdle ? this.getDataOciosidade().AddMinutes(Login.get.Gourmet.TempoOciosidadeMesa) : this.DataAberturaOriginal);
                    return timeSpan.toStringIntervaloTempoFormat();
                }
                else if (this.ReservaData.isNotDefaultDate())
                    return this.ReservaData.toStringDataHoraSimplificada();
                else
                    return string.Empty;
            }
        } //getTempoMesaAberta
    }
}
