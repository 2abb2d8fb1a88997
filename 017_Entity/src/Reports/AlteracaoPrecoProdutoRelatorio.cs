/*
 * A serializable row of a price-change report. The constructor creates an empty Produto so that
 * nested product members can be read, sets the strings empty and sets DataReajuste to
 * Tool.getDefaultDateTime(). Valor keeps 0 until it is filled.
 */
using System;
using System.Collections.Generic;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// A price change of a product in a price table.
    /// </summary>
    [Serializable]
    public class AlteracaoPrecoProdutoRelatorio
    {
        public Produto Produto { get; set; }
        public string Unidade { get; set; }
        public string NomeTabela { get; set; }
        public decimal Valor { get; set; }
        public DateTime DataReajuste { get; set; }
        /// <summary>
        /// The grade code is held apart from Produto and starts empty.
        /// </summary>
        public string ProdutoCodigoGrade { get; set; }

        public AlteracaoPrecoProdutoRelatorio()
        {
            Produto = new Produto();
            Unidade = string.Empty;
            NomeTabela = string.Empty;
            DataReajuste = Tool.getDefaultDateTime();
            ProdutoCodigoGrade = string.Empty;
        }
    }
}
