/*
 * Data for the close-caixa screen: the logged user's caixa view model, the funcionário id, one
 * final balance per payment type, and flags for showing balances and unchecking print.
 */
using Entity.Models.View.DroidViewModels;
using System;

namespace ApiWs.Responses
{
    public class FecharCaixaInitializeTelaResponseWs : BaseResponseWS
    {
        public CaixaUsuarioLogadoFecharCaixaDroidViewModel CaixaUsuarioLogadoFecharCaixa { get; set; }

        public Guid Funcionario__Ide { get; set; }

        /// <summary>
        /// One decimal per payment type, each 0 until set; nothing here adds them into a total.
        /// </summary>
        public decimal DinheiroSaldoFinal { get; set; }
        public decimal ChequeSaldoFinal { get; set; }
        public decimal CartaoDebitoSaldoFinal { get; set; }
        public decimal CartaoCreditoSaldoFinal { get; set; }
        public decimal CartaoVoucherSaldoFinal { get; set; }
        public decimal CarteiraSaldoFinal { get; set; }
        public decimal CarneSaldoFinal { get; set; }
        public decimal BoletoSaldoFinal { get; set; }
        public decimal PixSaldoFinal { get; set; }
        public decimal ContaBancariaSaldoFinal { get; set; }
        public decimal OutrosSaldoFinal { get; set; }

        /// <summary>
        /// Whether the balances above may be shown.
        /// </summary>
        public Boolean PermiteVerSaldo { get; set; }

        public bool PermitirDesmarcarImprimir { get; set; }

        public FecharCaixaInitializeTelaResponseWs()
        {
        }
    }
}
