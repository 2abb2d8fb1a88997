using System;
using System.ComponentModel;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// The average ticket report: per day, the amount and count of each payment form received, and
    /// the day's sales (QtdMovDia). Each line of the report is one payment form (TipoRecebimento) of
    /// a day, built with the constructor.
    /// </summary>
    [Serializable]
    public class RelTicketMedio
    {
        public enum TIPO_RECEBIMENTO
        {
            [Description("Dinheiro")] DINHEIRO = 1,
            [Description("Cheque")] CHEQUE = 2,
            [Description("Cartão de crédito")] CREDITO = 3,
            [Description("Cartão de débito")] DEBITO = 4,
            [Description("Parcelado")] PARCELADO = 5,
            [Description("Outros")] OUTROS = 6,
            [Description("Pix")] PIX = 7,
            [Description("Vale")] VALE = 8,
            [Description("Duplicata")] DUPLICATA = 9,
            [Description("Cartão")] CARTAO_DEBITO = 10,
            [Description("Pix nota")] PIX_NOTA = 11,
        }

        public DateTime Data { get; set; }
        public string Tipo__Operacao { get; set; } = string.Empty;
        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal Cartao { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal Parcelado { get; set; }
        public decimal Outro { get; set; }
        public decimal Pix { get; set; }
        public decimal Troco { get; set; }
        public decimal Credito { get; set; }
        public decimal ContaBancaria { get; set; }
        public decimal Entrada_Dinheiro { get; set; }
        public decimal ContaPagar { get; set; }
        public decimal TrocoEntrada { get; set; }
        public decimal Credito_Troca { get; set; }
        public decimal ContaBancariaEntrada { get; set; }
        public decimal Credito_Devolucao { get; set; }
        public int QtdDinheiro { get; set; }
        public int QtdCheque { get; set; }
        public int QtdCartao { get; set; }
        public int QtdCartaoDebito { get; set; }
        public int QtdParcelado { get; set; }
        public int QtdOutro { get; set; }
        public int QtdPix { get; set; }
        public int QtdTroco { get; set; }
        public int QtdCredito { get; set; }
        public int QtdContaBancaria { get; set; }
        public int QtdEntrada_Dinheiro { get; set; }
        public int QtdContaPagar { get; set; }
        public int QtdTrocoEntrada { get; set; }
        public int QtdCredito_Troca { get; set; }
        public int QtdContaBancariaEntrada { get; set; }
        public int QtdCredito_Devolucao { get; set; }
        public int QtdMovDia { get; set; }

        public TIPO_RECEBIMENTO TipoRecebimento { get; set; }
        public decimal ValorFinal { get; set; }
        public int Qtde { get; set; }

        /// <summary>
        /// Cash net of the change given back.
        /// </summary>
        public decimal getDinheiro => Dinheiro - Troco;
        public int getQtdDinheiro => QtdDinheiro;

        /// <summary>
        /// The forms that the report does not show on their own: other forms, store credit, bank
        /// account and the credits of exchanges and returns.
        /// </summary>
        public decimal getOutros => Outro + Credito + ContaBancaria + Credito_Troca + Credito_Devolucao;
        public int getQtdOutros => QtdOutro + QtdCredito + QtdContaBancaria + QtdCredito_Troca + QtdCredito_Devolucao;

        public RelTicketMedio()
        {
            Data = Tool.getDefaultDateTime();
        }

        public RelTicketMedio(DateTime data, TIPO_RECEBIMENTO tipoRecebimento, decimal valor, int qtde, int qtdMovDia) : this()
        {
            Data = data;
            TipoRecebimento = tipoRecebimento;
            ValorFinal = valor;
            Qtde = qtde;
            QtdMovDia = qtdMovDia;
        }

        /// <summary>
        /// This payment kind's share of the day's average ticket: summed over the kinds of a day it
        /// gives the day's total over its movements.
        /// </summary>
        public decimal MediaFinal => QtdMovDia == 0 ? 0 : ValorFinal / QtdMovDia;
        public int QtdFinal => Qtde;
    }
}
