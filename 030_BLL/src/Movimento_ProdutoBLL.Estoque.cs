using System;
using System.Collections.Generic;
using System.Linq;
using Entity;

namespace BLL
{
    /// <summary>
    /// What the entry screens ask of movement lines.
    /// </summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// The names of the line's CFOP, CST and CSOSN fields, as the grids' columns bind them.
        /// </summary>
        public static string getFieldCfop() => nameof(Movimento_Produto.CFOP);

        public static string getFieldCst() => nameof(Movimento_Produto.ICMS_CST);

        public static string getFieldCsosn() => nameof(Movimento_Produto.CSOSN);

        /// <summary>
        /// One page of the lines of a stock count, for the count screen's scrolling grid.
        /// </summary>
        public static List<Movimento_Produto> listByMovimentoForContagem(Guid ideMovimento, int skip, int take) =>
            listByMovimentoForContagem(ideMovimento).Skip(skip).Take(take).ToList();
    }
}
