/*
 * Holds the money totals and quantity of one delivered movement product, and turns each total into
 * a per-unit value by dividing it by Qtde. Every calc method goes through one private helper, so
 * Qtde must be set before any of them is called.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.View.MovimentoProdutoEntregaViewModels
{
    public class MovimentoProdutoComValorFreteViewModel
    {
        public Guid Movimento__Ide { get; set; }
        public Guid MovimentoProduto__Ide { get; set; }
        public decimal ValorFrete { get; set; }
        public decimal ValorOutro { get; set; }
        public decimal ValorDesconto { get; set; }
        public decimal DescontoPromocao { get; set; }
        public decimal ValorSeguro { get; set; }
        public decimal FormaPagamentoDesconto { get; set; }
        public decimal FormaPagamentoJuros { get; set; }
        public decimal ValorUnitario { get; set; }
        public decimal ValorTotal { get; set; }
        public decimal ValorFinal { get; set; }
        public decimal Qtde { get; set; }

        public MovimentoProdutoComValorFreteViewModel()
        {
            // A new instance has empty ids and sets every decimal from one zero local, so before
            // anything is filled in, each calc method returns zero.
            Movimento__Ide = MovimentoProduto__Ide = Guid.Empty;
            decimal d = decimal.Zero;
            ValorFrete = ValorOutro = ValorSeguro = ValorDesconto = DescontoPromocao = FormaPagamentoDesconto 
            = FormaPagamentoJuros = ValorUnitario = ValorTotal = ValorFinal = Qtde = d;
        }

        /// <summary>
        /// Divides the given total by Qtde only when Qtde passes isNotZero, and otherwise returns
        /// zero, so a zero quantity never reaches the division.
        /// </summary>
        private decimal calcularValorUnitario(decimal valor) => Qtde.isNotZero() ? valor / Qtde : decimal.Zero;
        
        /// <summary>
        /// Each wrapper applies the helper to one total. For example, ValorFrete 30 with Qtde 4
        /// gives 7.5. ValorUnitario has no wrapper of its own.
        /// </summary>
        public decimal calcValorFreteUnitario() => calcularValorUnitario(ValorFrete);
        public decimal calcValorOutroUnitario() => calcularValorUnitario(ValorOutro);
        public decimal calcValorDescontoUnitario() => calcularValorUnitario(ValorDesconto);
        public decimal calcDescontoPromocaoUnitario() => calcularValorUnitario(DescontoPromocao);
        public decimal calcFormaPagamentoDescontoUnitario() => calcularValorUnitario(FormaPagamentoDesconto);
        public decimal calcFormaPagamentoJurosUnitario() => calcularValorUnitario(FormaPagamentoJuros);
        public decimal calcValorTotalUnitario() => calcularValorUnitario(ValorTotal);
        public decimal calcValorFinalUnitario() => calcularValorUnitario(ValorFinal);
        public decimal calcValorSeguroUnitario() => calcularValorUnitario(ValorSeguro);
    }
}
