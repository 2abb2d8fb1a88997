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
    }
}
