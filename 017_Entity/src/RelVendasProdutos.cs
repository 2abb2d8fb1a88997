/*
 * One row of a product sales report: product identity, code and name, its fractional flag and
 * decimal places, branch code, quantity, total and date. The class holds data only. The
 * constructor zeroes numbers, empties strings and marks the row active.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    public class RelVendasProdutos
    {        
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        /// <summary>
        /// The class itself applies neither Produto__Fracionado nor Produto__QtdeDecimal to Qtde.
        /// The values are only carried with the row.
        /// </summary>
        public Boolean Produto__Fracionado { get; set; }
        public int Produto__QtdeDecimal { get; set; }
        public int Filial__Codigo { get; set; }
        public Decimal Qtde { get; set; }
        public Decimal Total { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public RelVendasProdutos()
        {
            this.Ide = this.Produto__Ide = System.Guid.Empty;
            this.Filial__Codigo = this.Produto__QtdeDecimal = 0;
            this.Produto__Codigo = this.Produto__Nome = System.String.Empty;
            this.Produto__Fracionado = false;
            this.Qtde = this.Total = 0;
            this.Data = this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Status = Registro.Status.Ativo.toInt();
        }
    }
}
