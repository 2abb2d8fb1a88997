/*
 * Builds an ORDER BY list for a Movimento grid's row fetch from the sort order it requests.
 */
using DevExpress.Xpf.Data;
using Entity;
using Util.Extensions;

namespace BLL.GridConfig
{
    public class GridMovimentoConfigBLL
    {
        //Para poder fazer ORDENAÇÃO por colunas que tem join.
        public static string customOrderBy(FetchRowsEventArgs e)
        {
            if (e.SortOrder.Length.isGreaterThanZero())
            {
                string strOrdenacao = string.Empty;
                // Each sorted property is mapped through MovimentoBLL.getCustomOrderByName, and
                // the results are joined with commas. For example, an ascending sort followed by a
                // descending one gives "A ASC, B DESC", where A and B are the mapped names. With
                // no sort order the method returns an empty string.
                foreach (var o in e.SortOrder)
                {
                    string prefixo = MovimentoBLL.getCustomOrderByName(o.PropertyName);
                    string posfixo = ((strOrdenacao.isEmpty()) ? string.Empty : ", ");
                    strOrdenacao += (o.Direction == System.ComponentModel.ListSortDirection.Ascending) ? posfixo + prefixo + " ASC" : posfixo + prefixo + " DESC";
                }
                return strOrdenacao;
            }
            else
                return string.Empty;
        }
    }
}
