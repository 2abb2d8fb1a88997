using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases;
using Entity;
using Util.Exceptions;

namespace BLL
{
    /// <summary>Movement lines the sale and service order screens post or reverse one by one.</summary>
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// Posts (or, with estorno, reverses) the stock of the selected lines as the posting of
        /// the movement does (saida: the direction; verificarEstoque refuses missing stock): only
        /// lines not yet posted are posted, only posted lines are reversed. A movement with
        /// unsaved changes (blnAlterado) is refused; a refused run leaves the lines as they were.
        /// </summary>
        public static void ajustaEstoqueListProdutoTransaction(Movimento movimento, List<Movimento_Produto> itens, bool verificarEstoque, bool saida, bool efetivar,
            bool estorno = false, bool blnAlterado = false)
        {
            if (blnAlterado) throw new ExceptionFP("Salve o movimento antes de ajustar o estoque dos itens.");
            var restaurarEfetivacao = MovimentoBLL.guardarEfetivacao(movimento);
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (Movimento_Produto item in itens.Where(i => i.Efetivado_Estoque == estorno))
                    Estoque_AtualBLL.inventoryAdjustment(movimento, item, verificarEstoque, saida, efetivar, estorno);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                restaurarEfetivacao();
                throw;
            }
        }
    }
}
