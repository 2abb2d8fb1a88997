/*
 * One row of sales per client: branch, date, client, product, product grade and operation ids,
 * codes and names, plus quantity, value, change date, status and a SaveWeb flag.
 */
using System;
using Util.Enumerators;
using Util.Extensions;
using static Util.Tool;

namespace Entity.GalnoVia
{
    public class RelVendasPorClienteWeb
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid Pessoa__Ide { get; set; }
        /// <summary>
        /// The client code is a long, while the product code is text.
        /// </summary>
        public long Pessoa__Codigo { get; set; }
        public string Pessoa__Nome { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }
        public Guid Operacao__Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        /// <summary>
        /// Neutral defaults throughout: every Guid is empty, both dates take the tool's default,
        /// numbers are zero and names are string.Empty, so no field starts null.
        /// </summary>
        public RelVendasPorClienteWeb()
        {
            this.Operacao__Ide = this.ProdutoGrade__Ide = this.Produto__Ide = this.Pessoa__Ide = this.Ide = Guid.Empty;
            this.Data = this.DataAlteracao = getDefaultDateTime();
            this.Filial__Codigo = 0;
            this.Pessoa__Codigo = 0;
            this.Produto__Codigo = this.Produto__Nome = this.Pessoa__Nome = string.Empty;
            this.Valor = this.Qtde = 0;
            // Status starts as the int of Registro.Status.Aguardando, and SaveWeb starts false.
            this.Status = Registro.Status.Aguardando.toInt();
            this.SaveWeb = false;
        }
    }
}
