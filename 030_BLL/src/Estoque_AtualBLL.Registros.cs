/*
 * Keeps the current stock records for each branch and product or grade. When a movement is posted,
 * it deducts the inputs of composed products from stock. It also creates stock rows across
 * branches, marks or removes them, counts them for sync, and looks them up. Each deduction works
 * out a branch, loads the record through get(filial, produto), changes Qtde, stamps Data_Alteracao
 * and saves. Most lookups and updates build a parameterized where clause on a fresh
 * Estoque_AtualDAL and skip rows whose status is Apagado. Grade handling depends on
 * produto.SelectedGrade being set before get or genEstoque is called.
 */
using DAL.Repositorys;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Enumerators;
using DAL;
using BLL.Sync;
using Util.Exceptions;
using Util.Extensions;
using Util;
using System.Data;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;

namespace BLL
{
    public partial class Estoque_AtualBLL
    {
        public static void ajustarEstoqueInsumosByComposicao(Movimento obj, List<ProdutoInsumo> produtos, decimal qtde, bool verificarEstoque, int filialEfetivaEstoque)
        {
            try
            {
                // The branch the line names for its stock (as its own stock is taken), else the movement's.
                int filialLinha = filialEfetivaEstoque.isNotZero() ? filialEfetivaEstoque : obj.Filial.Codigo;
                // Services are recognised by comparing Tipo with the enum's description text, so
                // that text and the stored value must match.
                var servico = Produto.TIPO.SERVICO.toStringDescription();
                // Services and products that don't control stock are skipped. ToList takes a
                // snapshot of the filtered inputs before any saves are made.
                foreach (var item in produtos.Where(i => !i.Produto.Tipo.Equals(servico) && i.Produto.Controlar_Estoque).ToList())
                {
                    // Inputs marked Apagado in the composition are ignored even though they are
                    // still in the list.
                    if (!item.Status.Equals((int)Registro.Status.Apagado))
                    {
                        var filial = Estoque_AtualBLL.getEstoque__FilialEfetivaEstoque(filialLinha, item.Produto);

                        // Falls back to the line's branch when no effective stock branch
                        // greater than zero is returned for the product.
                        var obj_ = Estoque_AtualBLL.get(
                                    filial.isGreaterThanZero() ? filial : filialLinha, 
                                    item.Produto);

                        // The input's quantity per unit is multiplied by the composed quantity,
                        // e.g. 0.5 per unit × 4 units takes 2 off a stock of 10, leaving 8.
                        obj_.Qtde -= item.Qtde * qtde;
                        obj_.Data_Alteracao = DateTime.Now;

                        // The check runs after the subtraction, so it tests the resulting balance.
                        // When it throws, this input is not saved, but save has already been
                        // called for the inputs handled earlier in the loop.
                        if (verificarEstoque && item.Produto.Controlar_Estoque)
                            if (obj_.Qtde < 0)
                                throw new ExceptionFP("Insumo " + item.Produto.getCodigo_PadraoFilial + " - " + item.Produto.Nome + " não possui estoque suficiente");
                        // Only the Estoque_Atual row is written here; the caller is left to record
                        // the movement itself.
                        Estoque_AtualBLL.save(obj_);
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        public static void ajustarEstoqueInsumosByComposicaoForWeb(Movimento_Produto movimentoProduto)
        {
            // Stock is taken, as the posting takes it, where the input's stock record at the
            // line's branch, else the movement's own (not the logged-in one), points, else there,
            // and only for active, non-service inputs that control stock.
            int filialLinha = movimentoProduto.FilialEfetivaEstoque.isNotZero() ? movimentoProduto.FilialEfetivaEstoque : movimentoProduto.Filial__Codigo;
            // Filters the same way as ajustarEstoqueInsumosByComposicao, using the helper checks
            // on the input instead of comparing enum values directly.
            foreach (var item in movimentoProduto.Composicao.Insumos.Where(i => i.Produto.isNotServico() && i.Produto.Controlar_Estoque && i.Status.isNotApagado()).ToList())
            {
                var filial = Estoque_AtualBLL.getEstoque__FilialEfetivaEstoque(filialLinha, item.Produto);
                var obj_ = Estoque_AtualBLL.get(filial.isGreaterThanZero() ? filial : filialLinha, item.Produto);

                // The amount carries its own sign from getDecimalAndVerifyQtdeInsumoForWeb, so a
                // movement that is not a web stock exit gets a negative amount here, and
                // subtracting it raises stock.
                obj_.Qtde -= Estoque_AtualBLL.getDecimalAndVerifyQtdeInsumoForWeb(movimentoProduto, item);
                obj_.Data_Alteracao = DateTime.Now;
                // SaveWeb is cleared on every adjusted row, as delByGrade also does.
                obj_.SaveWeb = false;
                Estoque_AtualBLL.save(obj_);
            }
        }

        public static decimal getDecimalAndVerifyQtdeInsumoForWeb(Movimento_Produto movimentoProduto, ProdutoInsumo produtoInsumo)
        {
            // With TIPO_BAIXA.QUANTIDADE, the input quantity is scaled by the movement quantity,
            // e.g. input 2 × movement 3 gives 6, or -6 when the movement is not a web exit. With
            // any other type, the input quantity is used alone, with the same sign rule.
            return
                movimentoProduto.Composicao.TipoBaixaComposicao.Equals((int)ProdutoComposicao.TIPO_BAIXA.QUANTIDADE)
                ? produtoInsumo.Qtde * (isSaidaEstoqueWeb(movimentoProduto) ? movimentoProduto.Qtde.toPositiveValue() : movimentoProduto.Qtde.toNegativeValue())
                : isSaidaEstoqueWeb(movimentoProduto) ? produtoInsumo.Qtde.toPositiveValue() : produtoInsumo.Qtde.toNegativeValue();
        }

        public static void genEstoque(Produto produto, int codigoFilial = 0)
        {
            // Stock rows are only created for normal, grade or variant products; other types
            // return without a database call.
            if (produto.isTipoNormal() || produto.isGrade() || produto.isVariante())
            {

                // A non-zero codigoFilial limits the work to that branch; zero covers every active
                // branch.
                var filiais = codigoFilial.isNotZero() ? new List<int> { codigoFilial } : FilialBLL.listAllCodigosOnlyAtivas();
                foreach (var codigoFilial_ in filiais)
                {
                    // get loads the row, or fills it for this branch and product, and save
                    // persists it. This gives each branch a stock row for the product and the
                    // grade in SelectedGrade.
                    var estoqueAtual = Estoque_AtualBLL.get(codigoFilial_, produto);
                    Estoque_AtualBLL.save(estoqueAtual);
                }
            }
        }

        public static void delAll()
        {
            // Removes every row whose Produto value differs from "0" through the shared db, then
            // commits on that same object.
            db.Delete(i => !i.Produto.Equals("0"));
            db.Commit();
        }

        public static void delByProdutoIde(Guid ideProduto)
        {
            var db = new Estoque_AtualDAL();

            // Matches every stock row of the product, across all branches and grades.
            db.where = $"({SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide)})";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto) };
            // A soft delete: it only sets Status to Apagado and refreshes Data_Alteracao, so the
            // row stays in the table and the lookups here skip it.
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField<int>(() => db.tbl.Data_Alteracao);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }

        public static void delByGrade(ProdutoGrade grade)
        {
            var db = new Estoque_AtualDAL();

            // Like delByProdutoIde, but it also clears SaveWeb, and the where clause narrows the
            // update to one grade of the product.
            db.field = $@"{SqlFilter.equalOnlyField<int>(() => db.tbl.Status)}, 
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.Data_Alteracao)},
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb)}";
            db.where = $@"{SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Ide)} AND
                          {SqlFilter.equalOnlyField<int>(() => db.tbl.ProdutoGrade__Ide)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, grade.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, grade.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false)
            };
            db.updateField();
        }

        public static void delEstoqueAtual(Estoque_Atual estoqueAtual)
        {
            var db = new Estoque_AtualDAL();

            // Matches on branch, product code and grade code rather than Ides.
            db.where = $@"{SqlFilter.equalOnlyField<int>(() => db.tbl.Filial)} AND
                            {SqlFilter.equalOnlyField<int>(() => db.tbl.Produto)} AND
                            {SqlFilter.equalOnlyField<int>(() => db.tbl.Produto__Codigo_Grade)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial), SqlDbType.Int, estoqueAtual.Filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto), SqlDbType.VarChar, estoqueAtual.Produto),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Codigo_Grade), SqlDbType.VarChar, estoqueAtual.Produto__Codigo_Grade),
            };
            // Unlike the other removals here, this calls del instead of updateField, so it does
            // not just mark the row Apagado.
            db.del();
        }

        public static int countEstoque()
        {
            Expression<Func<Estoque_Atual, bool>> exp = null;
            // Counts rows changed within the bridge's sync date range, with both ends included.
            exp = i => i.Data_Alteracao >= BridgeBLL.DateRangeToSync.StartDate && i.Data_Alteracao <= BridgeBLL.DateRangeToSync.EndDate;
            // In multi-store mode, any branch other than 0 is counted; otherwise only the
            // logged-in branch is.
            exp = Login.get.Bridge.isMultiLoja ? exp.And(i => i.Filial != 0) : exp.And(i => i.Filial == Login.get.Filial.Codigo);
            return db.Get(exp).Count();
        }

        public static void genEstoqueTodosProdutos(Filial filial)
        {
            string p = string.Empty; int k = 0;
            var produtoGrade = new List<ProdutoGrade>();

            int totalExecutado = 0;
            int qtdeRegistrosPorPagina = 1000;
            int registrosASincronizar = ProdutoSyncBLL.getCountRegistrosToSync(Tool.setDateRange(Tool.getDefaultDateTime()));
            // The page count is rounded up, e.g. 2500 records at 1000 per page gives 3 pages.
            int paginasASincronizar = (registrosASincronizar % qtdeRegistrosPorPagina) == 0 ? registrosASincronizar / qtdeRegistrosPorPagina : (registrosASincronizar / qtdeRegistrosPorPagina) + 1;

            for (int pagina = 0; pagina < paginasASincronizar; pagina++)
            {
                // totalExecutado acts as the offset for each page: 0, 1000, 2000 and so on.
                var produtosASincronizar = ProdutoBLL.listToEstoque(totalExecutado);
                totalExecutado += qtdeRegistrosPorPagina;
                foreach (var produto in produtosASincronizar)
                {
                    // k and p only feed the splash-screen progress text.
                    k++; p = produto.Codigo;
                    CommonVr.setSplashScreenState($"Gerando estoque: {k} de {registrosASincronizar}. Produto: {p}");
                    if (produto.isGrade())
                    {
                        // A grade product gets one stock row per grade, with SelectedGrade set
                        // before each call because get and fillOrDefault read it. A grade product
                        // with no grades gets none.
                        produtoGrade = ProdutoGradeBLL.list(produto.Ide);
                        if (produtoGrade.Count > 0)
                        {
                            foreach (var item in produtoGrade)
                            {
                                produto.SelectedGrade = item;
                                Estoque_AtualBLL.genEstoque(produto, filial.Codigo);
                            }
                        }
                    }
                    else
                        Estoque_AtualBLL.genEstoque(produto, filial.Codigo);
                }
            }
        }

        static Estoque_Atual generateNewDefaultEstoqueAtual(int filial, Produto produto)
        {
            // Builds a fresh row whose grade, size and colour fields come from SelectedGrade, so
            // SelectedGrade and its Tamanho and Cor must not be null.
            return new Estoque_Atual()
            {
                Filial = filial,
                objProduto = produto,
                ProdutoGrade__Ide = produto.SelectedGrade.Ide,
                Produto__Codigo_Grade = produto.SelectedGrade.Codigo,
                Tamanho = produto.SelectedGrade.Tamanho.Codigo,
                Cor = produto.SelectedGrade.Cor.Codigo,
                Tamanho__Ide = produto.SelectedGrade.Tamanho__Ide,
                Cor__Ide = produto.SelectedGrade.Cor__Ide,
            };
        }

        static Estoque_Atual fillOrDefault(int filial, Produto produto, Estoque_Atual obj)
        {
            // Branch and product are always overwritten on the returned row, whether it was found
            // or not.
            obj.Filial = filial;
            obj.objProduto = produto;
            // Grade fields are only copied when the selected grade has a code; otherwise the
            // values already on the row are kept.
            if (!string.IsNullOrEmpty(produto.SelectedGrade.Codigo))
            {
                obj.ProdutoGrade__Ide = produto.SelectedGrade.Ide;
                obj.Produto__Codigo_Grade = produto.SelectedGrade.Codigo;
                obj.Tamanho = produto.SelectedGrade.Tamanho__Codigo;
                obj.Cor = produto.SelectedGrade.Cor__Codigo;
                obj.Tamanho__Ide = produto.SelectedGrade.Tamanho__Ide;
                obj.Cor__Ide = produto.SelectedGrade.Cor__Ide;
            }
            return obj;
        }

        public static Estoque_Atual get(int filial, Produto produto)
        {
            var db = new Estoque_AtualDAL();

            // The filter uses product Ide and branch, and excludes rows with status Apagado.
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Filial)} AND 
                          {SqlFilter.equal<int>(() => db.tbl.Produto__Ide)} AND 
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            // The grade filter is added only for grade products with a selected grade. Without it,
            // the query matches on branch and product alone.
            if (produto.isGrade() && produto.SelectedGrade.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, produto.SelectedGrade.Ide));
            }

            var obj = db.get();
            // The result goes through fillOrDefault, so the caller gets branch, product and grade
            // fields set from the arguments.
            return fillOrDefault(filial, produto, obj);
        }

        public static Estoque_Atual get(Guid ideEstoqueAtual)
        {
            var db = new Estoque_AtualDAL();

            // Looks up by the row's own Ide, skipping soft-deleted rows. The result is returned
            // without going through fillOrDefault.
            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Ide)} AND
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideEstoqueAtual),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.get();
        }

        public static Estoque_Atual get(int filial, string produto)
        {
            var apagado = Registro.Status.Apagado.toInt();
            // Matches on the product code string through the shared db, and returns a new empty
            // Estoque_Atual instead of null when nothing matches.
            return db.First(i => i.Filial == filial && i.Produto.Equals(produto) && !i.Status.Equals(apagado)) ?? new Estoque_Atual();
        }

        public static Estoque_Atual get(int filial, Guid ideProduto, Guid ideGrade)
        {
            var db = new Estoque_AtualDAL();

            db.where = $@"{SqlFilter.equal<int>(() => db.tbl.Filial)} AND 
                          {SqlFilter.equal<int>(() => db.tbl.Produto__Ide)} AND 
                          {SqlFilter.notEqual<int>(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            // An empty ideGrade leaves out the grade filter, so the lookup then matches the
            // product in that branch whatever its grade.
            if (ideGrade.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.ProdutoGrade__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, ideGrade));
            }
            return db.get();
        }
    }
}
