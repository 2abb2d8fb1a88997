using Entity;

namespace BLL
{
    /// <summary>Members the sales screens (Comercial/SaidaUIs) call.</summary>
    public partial class ProdutoBLL
    {
        /// <summary>The product of the grade item with that full grade code, that item selected.</summary>
        public static Produto getByCodigoGrade(string codigoGrade) => getByIdeGrade(ProdutoGradeBLL.get(codigoGrade).Ide);
    }
}
