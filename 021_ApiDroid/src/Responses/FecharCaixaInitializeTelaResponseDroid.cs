/*
 * Response with CaixaUsuarioLogadoFecharCaixa, Funcionario__Ide, eleven decimal totals named with
 * the SaldoFinal suffix, and the two flags PermiteVerSaldo and PermitirDesmarcarImprimir. Nothing
 * is pre-created, so an omitted CaixaUsuarioLogadoFecharCaixa stays null, an omitted total stays
 * 0, an omitted Funcionario__Ide stays Guid.Empty and an omitted flag stays false.
 */
using EntityDroid;
using System;

namespace ApiDroid.Responses {
    public class FecharCaixaInitializeTelaResponseDroid : BaseResponseDroid {
        public CaixaDroid CaixaUsuarioLogadoFecharCaixa { get; set; }
        public Guid Funcionario__Ide { get; set; }
        public decimal DinheiroSaldoFinal { get; set; }
        public decimal ChequeSaldoFinal { get; set; }
        public decimal CartaoDebitoSaldoFinal { get; set; }
        public decimal CartaoCreditoSaldoFinal { get; set; }
        public decimal CarteiraSaldoFinal { get; set; }
        public decimal CarneSaldoFinal { get; set; }
        public decimal BoletoSaldoFinal { get; set; }
        public decimal PixSaldoFinal { get; set; }
        public decimal CartaoVoucherSaldoFinal { get; set; }
        public decimal ContaBancariaSaldoFinal { get; set; }
        public decimal OutrosSaldoFinal { get; set; }
        public bool PermiteVerSaldo { get; set; }
        
        public bool PermitirDesmarcarImprimir { get; set; }
    }
}
