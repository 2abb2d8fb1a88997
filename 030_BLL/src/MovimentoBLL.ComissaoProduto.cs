using System.Linq;
using DALCore.Databases;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using static Entity.Movimento;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Cancels the commission of one item (with the charge it adds to the total when the
        /// operation sums it): the line keeps no commission, the movement's totals are recomputed,
        /// and the line and the movement are saved, logged under the user who released it.
        /// </summary>
        public static void cancelarComissaoProdutoTransaction(Movimento movimento, Movimento_Produto movimentoProduto, Funcionario funcionario)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var item = movimento.Produtos.FirstOrDefault(i => i.Ide.Equals(movimentoProduto.Ide)) ?? movimentoProduto;
                item.resetComissaoGeral();
                new Movimento_ProdutoBLL().calcularTotais(movimento, item, true);
                movimento.calcTotais();
                Movimento_ProdutoBLL.save(item, false);
                saveCabecalho(movimento, default(LIBERAR_MOVIMENTO), false, false, false);
                LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.CancelarComissao.logPermitiu("Cancelou comissão do item " + item.Produto.getCodigoENome + " da sequência " + movimento.Sequencia),
                    Tela.CancelarComissao, funcionario, movimento.Ide);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
