/*
 * Row holder for one note in a listing: number, issue date, taker document and name, amounts, city
 * and Uf, and the status fields. The constructor sets strings to empty, numbers and flags to 0 or
 * false, and DataEmissao to Tool.getDefaultDateTime(). Local and Situacao are worked out on each
 * read: Local joins city and Uf, and Situacao maps the cancel flag and status code to a
 * Movimento_NFe.SITUACAO description.
 */
namespace Entity.Reports
{
    using System;
    using System.Data.Linq.Mapping;
    using System.Linq.Expressions;
    using Util;
    using Util.Extensions;

    public class RelNfse
    {
        public Int32 NumeroNota { get; set; }
        public DateTime DataEmissao { get; set; }
        public String CnpjTomador { get; set; }
        public String Tomador { get; set; }
        public Decimal ValorNota { get; set; }
        public Decimal ValorBase { get; set; }
        public Decimal ValorIssqn { get; set; }
        public Decimal Aliquota { get; set; }
        public Decimal Deduzido { get; set; }
        public String Cidade { get; set; }
        public String Uf { get; set; }
        public Boolean CanceladoNota { get; set; }
        public Int32 CodigoStatusNota { get; set; }
        public Boolean Retido { get; set; }

        public RelNfse()
        {
            this.DataEmissao = Tool.getDefaultDateTime();
            this.CanceladoNota = this.Retido = false;
            this.NumeroNota = this.CodigoStatusNota = 0;
            this.Tomador = this.CnpjTomador = this.Cidade = this.Uf = String.Empty;
            this.ValorNota = this.ValorBase = this.ValorIssqn = this.Aliquota = this.Deduzido = 0;
        }

        /// <summary>
        /// Empty Cidade and Uf still give " - ".
        /// </summary>
        public String Local
        {
            get { return this.Cidade + " - " + this.Uf; }
        }

        public String Situacao
        {
            get
            {
                // Cancellation wins over the code: CanceladoNota true gives CANCELADA even with
                // code 100. Otherwise code 100 gives AUTORIZADA, and every other code, 0 included,
                // gives PENDENTE.
                if (this.CanceladoNota)
                    return Movimento_NFe.SITUACAO.CANCELADA.toStringDescription(); 
                else if (this.CodigoStatusNota.Equals(100))
                    return Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription();
                else
                    return Movimento_NFe.SITUACAO.PENDENTE.toStringDescription();
            }
            // Assigning Situacao inside the class has no effect; the value always comes from the
            // getter.
            private set { }
        }
    }
}
