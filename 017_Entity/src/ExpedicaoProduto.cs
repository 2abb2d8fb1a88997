/*
 * Tracks one product line of a shipment: how much of a movement's product is to be shipped against
 * how much has been shipped, with text forms formatted by the product's quantity mask and a color
 * tag for the line's state. The balance is always Quantidade minus QuantidadeExpedida.
 */
using System;
using Util;
using Util.Extensions;
using Entity.Enumerators.MovimentoProdutoEnumerators;
using static Util.Enumerators.Registro;

namespace Entity
{
    [Serializable()]
    public class ExpedicaoProduto
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public Guid MovimentoProduto__Ide { get; set; }
        public decimal QuantidadeExpedida { get; set; }
        public Guid ExpedicaoRelacionada__Ide { get; set; }
        public decimal Quantidade { get; set; } //(Realizado apenas para performance e facilidade de consultas na tabela)

        public Movimento_Produto MovimentoProdutoRelacionado { get; set; }

        public ExpedicaoProduto()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = (int)Util.Enumerators.Registro.Status.status0;
            this.MovimentoProduto__Ide = Guid.Empty;
            this.QuantidadeExpedida = 0.0M;
            this.ExpedicaoRelacionada__Ide = Guid.Empty;
            this.Quantidade = 0.0M;

            this.MovimentoProdutoRelacionado = new Movimento_Produto();
        }

        public string getSrtQtdeExpedida => this.QuantidadeExpedida.ToString(this.MovimentoProdutoRelacionado.Produto.getMaskQtde);

        public string getStrQuantidade => this.Quantidade.ToString(this.MovimentoProdutoRelacionado.Produto.getMaskQtde);

        public string getStrSaldoExpedicao => (this.Quantidade - this.QuantidadeExpedida).ToString(this.MovimentoProdutoRelacionado.Produto.getMaskQtde);

        public string getExpedicaoStatusCor
        {
            get
            {
                // Tested in order, so nothing shipped wins even when Quantidade is also zero;
                // decimal Equals compares value, so against Quantidade 5, shipping 5.0 is
                // complete, 6 is exceeded and 3 is partial.
                if (this.QuantidadeExpedida.isZero())
                    return CoresExpedicao.Zerada.toStringDescription();
                else if (this.QuantidadeExpedida.Equals(this.Quantidade))
                    return CoresExpedicao.Completa.toStringDescription();
                else if (this.QuantidadeExpedida > this.Quantidade)
                    return CoresExpedicao.Excedida.toStringDescription();
                else
                    return CoresExpedicao.Parcial.toStringDescription();
            }
        }

        /// <summary>
        /// Rebases the line on what is left: Quantidade 10 with 4 shipped becomes Quantidade 6 with
        /// 0 shipped, so the color turns Zerada and the balance stays 6. Calling it again leaves
        /// that state unchanged.
        /// </summary>
        public void configureForModeEntregaProgramada()
        {
            this.Quantidade -= this.QuantidadeExpedida;
            this.QuantidadeExpedida = 0.0M;
        }

        public decimal getSaldoFinal() => this.Quantidade - this.QuantidadeExpedida;
    } //ExpedicaoProduto
}
