using BLL;
using DevExpress.Xpf.Data;

namespace MibeVio.Estoque
{
    /// <summary>
    /// The product grids' sort, with the grid's property names mapped to the product query's
    /// fields (ProdutoBLL.getCustomOrderByName).
    /// </summary>
    public static class ProdutoSearchUIExtensions
    {
        public static string customOrderBy(this FetchRowsEventArgs e) => CommonBLL.customOrderBy(e, ProdutoBLL.getCustomOrderByName);
    }
}
