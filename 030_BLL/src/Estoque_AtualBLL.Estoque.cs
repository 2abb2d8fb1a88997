using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// What the stock screens (product register, batch editing, count and transfer dialogs) ask of
    /// the branches' stock rows.
    /// </summary>
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// The operation and the customer or supplier a generated movement needs.
        /// </summary>
        public static void validForm(Operacao operacao, Cli_For pessoa)
        {
            if (operacao == null || operacao.Ide.isEmpty())
                throw new ExceptionFP("Informe a operação.");
            if (pessoa == null || pessoa.Ide.isEmpty())
                throw new ExceptionFP("Informe o cliente/fornecedor.");
        }

        /// <summary>
        /// Saves a branch row of the product screen's minimum stock grid: minimum, ideal,
        /// location and the branch whose stock it moves.
        /// </summary>
        public static void setEstoqueMinimo(ProdutoEstoqueMinimoGridViewModel item)
        {
            Estoque_Atual estoqueAtual = get(item.IdeEstoqueAtual);
            if (estoqueAtual == null || estoqueAtual.Ide.isEmpty())
                throw new ExceptionFP("Estoque da filial " + item.Filial__Codigo + " não encontrado.");
            estoqueAtual.Estoque_Minimo = item.EstoqueMinimo;
            estoqueAtual.Estoque_Ideal = item.EstoqueIdeal;
            estoqueAtual.Localizacao = item.Localizacao;
            estoqueAtual.FilialEfetivaEstoque = item.FilialEfetivaEstoque;
            if (!Login.get.IsSyncBridge) estoqueAtual.Data_Alteracao = DateTime.Now;
            new DAL.Estoque_AtualDAL().update(estoqueAtual);
        }

        /// <summary>
        /// The same minimum and ideal stock on every branch row, in one transaction.
        /// </summary>
        public static void setEstoqueMinimoTodasFiliais(List<ProdutoEstoqueMinimoGridViewModel> estoques, decimal estoqueMinimo, decimal estoqueIdeal)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var item in estoques)
                {
                    item.EstoqueMinimo = estoqueMinimo;
                    item.EstoqueIdeal = estoqueIdeal;
                    setEstoqueMinimo(item);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The branches of the stock rows, as the choices of the branch whose stock a branch moves.
        /// </summary>
        public static List<ItemCombobox> createComboForFilialEfetivaEstoque(List<ProdutoEstoqueMinimoGridViewModel> estoques) =>
            estoques.GroupBy(i => i.Filial__Codigo).Select(i => i.First())
                    .Select(i => new ItemCombobox { Text = i.FilialCodigoNome, Value = i.Filial__Codigo.ToString(), ValueInt = i.Filial__Codigo })
                    .ToList();

        /// <summary>
        /// The branch choices of the batch editing screen, from its branch list.
        /// </summary>
        public static List<ItemCombobox> createComboForFilialEfetivaEstoque(List<ItemCombobox> filiais) => filiais.ToList();

        /// <summary>
        /// Makes the stock of the products at branch filialEditar move the stock of branch
        /// filialEfetivaEstoque, in one transaction.
        /// </summary>
        public static void updateCamposEmLote(List<Produto> produtos, int filialEditar, int filialEfetivaEstoque)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var produto in produtos)
                {
                    Estoque_Atual estoqueAtual = get(filialEditar, produto);
                    if (estoqueAtual == null || estoqueAtual.Ide.isEmpty()) continue;
                    estoqueAtual.FilialEfetivaEstoque = filialEfetivaEstoque;
                    if (!Login.get.IsSyncBridge) estoqueAtual.Data_Alteracao = DateTime.Now;
                    new DAL.Estoque_AtualDAL().update(estoqueAtual);
                }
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
