using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A product's totals in the summarized movements by product report.
    /// </summary>
    [Serializable]
    public class RelMovimentoPorProdutoResumido
    {
        public string Produto__Codigo { get; set; }
        public string Produto__Nome { get; set; }
        public decimal Qtde { get; set; }
        public decimal Valor { get; set; }

        public RelMovimentoPorProdutoResumido()
        {
            Produto__Codigo = string.Empty;
            Produto__Nome = string.Empty;
        }
    }
}
