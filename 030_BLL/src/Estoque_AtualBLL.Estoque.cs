using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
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
        /// The stock of a product on each branch (all its variants added up), with the branch's
        /// name, for the product search details.
        /// </summary>
        public static List<Produto_Detalhes> listEstoqueFiliais(Produto produto) =>
            detalhesPorFilial(estoquesDoProduto(produto.Ide, Guid.Empty));

        /// <summary>
        /// The stock of one variant of a product on each branch.
        /// </summary>
        public static List<Produto_Detalhes> listEstoqueGradeFiliais(ProdutoGrade produtoGrade) =>
            detalhesPorFilial(estoquesDoProduto(produtoGrade.Produto__Ide, produtoGrade.Ide));

        private static List<Estoque_Atual> estoquesDoProduto(Guid ideProduto, Guid ideGrade)
        {
            var db = new DAL.Estoque_AtualDAL();
            db.where = SqlFilter.equal(() => db.tbl.Produto__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            if (ideGrade.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, ideGrade));
            }
            return db.list();
        }

        private static List<Produto_Detalhes> detalhesPorFilial(List<Estoque_Atual> estoques)
        {
            var filiais = FilialBLL.listOnlyFilial(estoques.Select(i => i.Filial).Distinct().ToList());
            return estoques.GroupBy(i => i.Filial)
                           .Select(g => new Produto_Detalhes
                           {
                               Codigo__Filial = g.Key,
                               Nome__Filial = (filiais.FirstOrDefault(f => f.Codigo.Equals(g.Key)) ?? new Filial()).Nome,
                               Estoque = g.Sum(i => i.Qtde)
                           })
                           .OrderBy(i => i.Codigo__Filial)
                           .ToList();
        }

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

        /// <summary>
        /// Reverses a posted stock count: each product's stock loses the count's difference (what
        /// was counted less the stock it found, when the count replaced it; what was counted, when
        /// it added), keeping what was posted since; the lines
        /// saved on the count and the count are marked reversed (one transaction).
        /// </summary>
        public static void desefetivarContagemEstoqueTransaction(Movimento movimento)
        {
            if (!movimento.isEfetivado() || movimento.Desefetivado) throw new ExceptionFP("A contagem não está efetivada.");
            bool atualizar = !movimento.Contagem_Comportamento.Equals(Movimento.TIPO_CONTAGEM.INCREMENTAR.toString());
            try
            {
                DbHelper.instance.BeginTransaction();
                var linhas = Movimento_ProdutoBLL.listByMovimentoForContagem(movimento.Ide).Where(i => i.Status != Util.Enumerators.Registro.Status.Apagado.toInt() && i.Efetivado_Estoque && !i.Desefetivado_Estoque).ToList();
                foreach (var grupo in linhas.GroupBy(i => new { i.Produto.Ide, Grade = i.ProdutoGrade__Ide }))
                {
                    var estoque = get(movimento.Filial__Codigo, grupo.First().Produto);
                    if (estoque.Ide.isNotEmpty())
                    {
                        estoque.Qtde -= atualizar ? grupo.Sum(i => i.Contagem_Digitado) - grupo.First().Qtde_Estoque_Atual : grupo.Sum(i => i.Qtde);
                        save(estoque);
                    }
                    foreach (var linha in grupo)
                    {
                        Movimento_ProdutoBLL.setaDadosDeEfetivacao(linha, false, false);
                        Movimento_ProdutoBLL.save(linha, false);
                    }
                }
                movimento.Desefetivado = true;
                movimento.Desefetivado_Data = DateTime.Now;
                movimento.Funcionario_Desefetivacao = Login.get.copyUser;
                movimento.setDefectProperties();
                MovimentoBLL.updateDesefetivar(movimento);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The grid column of the branch choice mapped to the field it sorts by (the branch's
        /// code, else its name).
        /// </summary>
        public static string getCustomOrderBy(string field)
        {
            var db = new DAL.FilialDAL();
            return field.Equals(nameof(FilialProdutoEfetivarEstoqueViewModel.Filial__Codigo)) ? SqlField.tableAndField(() => db.tbl.Codigo) : SqlField.tableAndField(() => db.tbl.Nome);
        }

        /// <summary>
        /// A page of the active branches (searched by code or name) to choose the one whose stock
        /// the product posts to; with buscarEstoque, each with the product's stock there.
        /// </summary>
        public static List<FilialProdutoEfetivarEstoqueViewModel> listForEfetivarEstoqueProduto(Produto produto, bool buscarEstoque, string criterio, string orderBy, int skip, int take) =>
            FilialBLL.list(criterio, orderBy, skip, take).Select(i => new FilialProdutoEfetivarEstoqueViewModel
            {
                Filial__Codigo = i.Codigo,
                Filial__Nome = i.Nome,
                EstoqueAtual__Qtde = buscarEstoque ? getEstoque__Qtde(i.Codigo, produto) : decimal.Zero
            }).ToList();

        /// <summary>
        /// The count screen's list with a copy of the line just counted (its quantity already
        /// applied; the screen renumbers its own rows after a removal): the line of the same Ide
        /// replaced, or the line added at the end.
        /// </summary>
        public static List<Movimento_Produto> addMovimentoProdutoToList(List<Movimento_Produto> itens, Movimento_Produto item, decimal qtde)
        {
            var lista = itens ?? new List<Movimento_Produto>();
            int indice = lista.FindIndex(i => i.Ide.Equals(item.Ide));
            item = (Movimento_Produto)item.NewClone();
            if (indice < 0) lista.Add(item);
            else lista[indice] = item;
            return lista;
        }
    }
}
