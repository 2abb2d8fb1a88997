/*
 * Creates, stores and prints labels for products, movements, transfers, installment booklets and
 * NF-e layouts. Scheduled labels are Etiqueta rows that a caller creates through criaEtiqueta,
 * which saves each one at once and also recurses into related products. Reads for printing join
 * label, product and grade data and then batch-load promotions, prices and main photos through
 * fillListEtiqueta. Print methods load a serialized report from EtiquetaReport.Report, build a
 * list of data objects (blank entries first, then repeated items), bind it as the data source, and
 * either preview it or send it to a printer. Foreign-key methods re-point existing labels from an
 * old id to a new one.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using EstoqueEnumerators = Entity.Enumerators.EstoqueEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL {
    public class EtiquetaBLL {

        #region Generic | ProdutoBLL -> etiqueta

        /// <summary>
        /// Runs the checks in order and throws on the first one that fails, so only one message
        /// reaches the user. save calls it before any database access.
        /// </summary>
        static void isValid(Etiqueta o) {
            if (o.Produto.Codigo.Equals(0))
                throw new ExceptionFP("É necessário informar um produto para a etiqueta");

            if (o.Funcionario__Ide.isEmpty())
                throw new ExceptionFP("É necessário informar um funcionário para a etiqueta");

            if (o.Qtde.Equals(0))
                throw new ExceptionFP("É necessário informar a quantidade para a etiqueta");
        }

        /// <summary>
        /// An empty Ide means the movement has not been saved yet, so no label can reference it.
        /// </summary>
        public static void isMovValidParaGerarEtiqueta(Guid ide) {
            if (ide.isEmpty())
                throw new ExceptionFP("Grave a sequência antes");
        }


        /// <summary>
        /// Checks run in order. A booklet needs effectivated financials, a configured layout id,
        /// and at least one active installment entry. preparaParaImpressaoCarne relies on the
        /// layout id check before it fetches the layout.
        /// </summary>
        public static void isValidMovimentoCarne(Movimento movimento) {
            if (!movimento.isEfetivadoFinanceiro())
                throw new ExceptionFP("O movimento precisa ter financeiro efetivado para imprimir o carnê");

            if (movimento.Operacao.LayoutCarne__Ide.isEmpty())
                throw new ExceptionFP("Sem modelo de etiqueta configurado");

            if (!movimento.FinanceiroOnlyAtivos.Any(i => i.isParcelado()))
                throw new ExceptionFP("Não existe Parcelado em aberto no movimento para impressão do carnê.");
        }

        /// <summary>
        /// Returns true when no Etiqueta row has this Ide. save uses it to choose between insert
        /// and update.
        /// </summary>
        public static bool valNotExists(Etiqueta obj) {
            var db = new EtiquetaDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));
            return db.notExists();
        }

        /// <summary>
        /// An empty sequence means the movement was never saved. Unsaved edits block scheduling
        /// only while the movement is not effectivated.
        /// </summary>
        public static void isValidAgendarImpressao(Movimento movimento, string sequencia, bool alterado) {
            if (sequencia.isEmpty())
                throw new ExceptionFP("Grave a sequência antes");

            if (alterado && movimento.isNotEfetivado())
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");
        }

        /// <summary>
        /// Same unsaved-edits rule as isValidAgendarImpressao, without the sequence check.
        /// </summary>
        public static void validPrintDav(Movimento movimento, bool blnAlterado) {
            if (blnAlterado && movimento.isNotEfetivado())
                throw new ExceptionFP("Sequência teve alterações, grave antes de prosseguir");
        }

        /// <summary>
        /// Each movement goes through three MovimentoBLL checks. A true result blocks printing and
        /// throws a message that combines the generic permission error with the screen code of the
        /// rule that matched, so the first blocking movement and rule stop the loop.
        /// </summary>
        public static void validPermissoesPrintDav(List<Movimento> movimentos) {
            foreach (var mov in movimentos) {
                //Quantidade de permissões de impressão configurado
                if (MovimentoBLL.validPermiteImprimirDavDeVenda(mov)) {
                    throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(
                        PermissionValidatorBLL.getMessageErro(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar),
                        Tela.ImpressaoDav.Codigo));
                }
                //Permissão forçar impressão apenas de efetivados
                if (MovimentoBLL.validPermiteImprimirDavDeVendaNaoEfetivado(mov)) {
                    throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(
                        PermissionValidatorBLL.getMessageErro(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar),
                        Tela.ExigirEfetivacaoImpressaoDavMovimento.Codigo));
                }
                if (MovimentoBLL.validPermiteReimpressaoDav(mov)) {
                    throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(
                                        PermissionValidatorBLL.getMessageErro(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar),
                                        Tela.NaoPermiteReimprimirDav.Codigo));
                }
            }
        }

        /// <summary>
        /// Upsert keyed on Ide: validate first, then insert when the row is absent, otherwise
        /// update. Data_Alteracao is stamped only outside the sync bridge, so a synced record keeps
        /// the value it arrived with.
        /// </summary>
        public static void save(Etiqueta obj) {
            var _db = new EtiquetaDAL();
            isValid(obj);
            if (!Login.get.IsSyncBridge) {
                obj.Data_Alteracao = DateTime.Now;
            }
            if (valNotExists(obj))
                _db.insert(obj);
            else
                _db.update(obj);
        }

        /// <summary>
        /// The permission check and the log entry sit inside the same transaction as the save. If
        /// the permission check throws, or any later step throws, the rollback undoes the log row,
        /// and the original exception is rethrown with its stack intact.
        /// </summary>
        public static void saveTransaction(Etiqueta obj) {
            try {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge) {
                    PermissionValidatorBLL.valPermissao(Tela.Etiqueta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Etiqueta.logGravou(obj.Ide.ToString()), Tela.Etiqueta, false);
                }
                save(obj);

                DbHelper.instance.Commit();
            } catch {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Bulk re-points every label from the old product id to the new one. The "old" suffix
        /// gives the filter parameter a different name from the SET parameter, even though both use
        /// the same column.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo) {
            var db = new EtiquetaDAL();
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide)}";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old")})";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo));
            db.updateField();
        }

        /// <summary>
        /// Same re-pointing as updateProdutoIde, applied to the grade id column.
        /// </summary>
        public static void updateProdutoGradeIde(Guid ideAntigo, Guid ideNovo) {
            var db = new EtiquetaDAL();
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide)}";
            db.where = $"{SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide, "old")}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo));
            db.updateField();
        }

        /// <summary>
        /// Builds a label with a fresh Guid, copying the code, type and grade data from the
        /// product's SelectedGrade, so SelectedGrade must be set. The label is saved at once and
        /// opens no transaction of its own. Every related product gets its own label with the same
        /// quantity, employee and movement, and that recursion also follows their Relacionados.
        /// Only the top-level label is returned.
        /// </summary>
        public static Etiqueta criaEtiqueta(Produto produto, int qtde, Funcionario funcionario, Guid movimentoIde) {
            var etiqueta = new Etiqueta {
                Ide = Guid.NewGuid(),
                Produto__Codigo = produto.Codigo,
                Produto__Ide = produto.Ide,
                Qtde = qtde,
                Produto__Tipo = produto.Tipo,
                ProdutoGrade__Ide = produto.SelectedGrade.Ide,
                Produto__Codigo_Grade = produto.SelectedGrade.Codigo,
                Produto__Tamanho = produto.SelectedGrade.Tamanho__Codigo,
                Produto__Cor = produto.SelectedGrade.Cor__Codigo,
                Funcionario = funcionario,
                Funcionario__Ide = funcionario.Ide,
                Movimento__Ide = movimentoIde
            };
            // Saving before the recursion means the parent label is stored even when the related
            // products have none loaded.
            save(etiqueta);
            // Relacionados is filled by the callers (for example through
            // ProdutoBLL.listRelacionadosForEtiquetas). When they do not fill it, only this
            // product is labelled.
            if (produto.Relacionados.Any()) {
                foreach (var item in produto.Relacionados)
                    criaEtiqueta(item, qtde, funcionario, movimentoIde);
            }

            return etiqueta;
        }

        /// <summary>
        /// Creates one label per entry or exit product of the movement, tied to mov.Ide.
        /// </summary>
        public static List<Etiqueta> createAgendamentoImpressao(Movimento mov, Funcionario funcionario, bool DesabilitarGeracaoEtiquetaRelacionado, EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta tipoGerarEtiqueta, int qtdeEspecificaImpressao) {
            List<Etiqueta> etiquetas = new();
            foreach (var movprod in mov.ProdutosOnlyEntradaSaida) {
                // Related products are loaded only when generation for related products is enabled
                // and the product has a Relacionado_Ide. Otherwise criaEtiqueta labels the product
                // alone.
                if (!DesabilitarGeracaoEtiquetaRelacionado && movprod.Produto.Relacionado_Ide.isNotEmpty())
                    movprod.Produto.Relacionados = ProdutoBLL.listRelacionadosForEtiquetas(movprod.Produto);

                // QuantidadeTotal takes the movement quantity, passed through getArredondaBaixo(0)
                // and toInt. Any other mode uses the fixed qtdeEspecificaImpressao for every
                // product.
                criaEtiqueta(movprod.Produto, tipoGerarEtiqueta.Equals(EstoqueEnumerators.EtiquetaEnumerators.GerarEtiqueta.QuantidadeTotal) ? movprod.Qtde.getArredondaBaixo(0).toInt() : qtdeEspecificaImpressao, funcionario, mov.Ide);
            }

            return etiquetas;
        }

        /// <summary>
        /// The transfer must be saved and must have at least one non-cancelled product. Labels use
        /// the logged-in user and carry the transfer's Ide in the movement field.
        /// </summary>
        public static List<Etiqueta> createAgendamentoImpressao(Transferencia transferencia, bool DesabilitarGeracaoEtiquetaRelacionado) {
            List<Etiqueta> etiquetas = new();
            if (transferencia.Ide.isEmpty())
                throw new ExceptionFP("Salve a transferência.");

            if (transferencia.TransferenciaProdutoOnlyNaoCancelado.Count.isZero())
                throw new ExceptionFP("A transferência não possui produtos associados.");

            // The loop covers all transfer products. Rows whose Tipo equals the Exclusao
            // description are skipped, but their related products may still be loaded first.
            foreach (var transfProd in transferencia.Transferencia_Produtos) {
                if (!DesabilitarGeracaoEtiquetaRelacionado && transfProd.Produto.Relacionado_Ide.isNotEmpty())
                    transfProd.Produto.Relacionados = ProdutoBLL.listRelacionadosForEtiquetas(transfProd.Produto);

                if (!transfProd.Tipo.Equals(Movimento_Produto.TIPO.Exclusao.toStringDescription())) {
                    criaEtiqueta(transfProd.Produto, transfProd.Qtde.getArredondaBaixo(0).toInt(), Login.get.User, transferencia.Ide);
                }
            }

            return etiquetas;
        }

        /// <summary>
        /// Validates the movement before the layout is loaded and the accounts are listed.
        /// </summary>
        public static List<Financeiro_Conta> preparaParaImpressaoCarne(Movimento movimento) {
            isValidMovimentoCarne(movimento);

            // An empty Report byte array means only the layout's id is loaded. The full layout is
            // fetched by that id so printLayoutCarne can deserialize it.
            if (!movimento.Operacao.LayoutCarne.Report.Length.isGreaterThanZero())
                movimento.Operacao.LayoutCarne = EtiquetaReportBLL.get(movimento.Operacao.LayoutCarne.Ide);

            return Financeiro_ContaBLL.listByMovimentoCarne(movimento.Ide);
        }
        #endregion


        #region ForeignKeys
        
        /// <summary>
        /// Employee id changes affect labels only through Funcionario__Ide.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo) => updateUsuario_Envio__Ide(ideAntigo, ideNovo);

        /// <summary>
        /// Moves every label owned by the old employee id to the new one, using the same old/new
        /// parameter naming as updateProdutoIde.
        /// </summary>
        public static void updateUsuario_Envio__Ide(Guid ideAntigo, Guid ideNovo) {
            var db = new EtiquetaDAL();
            db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Funcionario__Ide)}";
            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Funcionario__Ide, "old")})";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo));
            db.updateField();
        }
        #endregion

        #region impressao de etiqueta de produto

        /// <summary>
        /// Returning early on an empty list avoids building a delete with an empty id filter. The
        /// filter here adds no parameter to db.param.
        /// </summary>
        public static void delList(List<Etiqueta> lo) {
            if (lo.isEmpty()) return;
            var db = new EtiquetaDAL();

            db.where = $"{SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, lo.Select(i => i.Ide).ToList())}";
            db.del();
        }

        public static List<Etiqueta> listByFuncionario(Funcionario func) {
            EtiquetaDAL db = new();
            db.select = db.tbl.selectEtiquetaParaImpressao();
            db.join = db.tbl.joinEtiquetaParaImpressao();
            db.where = SqlFilter.equal(() => db.tbl.FuncionarioDR.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FuncionarioDR.Ide), System.Data.SqlDbType.UniqueIdentifier, func.Ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));
            // Every query in this file that uses joinEtiquetaParaImpressao adds this grade-status
            // parameter, including the id-only query in listParaImpressaoByIdeWithPrecos.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ProdutoGradeDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));

            return fillListEtiqueta(db.listJoinGerenciarEtiquetas());
        }

        /// <summary>
        /// Runs on the thread pool, so a UI caller can await it. Compared with listByFuncionario,
        /// it filters on the label's own Funcionario__Ide, also leaves out inactive products, and
        /// sorts by product name before skip/take paging.
        /// </summary>
        public static async Task<List<Etiqueta>> listByFuncionarioIde(Guid funcionario, int skip = 0, int take = 0) {
            return await Task.Run(() => {
                EtiquetaDAL db = new();
                db.select = db.tbl.selectEtiquetaParaImpressao();
                db.join = db.tbl.joinEtiquetaParaImpressao();
                db.where = SqlFilter.equal(() => db.tbl.Funcionario__Ide) + @" AND
                              " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status) + @" AND
                              " + SqlFilter.equal(() => db.tbl.ProdutoDR.Inativo);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, funcionario));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ProdutoGradeDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, false));

                db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome)}";

                db.skip = skip;
                db.take = take;

                return fillListEtiqueta(db.listJoinOrderByPagination(dr => db.tbl.buildIndexJoinGerenciarEtiqueta(dr), db.tbl.fillJoinGerenciarEtiqueta));
            });
        }

        /// <summary>
        /// Sums Qtde over the same employee, status and inactive filters as listByFuncionarioIde.
        /// It uses a single inner join to products on the product code rather than the print join,
        /// so it needs no grade-status parameter.
        /// </summary>
        public static int sumQtdeEtiquetaByFuncionarioIde(Guid funcionario) {
            EtiquetaDAL db = new();
            ProdutoDR ProdutoDR = new();
            db.field = $"{SqlFunction.getSum(() => db.tbl.Qtde, () => db.tbl.Qtde)}";
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.Inner, ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Codigo, () => ProdutoDR.Codigo, db.tbl.TABLE_ALIAS)}";
            db.where = SqlFilter.equal(() => db.tbl.Funcionario__Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status) + @" AND
                          " + SqlFilter.equal(() => db.tbl.ProdutoDR.Inativo);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, funcionario));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Inativo), System.Data.SqlDbType.Bit, false));

            return db.execScalarIntJoin();
        }

        /// <summary>
        /// Batch-loads promotions, prices and main photos once for all labels, then assigns each
        /// label's product only the rows matching its product id or photo relation id. An empty
        /// input skips all three queries and is returned as is.
        /// </summary>
        static List<Etiqueta> fillListEtiqueta(List<Etiqueta> etiquetas) {
            if (etiquetas.Any()) {
                List<ProdutoPromocao> promocoes = ProdutoPromocaoBLL.listJoinTabelaByListProdutoIde(etiquetas.Select(i => i.Produto.Ide).ToList());
                List<ProdutoPreco> precos = ProdutoPrecoBLL.list(etiquetas.Select(i => i.Produto.Ide).ToList());
                // Only products with a photo relation id are sent to the photo query. Products
                // without one end up with an empty Fotos list from the filter below.
                List<Foto> fotos = FotoBLL.listFotoPrincipal(etiquetas.Where(i => i.Produto.Foto__RelacionadoIde.isNotEmpty()).Select(i => i.Produto.Foto__RelacionadoIde).ToList()); ;

                foreach (var etiqueta in etiquetas) {
                    etiqueta.Produto.Promocao = promocoes.Where(i => i.Produto__Ide.Equals(etiqueta.Produto.Ide)).ToList();
                    etiqueta.Produto.Precos = precos.Where(i => i.Produto__Ide.Equals(etiqueta.Produto.Ide)).ToList();
                    etiqueta.Produto.Fotos = fotos.Where(j => j.RelacionadoIde.Equals(etiqueta.Produto.Foto__RelacionadoIde)).ToList();
                }
            }

            return etiquetas;
        }

        /// <summary>
        /// An empty id list returns a new empty list without querying.
        /// </summary>
        public static List<Etiqueta> listParaImpressaoByIdeWithPrecos(List<Guid> ideEtiquetas) {
            if (ideEtiquetas.isEmpty())
                return new List<Etiqueta>();

            EtiquetaDAL db = new();
            db.select = db.tbl.selectEtiquetaParaImpressao();
            db.join = db.tbl.joinEtiquetaParaImpressao();
            db.where = $"{SqlFilter.inForGuid(() => db.tbl.Ide, ideEtiquetas)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ProdutoGradeDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));

            return fillListEtiqueta(db.listJoinGerenciarEtiquetas());
        }

        /// <summary>
        /// Prepares movements for DAV printing. Each one gets its movement photos, or an empty list
        /// when photos are not allowed. Product photos are handled next, then order and delivery
        /// data are filled for each movement.
        /// </summary>
        public static void setupMovimentoForImpressao(List<Movimento> movimentos, bool allowGetFotos, bool loadFotoProduto) {
            foreach (Movimento m in movimentos) {
                if (allowGetFotos)
                    m.FotosMovimento = FotoBLL.list(m.Ide);
                else
                    m.FotosMovimento = new List<Foto>();

                // Product photos are reloaded only when at least one product has a photo relation
                // id but no photos yet. Each product is then loaded individually and the same list
                // is assigned to both FotoProdutosForDav and Produto.Fotos. When loading is
                // allowed but nothing is missing, existing photos stay as they are.
                if (loadFotoProduto && m.ProdutosOnlyEntradaSaida.Exists(i => i.Produto.Foto__RelacionadoIde.isNotEmpty() && i.Produto.Fotos.isEmpty())) {
                    var fotos = FotoBLL.listFotoPrincipal(m.ProdutosOnlyEntradaSaida.Select(i => i.Produto.Foto__RelacionadoIde).ToList());
                    m.ProdutosOnlyEntradaSaida.ForEach(i => i.FotoProdutosForDav = i.Produto.Fotos = FotoBLL.list(i.Produto.Foto__RelacionadoIde));

                } else if (!loadFotoProduto) {
                    // When product photos are off, both properties get an empty list.
                    m.ProdutosOnlyEntradaSaida.ForEach(i => i.FotoProdutosForDav = i.Produto.Fotos = new List<Foto>());
                }


                MovimentoProdutoEncomendaBLL.fillMovimentoProdutoEncomenda(m);
                MovimentoProdutoEntregaBLL.fillForPrintMovimentoProdutoEntrega(m);
            }
        }

        public static List<Etiqueta> listParaImpressaoByFuncionarioWithPrecos(Funcionario func) {
            EtiquetaDAL db = new EtiquetaDAL();
            db.select = db.tbl.selectEtiquetaParaImpressao();
            db.join = db.tbl.joinEtiquetaParaImpressao();
            db.where = SqlFilter.equal(() => db.tbl.FuncionarioDR.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.ProdutoDR.Status);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.FuncionarioDR.Ide), System.Data.SqlDbType.UniqueIdentifier, func.Ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.ProdutoGradeDR.Status), System.Data.SqlDbType.Int, Registro.Status.Todos.toInt()));

            return fillListEtiqueta(db.listJoinGerenciarEtiquetas());
        }


        #endregion

        /// <summary>
        /// Sets the product's six table prices and selected price, then adds it to lt. Without
        /// multiplosProdutos the same instance is added qtde times, so qtde 3 gives three
        /// references and three printed labels. With multiplosProdutos it is added once.
        /// </summary>
        static void setupProduto(Produto p, TabelaPreco tp1, TabelaPreco tp2, TabelaPreco tp3, TabelaPreco tp4, TabelaPreco tp5, TabelaPreco tp6, List<Produto> lt, bool multiplosProdutos, int qtde, Produto prodRelacionado = null, bool incluirPrecoEncarte = false) {
            p.SelectedTabela_Preco = tp1;

            // A related product receives the parent's already computed prices instead of its own,
            // so the parent must be passed through setupProduto first. printEtiquetaProdutos keeps
            // that order.
            if (prodRelacionado == null) { //Produto não possui produto relacionado.
                p.SelectedPreco = p.getPrecoTabela(false);
                p.Preco1 = p.getPrecoTabela(tp1, false);
                p.Preco2 = p.getPrecoTabela(tp2, false);
                p.Preco3 = p.getPrecoTabela(tp3, false);
                p.Preco4 = p.getPrecoTabela(tp4, false);
                p.Preco5 = p.getPrecoTabela(tp5, false);
                p.Preco6 = p.getPrecoTabela(tp6, false);
            } else { //Produto possui produto relacionado, então é setado os preços do relacionado.
                p.SelectedPreco = prodRelacionado.SelectedPreco;
                p.Preco1 = prodRelacionado.Preco1;
                p.Preco2 = prodRelacionado.Preco2;
                p.Preco3 = prodRelacionado.Preco3;
                p.Preco4 = prodRelacionado.Preco4;
                p.Preco5 = prodRelacionado.Preco5;
                p.Preco6 = prodRelacionado.Preco6;
            }

            // Promotion and wholesale values are applied after the base prices, so they can
            // replace them. Encarte values follow only when requested.
            ProdutoBLL.setValoresPromocaoAtacarejoDeMaiorQtde(p, tp1, tp2, tp3, tp4, tp5, tp6);

            if (incluirPrecoEncarte)
                ProdutoBLL.setValoresEncarte(p, tp1, tp2, tp3, tp4, tp5, tp6);

            if (!multiplosProdutos) {
                for (int a = 0; a < qtde; a++) {
                    lt.Add(p);
                }
            } else {
                lt.Add(p);
            }
        }

        #region Finalizacao/Gerar Etiqueta
        /// <summary>
        /// Inside one transaction, creates one label with quantity 1 per product for the logged-in
        /// user with no movement, and logs each one with its label id. The qtde, funcionario and
        /// movimentoIde arguments are not read. Any failure rolls back every label in the batch.
        /// </summary>
        public static void criarEtiquetas(List<Produto> listProdutos, int qtde, Funcionario funcionario, Guid movimentoIde) {
            try {
                PermissionValidatorBLL.valPermissao(Tela.Etiqueta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();

                listProdutos.ForEach(prod => {
                    var etiqueta = criaEtiqueta(prod, 1, Login.get.User, Guid.Empty);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Etiqueta.logGravou(prod.Codigo), Tela.Etiqueta, etiqueta.Ide);
                });


                DbHelper.instance.Commit();
            } catch (Exception err) {
                DbHelper.instance.Rollback();
                throw err;
            }
        }


        /// <summary>
        /// Like criarEtiquetas, but each label gets the given qtde and no log entry is written.
        /// </summary>
        public static void criarEtiquetasClassificao(List<Produto> listProdutos, int qtde, Funcionario funcionario, Guid movimentoIde) {
            try {
                PermissionValidatorBLL.valPermissao(Tela.Etiqueta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();

                listProdutos.ForEach(prod => {
                    criaEtiqueta(prod, qtde, Login.get.User, Guid.Empty);
                });

                DbHelper.instance.Commit();
            } catch (Exception err) {
                DbHelper.instance.Rollback();
                throw err;
            }
        }

        /// <summary>
        /// Prints product labels directly. Blank entries come first, then each product followed by
        /// its related products. The list is optionally sorted and bound to the deserialized
        /// report, and printing goes to nomeImpressora or, when that is empty, the default label
        /// printer. Passing lt lets a caller prepend its own entries.
        /// </summary>
        public static void printEtiquetaProdutos(List<Produto> loProdutos, int qtde, int branco, TabelaPreco tp1, TabelaPreco tp2, TabelaPreco tp3, TabelaPreco tp4, TabelaPreco tp5, TabelaPreco tp6, bool multiplosProdutos, EtiquetaReport etiqueta, List<Produto> lt = null, int ordem = 0, string nomeImpressora = null, bool incluirPrecoEncarte = false) {
            validPrintEtiquetas(qtde, etiqueta);

            var xtra = new XtraReport();
            xtra.fromByteArray(etiqueta.Report);

            if (lt == null)
                lt = new List<Produto>();

            // Each blank is a product with null Nome and Codigo, which prints as an empty label.
            if (branco.isGreaterThanZero()) {
                for (int a = 0; a < branco; a++) {
                    lt.Add(new Produto {
                        Nome = null,
                        Codigo = null
                    });
                }
            }


            foreach (var produto in loProdutos) {
                setupProduto(produto, tp1, tp2, tp3, tp4, tp5, tp6, lt, multiplosProdutos, qtde, null, incluirPrecoEncarte);

                if (produto.Relacionados.Any()) {
                    foreach (var prodRel in produto.Relacionados) {
                        setupProduto(prodRel, tp1, tp2, tp3, tp4, tp5, tp6, lt, multiplosProdutos, qtde, produto, incluirPrecoEncarte);
                    }
                }
            }

            // Sorting covers the whole list, blanks included, so a sort can move them away from
            // the start. Null keys sort first with the default comparer. Any other ordem keeps
            // insertion order.
            if (ordem.Equals(OrdemImpressaoEtiqueta.CodigoProduto.toInt())) {
                lt = lt.OrderBy(i => i.Codigo).ToList();
            } else if (ordem.Equals(OrdemImpressaoEtiqueta.Descricao.toInt())) {
                lt = lt.OrderBy(i => i.Nome).ToList();
            } else if (ordem.Equals(OrdemImpressaoEtiqueta.MaiorValor.toInt())) {
                lt = lt.OrderByDescending(i => i.Preco1).ToList();
            }

            xtra.DataSource = lt;

            var rpt = new ReportPrintTool(xtra);
            xtra.ShowPrintMarginsWarning = false;

            if (nomeImpressora.isEmpty())
                nomeImpressora = Impressoras.printLabel;

            rpt.Print(nomeImpressora);
        }

        #endregion

        #region Prints

        /// <summary>
        /// Prints movement labels. Blanks come first, then each movement repeated qtde times, so 2
        /// movements with qtde 3 and branco 1 produce 7 entries.
        /// </summary>
        public static void printEtiquetaMovimentos(List<Movimento> lo, int qtde, int branco, EtiquetaReport etiqueta) {
            validPrintEtiquetas(qtde, etiqueta);

            var xtra = new XtraReport();
            xtra.fromByteArray(etiqueta.Report);

            var mov = new List<Movimento>();

            if (branco.isGreaterThanZero()) {
                for (int a = 0; a < branco; a++)
                    mov.Add(new Movimento());
            }

            foreach (var m in lo) {
                // A zero Id means the numeric id was not loaded. It is fetched by Ide so the label
                // can show it.
                if (m.Id.isZero())
                    m.Id = MovimentoBLL.getIdMovimento(m.Ide);

                for (int x = 0; x < qtde; x++) {
                    mov.Add(m);
                }
            }


            xtra.DataSource = mov;

            var rpt = new ReportPrintTool(xtra);

            if (etiqueta.PreVisualizar)
                rpt.ShowPreviewDialog();
            else {
                xtra.ShowPrintMarginsWarning = false;
                rpt.Print(Impressoras.printLabel);
            }

            // The DAV print date is recorded for every movement on both paths, including when only
            // a preview was shown.
            foreach (var movimento in lo)
                MovimentoBLL.setImpressaoDavData(movimento);
        }

        /// <summary>
        /// Prints one NF-e layout for a movement, after loading the branch logo so the report can
        /// show it.
        /// </summary>
        public static void printLayoutNFe(Movimento lo, EtiquetaReport etiqueta) {
            var xtra = new XtraReport();
            xtra.fromByteArray(etiqueta.Report);
            lo.Filial.Logo = Filial_FotoBLL.getLogo(lo.Filial.Codigo);

            xtra.DataSource = new List<Movimento>() { lo };

            // Notes that are neither authorized nor in contingency get a watermark added after the
            // pages are generated. The note's situation is passed so a denied note shows its own
            // text.
            if (!lo.Dados_NFe.isAutorizada() && !lo.Dados_NFe.isContingencia()) {
                xtra.AfterPrint += new System.EventHandler((object sender, System.EventArgs e) => Report_AfterPrint(sender, e, lo.Movimento_NFe__getNFe_Situacao));
            }

            var rpt = new ReportPrintTool(xtra);

            if (etiqueta.PreVisualizar)
                rpt.ShowPreviewDialog();
            else {
                xtra.ShowPrintMarginsWarning = false;
                rpt.Print(Impressoras.printLabel);
            }
        }

        /// <summary>
        /// Returns the bound report without printing, so the caller decides between preview and
        /// print. An empty account list or an unset layout id throws before the report is
        /// deserialized.
        /// </summary>
        public static XtraReport printLayoutCarne(List<Financeiro_Conta> listaFinanceiroConta, EtiquetaReport etiqueta) {
            if (listaFinanceiroConta.isEmpty())
                throw new ExceptionFP("Não existe Parcelado em aberto no movimento para impressão do carnê.");

            if (etiqueta.Ide.isEmpty())
                throw new ExceptionFP("Sem modelo de etiqueta configurado");

            var xtra = new XtraReport();
            xtra.fromByteArray(etiqueta.Report);
            // Logos for all branches are fetched in one call and matched by branch code. A branch
            // with no logo gets null from FirstOrDefault.
            var logo = Filial_FotoBLL.listLogoFilialByCodigo(listaFinanceiroConta.Select(filial => filial.Filial.Codigo).ToList());
            foreach (var financeiroConta in listaFinanceiroConta) {
                financeiroConta.Filial.Logo = logo
                                              .Where(filial => filial.Filial.Equals(financeiroConta.Filial.Codigo))
                                              .Select(campo => campo.Foto)
                                              .FirstOrDefault();
            }

            xtra.DataSource = listaFinanceiroConta;
            return xtra;
        }

        #endregion

        #region NFe
        /// <summary>
        /// The default text marks the document as a preview with no fiscal value. The Denegada
        /// situation replaces it, and any other value keeps the default.
        /// </summary>
        public static Watermark CriarMarcaDagua(string situacaoNota = "") {
            var watermark = new Watermark();
            watermark.Text = "Pré-visualização " + Environment.NewLine + " Sem valor fiscal";

            if (situacaoNota.Equals(Movimento_NFe.SITUACAO.Denegada.ToString()))
                watermark.Text = "NF-e Denegada";

            watermark.TextDirection = DirectionMode.ForwardDiagonal;
            watermark.Font = new System.Drawing.Font("Calibri", 60, System.Drawing.FontStyle.Bold);
            watermark.ForeColor = System.Drawing.Color.Black;
            watermark.TextTransparency = 180;
            watermark.ShowBehind = true;

            return watermark;
        }

        /// <summary>
        /// Meant for XtraReport.AfterPrint, so sender must be an XtraReport. Runs after the pages
        /// exist and stamps the watermark on each one.
        /// </summary>
        public static void Report_AfterPrint(object sender, EventArgs e, string situacao = "") {
            XtraReport report = (XtraReport)sender;
            var marcaDagua = CriarMarcaDagua(situacao);

            for (int i = 0; i < report.Pages.Count; i++)
                report.Pages[i].AssignWatermark(marcaDagua);
        }
        #endregion


        #region Valid

        /// <summary>
        /// Shared guard for label prints: quantity must be at least 1, and a template with a
        /// non-empty Ide must be given.
        /// </summary>
        public static void validPrintEtiquetas(int qtde, EtiquetaReport etiqueta) {
            if (qtde.isLessThanEqualToZero())
                throw new ExceptionFP("A quantidade deve ser superior a zero.");

            if (etiqueta == null || etiqueta.Ide.isEmpty())
                throw new ExceptionFP("Sem modelo de etiqueta configurado");
        }


        /// <summary>
        /// Agendar impressão de etiqueta
        /// </summary>
        public static void agendarImpressoes(List<Produto> loProdutos, int qtde, Funcionario funcionario = null) {
            // A missing employee, or one with an empty Ide, falls back to a copy of the logged-in
            // user.
            if (funcionario == null || funcionario.Ide.isEmpty())
                funcionario = Login.get.copyUser;

            // The permission is checked once before the loop. No transaction is opened here, and
            // each label is saved and logged as soon as it is created.
            PermissionValidatorBLL.valPermissao(Tela.Etiqueta, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            foreach (var prod in loProdutos) {
                var etiqueta = criaEtiqueta(prod, qtde, funcionario, Guid.Empty);
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Etiqueta.logGravou(prod.Codigo), Tela.Etiqueta, etiqueta.Ide);
            }
        }



        #endregion
    }
}
