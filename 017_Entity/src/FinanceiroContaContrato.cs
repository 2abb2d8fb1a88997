/*
 * Describes a recurring contract attached to a Financeiro_Conta through a base day, an interval
 * and its unit, start and end dates, and the date of the last generation. getProximaGeracao
 * combines these values to compute the next due date. The VIEW properties read amount, customer
 * and description straight through the FinanceiroConta reference. The is* helpers map the stored
 * TipoRecebivel string and the TipoIntervalo integer onto contract enumerations to produce display
 * texts. FinanceirosGerados holds a list of accounts tied to the contract.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;
using TipoRecebivelContrato = Entity.Enumerators.ContratoEnumerators.TipoRecebivelContrato;
using TipoIntervaloContrato = Entity.Enumerators.ContratoEnumerators.TipoIntervaloContrato;

namespace Entity
{
   
    public class FinanceiroContaContrato
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        
        public Guid FinanceiroConta__Ide { get; set; }
        public int DiaBase { get; set; }
        public int Intervalo { get; set; }
        public int TipoIntervalo { get; set; }
        public DateTime DataInicioContrato { get; set; }
        public DateTime DataFimContrato { get; set; }
        public int SituacaoContrato { get; set; }
        public DateTime UltimaGeracao { get; set; }
        public int Status { get; set; }
        public int Sequencia { get; set; }
        /// <summary>
        /// The is* helpers compare this string with Financeiro_Conta.TIPO descriptions. The
        /// constructor does not assign it.
        /// </summary>
        public string TipoRecebivel { get; set; }
        public Financeiro_Conta FinanceiroConta { get; set; }
        public bool SaveWeb { get; set; }
        
        
        public FinanceiroContaContrato()
        {
            Ide =  FinanceiroConta__Ide = Guid.Empty;
            DataAlteracao = Util.Tool.getDefaultDateTime();
            DiaBase = 0;
            Intervalo = 0;
            TipoIntervalo = 0;
            DataInicioContrato = Util.Tool.getDefaultDateTime();
            DataFimContrato = Util.Tool.getDefaultDateTime();
            SituacaoContrato = 0;
            UltimaGeracao = Util.Tool.getDefaultDateTime();
            Status = 0;
            Sequencia = 0;
            // A fresh Financeiro_Conta lets the VIEW properties below read through it without a
            // null reference.
            FinanceiroConta = new Financeiro_Conta();
            FinanceirosGerados = new List<Financeiro_Conta>();
            SaveWeb = false;
        }

       
         
        #region VIEW 
        /// <summary>
        /// The VIEW properties are read-only pass-throughs, recomputed on every access from
        /// whatever FinanceiroConta currently holds.
        /// </summary>
        public decimal FinanceiroConta__Valor => FinanceiroConta.Valor;

        public string FinanceiroConta__Cliente__Nome => FinanceiroConta.Cliente__Nome;

        public string FinanceiroConta__Descricao => FinanceiroConta.Descricao;
        
        public Guid FinanceiroConta__Cliente__Ide => FinanceiroConta.Cli_For__Ide;
        public long FinanceiroConta__Cliente__Codigo => FinanceiroConta.Cliente__Codigo;

        #endregion

        #region PROPRIEDADES
        public List<Financeiro_Conta> FinanceirosGerados { get; set; }
        /// <summary>
        /// A default date renders as empty text. Any other date uses the MM/dd/yyyy pattern, where
        /// '/' is the current culture's date separator.
        /// </summary>
        public string getDataFimContrato => DataFimContrato.isDefaultDate() ? string.Empty : DataFimContrato.ToString("MM/dd/yyyy");

        public string getUltimaGeracao => UltimaGeracao.isDefaultDate() ? string.Empty : UltimaGeracao.ToString("MM/dd/yyyy");

        /// <summary>
        /// Tests the payment helpers in the order dinheiro, cheque, cartão, parcelado and returns
        /// the matching contract description. Returns empty text when none matches.
        /// </summary>
        public string getTipoRecebivel
        {
            get
            {
                if (isDinheiro())
                    return TipoRecebivelContrato.Dinheiro.toStringDescription();
                else if (isCheque())
                    return TipoRecebivelContrato.Cheque.toStringDescription();
                else if (isCartao())
                    return TipoRecebivelContrato.Cartao.toStringDescription();
                else if (isParcelado())
                    return TipoRecebivelContrato.Parcelado.toStringDescription();
                else
                    return string.Empty;
            }
        }

        /// <summary>
        /// Any value other than the month unit, including 0, is shown as the day interval.
        /// </summary>
        public string getTipoIntervalo
        {
            get
            {
                if (isIntervaloMes())
                    return TipoIntervaloContrato.Mes.toStringDescription();
                else 
                    return TipoIntervaloContrato.Dia.toStringDescription();
            }
        }

        #endregion
        
        #region METODOS
        
        /// <summary>
        /// Computes the next generation date. With the month unit, the day is DiaBase capped at the
        /// target month's last day. With any other unit, Intervalo days are added to the last
        /// generation or, if there has been none, to the contract start.
        /// </summary>
        public DateTime getProximaGeracao()
        {
            if (TipoIntervalo.Equals(Financeiro_Conta.TIPO_INTERVALO.MES.toInt()))
            {
                // First generation with DiaBase after the start day: the date falls in the start
                // month itself. For example, a start on day 10 with DiaBase 20 gives day 20 of
                // that month, and DiaBase 31 in a 30-day month gives day 30.
                if ( UltimaGeracao.isDefaultDate() && DiaBase > DataInicioContrato.Day)
                    return new DateTime(DataInicioContrato.Year, DataInicioContrato.Month,
                        DiaBase > DataInicioContrato.endOfMonth().Day ? DataInicioContrato.endOfMonth().Day : DiaBase);
                else if (UltimaGeracao.isDefaultDate())
                {
                   // First generation with DiaBase on or before the start day: that day in the
                   // start month is already past, so Intervalo months are added. For example, a
                   // start on day 15 with DiaBase 5 and Intervalo 1 gives day 5 of the following
                   // month.
                   return new DateTime(DataInicioContrato.Year, DataInicioContrato.Month,
                       DiaBase > DataInicioContrato.endOfMonth().Day ? DataInicioContrato.endOfMonth().Day : DiaBase).AddMonths(Intervalo);
                }
                else
                {
                    // Later generations step Intervalo months from the last one, then replace the
                    // day with the capped DiaBase. For example, a last generation on day 28 of a
                    // 28-day month, with DiaBase 31 and Intervalo 1, gives day 31 of a following
                    // 31-day month.
                    var proximaData = UltimaGeracao.AddMonths(Intervalo);
                    return new DateTime(proximaData.Year, proximaData.Month,
                        DiaBase > proximaData.endOfMonth().Day ? proximaData.endOfMonth().Day : DiaBase);
                }
            }
            else
            {
                // Day unit uses plain day arithmetic and ignores DiaBase, so Intervalo 15 yields
                // exactly 15 days after the last generation or the start.
                if (UltimaGeracao.isDefaultDate())
                    return DataInicioContrato.AddDays(Intervalo);
                else
                    return UltimaGeracao.AddDays(Intervalo);
            }
        }
        /// <summary>
        /// These helpers call Equals on TipoRecebivel, so it must be assigned before any of them
        /// runs.
        /// </summary>
        public bool isDinheiro() => TipoRecebivel.Equals(Financeiro_Conta.TIPO.DINHEIRO.toStringDescription());
        public bool isCheque() => TipoRecebivel.Equals(Financeiro_Conta.TIPO.CHEQUE.toStringDescription());
        public bool isCartao() => TipoRecebivel.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription());
        public bool isParcelado() => TipoRecebivel.Equals(Financeiro_Conta.TIPO.PARCELAMENTO.toStringDescription());
        public bool isIntervaloMes() => TipoIntervalo.Equals(TipoIntervaloContrato.Mes.toInt());
        public bool isIntervaloDia() => TipoIntervalo.Equals(TipoIntervaloContrato.Dia.toInt());
        #endregion
        
    }
}
