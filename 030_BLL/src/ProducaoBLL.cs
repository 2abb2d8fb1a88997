/*
 * Holds the business rules for production orders and disassembly ("desagregação") records, which
 * share one Producao table. Validation methods throw ExceptionFP to stop an action, and the save
 * methods generate an Ide when empty and use valNotExists to choose insert or update.
 * efetivarTransaction posts a production and efetivarDesagregacao posts a disassembly, each inside
 * a DbHelper.instance transaction. Each writes Movimento records, adjusts stock and then marks the
 * Producao as Efetivado. From then on isEfetivado blocks edits, additions and deletion. Login.get
 * supplies the current branch, user, price table and bridge flags that filters and new records
 * depend on.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using Entity.Sped.ViewModel;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Status = Util.Enumerators.Registro.Status;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Every member is static and builds its own ProducaoDAL, filling field, where and param before
    /// running a single command. The only state carried between calls is Login.get and the
    /// transaction opened on DbHelper.instance.
    /// </summary>
    public class ProducaoBLL
    {
        /// <summary>
        /// The checks run in a fixed order and the first failure throws: product code, ingredient
        /// list, posted state in the database, quantities, dates, and finally the Gravar
        /// permission. A data problem is therefore reported before a missing permission.
        /// </summary>
        public static void isValid(Producao obj, bool skipValInsumos = false, bool skipValEfetivacao = false)
        {
            if (obj.Produto == null || obj.Produto.Codigo.isEmpty())
                throw new ExceptionFP("O código do produto a produzir é obrigatório");

            // The "at least one ingredient" rule is waived during a sync-bridge run or when
            // skipValInsumos is set, as del does when it soft-deletes a header without loading its
            // lines.
            if (!Login.get.IsSyncBridge && !obj.ProducaoProduto.Any() && !skipValInsumos)
                throw new ExceptionFP("É necessário informar ao menos um insumo para a produção");

            // Skipping the posted-state check is how the posting flows save a record that they
            // have just validated or are about to mark as posted.
            if (!skipValEfetivacao) isEfetivado(obj);

            if (obj.Qtde.isLessThanEqualToZero())
                throw new ExceptionFP("A quantidade a fabricar é obrigatória");

            // Produced quantity is required only when isFabricacao is true; for a disassembly only
            // Qtde must be positive.
            if (obj.isFabricacao() && obj.QtdeProduzida.isLessThanEqualToZero())
                throw new ExceptionFP("A quantidade produzida é obrigatória");

            // An unset validity date (the default date) skips the comparison, so records without a
            // validity date always pass.
            if (obj.DataValidade.isNotDefaultDate() && obj.DataProducao > obj.DataValidade)
                throw new ExceptionFP("A data de produção não pode ser maior que a data de validade");

            PermissionValidatorBLL.valPermissao(Tela.OrdemProducao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
        }

        /// <summary>
        /// Reads the stored Efetivado flag for producao.Ide rather than the in-memory flag. A
        /// posting done elsewhere is therefore still caught, and the check costs one scalar query
        /// per call.
        /// </summary>
        public static void isEfetivado(Producao producao)
        {
            ProducaoDAL db = new ProducaoDAL();

            // Only the Efetivado column is selected, so execScalarBool returns just that flag for
            // the row matched by Ide.
            db.field = SqlField.onlyField(() => db.tbl.Efetivado) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, producao.Ide)
            };

            if (db.execScalarBool()) throw new ExceptionFP("A fabricação não pode ser alterada pois já foi efetivada");
        }

        /// <summary>
        /// Guards adding an ingredient line. The database posted-state check comes first, so no
        /// other validation runs on a posted record.
        /// </summary>
        public static void validAddInsumo(Producao obj, Produto produto, Produto insumo, decimal qtde, decimal custo)
        {
            isEfetivado(obj);

            if (insumo == null || insumo.Codigo.isEmpty()) throw new ExceptionFP("O insumo é obrigatório");

            // Codes are compared with Equals, so a null produto.Codigo throws a
            // NullReferenceException rather than an ExceptionFP.
            if (produto.Codigo.Equals(insumo.Codigo))
                throw new ExceptionFP("Não é possível lançar o produto a desagregar como insumo dele mesmo");

            // A manufactured ingredient is accepted only if its composition config lowers stock by
            // production order. Its quantity is not checked here, while a bought ingredient must
            // have a positive qtde.
            if (insumo.Fabricado)
            {
                var configEntrada = ProdutoComposicaoBLL.getLightByProduto(insumo);

                if (!configEntrada.BaixarEstoque)
                    throw new ExceptionFP("Só é possível incluir produtos fabricados que possuem baixa por ordem de produção");
            }
            else
            {
                if (qtde <= 0)
                    throw new ExceptionFP("A quantidade é obrigatória");
            }

            // The cost is a percentage of the total, so it must be above zero; the 100% ceiling is
            // enforced later by validTotalPercentualCustoProducao.
            if (custo.isLessThanEqualToZero())
                throw new ExceptionFP("O percentual do custo é obrigatório");
        }

        public static void validaAddInsumoPerda(Producao obj, Produto produto, Produto perda, decimal qtde, decimal custo)
        {
            // Unlike validAddInsumo, this checks the in-memory Efetivado flag and makes no
            // database query.
            if (obj.Efetivado) throw new ExceptionFP("A fabricação não pode ser alterada pois já foi efetivada");

            if (perda == null || perda.Codigo.isEmpty()) throw new ExceptionFP("O insumo é obrigatório");

            if (produto.Codigo.Equals(perda.Codigo))
                throw new ExceptionFP("Não é possível lançar o produto da desagregação como perda dele mesmo.");

            if (qtde <= 0) throw new ExceptionFP("A quantidade é obrigatória");

            if (custo.isLessThanEqualToZero())
                throw new ExceptionFP("O percentual do custo é obrigatório");
        }

        /// <summary>
        /// Posting requires a record that is not yet posted and has already been saved. The
        /// posted-state query runs before the empty-Ide test.
        /// </summary>
        public static void isValidEfetivar(Producao obj)
        {
            isEfetivado(obj);

            if (obj.Ide.isEmpty()) throw new ExceptionFP("É necessário salvar uma fabricação antes de efetivá-la");
        }

        public static void isValidForPrint(Producao obj)
        {
            // The null test short-circuits, so obj.Produto is read only for a non-null production.
            if (obj == null || obj.Produto.Codigo.isEmpty())
                throw new ExceptionFP("Selecione uma desagregação para impressão");
        }

        /// <summary>
        /// Returns true when no row with obj.Ide exists, whatever its Status. The save methods use
        /// this to choose between insert and update.
        /// </summary>
        public static bool valNotExists(Producao obj)
        {
            ProducaoDAL db = new ProducaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        private static void isValidDelete(Producao obj)
        {
            isEfetivado(obj);
        }

        /// <summary>
        /// Qtde on active lines is treated as a percentage of the disassembled product. The check
        /// is the current sum plus the increment against 100. For example, 60 + 30 = 90 passes and
        /// 60 + 50 = 110 throws. A negative increment (a reduction) passes whenever the current sum
        /// is at most 100.
        /// </summary>
        public static void validTotalPercentualProducao(Producao obj, decimal qtdeToAdd)
        {
            if ((obj.ItensAtivos.Sum(i => i.Qtde) + qtdeToAdd) > 100)
                throw new ExceptionFP("Limite do percentual da desagregação (100%) foi ultrapassado.");
        }

        /// <summary>
        /// Same ceiling as validTotalPercentualProducao but over CustoPercentual. For example,
        /// lines at 70% cost plus 40 more gives 110 and throws.
        /// </summary>
        public static void validTotalPercentualCustoProducao(Producao obj, decimal qtdeToAdd)
        {
            if ((obj.ItensAtivos.Sum(i => i.CustoPercentual) + qtdeToAdd) > 100)
                throw new ExceptionFP("Limite do percentual de custo da desagregação (100%) foi ultrapassado.");
        }

        public static void isValidProducaoFilial(Producao producao)
        {
            // A Filial__Codigo of zero means no branch is set and the check is skipped; otherwise
            // the record must belong to the logged-in branch.
            if (producao.Filial__Codigo.isNotZero() && !Login.get.Filial.Codigo.Equals(producao.Filial__Codigo))
            {
                throw new ExceptionFP("Produção não pertence a filial logada.");
            }
        }

        #region Save
        /// <summary>
        /// Validates the record, then fills in the sequence and Ide, stamps DataAlteracao and
        /// writes only the header row; lines are saved separately.
        /// </summary>
        public static void saveOnlyProducao(Producao obj, bool skipValInsumos = false, bool skipValEfetivacao = false)
        {
            isValid(obj, skipValInsumos, skipValEfetivacao);

            // A sequence is taken from the branch's counter only when none is set, so re-saving
            // never consumes a new number.
            if (obj.Sequencia.isZero())
                obj.Sequencia = FilialBLL.upLastSequencia(obj.Filial__Codigo);

            // The Ide must exist before valNotExists runs, because a new record with an empty key
            // would otherwise be looked up by Guid.Empty.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // During a sync-bridge run the incoming DataAlteracao is kept. Local saves stamp the
            // current time, which is what listAllBridge filters on.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            var db = new ProducaoDAL();
            if (ProducaoBLL.valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Header and lines are saved together; any exception rolls back both and is rethrown to
        /// the caller.
        /// </summary>
        public static void saveTransaction(Producao obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // The header goes first because saveProducaoProduto copies producao.Ide, generated
                // in saveOnlyProducao for new records, into every line.
                saveOnlyProducao(obj);
                saveProducaoProduto(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        private static void saveProducaoProduto(Producao producao)
        {
            // Before each line is saved, its foreign keys are refreshed from the header and from
            // the line's Produto, so lines built in memory need only Produto set.
            foreach (var item in producao.ProducaoProduto)
            {
                item.Producao__Ide = producao.Ide;
                item.ProducaoProduto__Codigo = item.Produto.Codigo;
                item.Produto__Ide = item.Produto.Ide;
                ProducaoProdutoBLL.save(item);
            }
        }
        #endregion

        /// <summary>
        /// Repoints every production whose Produto__Ide equals ideAntigo to ideNovo, deleted rows
        /// included. The "old" suffix gives the WHERE value its own parameter name, because both
        /// values target the same column.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            ProducaoDAL db = new ProducaoDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
            };

            db.updateField();
        }

        /// <summary>
        /// The only Funcionario reference handled on this table is EfetivadoPor__Ide.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            updateEfetivado_Por__Ide(ideAntigo, ideNovo);
        }


        /// <summary>
        /// Same set-new-where-old update as updateProdutoIde, applied to the column that records
        /// who posted the production.
        /// </summary>
        public static void updateEfetivado_Por__Ide(Guid ideAntigo, Guid ideNovo)
        {
            ProducaoDAL db = new ProducaoDAL();

            db.field = SqlFilter.equalOnlyField(() => db.tbl.EfetivadoPor__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.EfetivadoPor__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoPor__Ide), System.Data.SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoPor__Ide, "old"), System.Data.SqlDbType.UniqueIdentifier, ideAntigo)
            };

            db.updateField();
        }

        /// <summary>
        /// Writes each active line's calculated unit cost as its product's standard cost, then
        /// replaces the caller's reference with a fresh read so the reloaded product prices are
        /// visible. The record must be saved first.
        /// </summary>
        public static void gravarCustoProdutoFinal(ref Producao obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("É necessário gravar a desagregação");

            // Products are updated in the order of ItensAtivos; if two lines share a product, the
            // last line's cost stays.
            foreach (var item in obj.ItensAtivos)
                ProdutoPrecoBLL.atualizaCustoPadrao(item.Produto, item.getCustoUnitCalculado);

            obj = ProducaoBLL.get(obj.Ide);
        }

        /// <summary>
        /// Sets the disassembled product's standard cost to the unit cost custoTotal / qtde. For
        /// example, 500 / 10 gives 50. A qtde of zero makes the decimal division throw
        /// DivideByZeroException.
        /// </summary>
        public static void gravarCustoDesagregacao(ref Producao obj, decimal custoTotal, decimal qtde)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("É necessário gravar a desagregação");

            ProdutoPrecoBLL.atualizaCustoPadrao(obj.Produto, custoTotal / qtde);

            obj = ProducaoBLL.get(obj.Ide);
            // After the reload, Desagregacao__Custo is set on the in-memory lines only; nothing
            // here writes it to the database.
            foreach (var item in obj.ItensAtivos) item.Desagregacao__Custo = custoTotal;
        }

        #region Get
        /// <summary>
        /// Deletes a production and its lines in one transaction, after checking that it is not
        /// posted and that the user may delete. With the bridge on, the header is kept and marked
        /// Apagado instead of being removed.
        /// </summary>
        public static void del(Guid ide)
        {
            try
            {
                ProducaoDAL db = new ProducaoDAL();
                // getHeaderProducao skips rows already marked Apagado. The posted check reads the
                // database by Ide, so a record that is not found carries no Ide into that query.
                ProducaoBLL.isValidDelete(getHeaderProducao(ide));

                PermissionValidatorBLL.valPermissao(Tela.OrdemProducao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();

                // The log entry is written inside the transaction, so a failed delete also rolls
                // back its log line.
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.OrdemProducao.logApagou(ide.ToString()), Tela.OrdemProducao);

                // Without the bridge the row is physically deleted; with it the row survives with
                // Status Apagado, so it still falls inside listAllBridge's date range.
                if (!Login.get.BridgeOn)
                {
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide)
                    };
                    db.del();
                }
                else
                {
                    var producao = getHeaderProducao(ide);
                    producao.Status = Status.Apagado.toInt();
                    // skipValInsumos is true because the header read has no lines loaded. The save
                    // also stamps DataAlteracao unless this is a sync-bridge run.
                    saveOnlyProducao(producao, true);
                }

                // Lines are removed through ProducaoProdutoBLL in both branches.
                ProducaoProdutoBLL.delByProducao(ide);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// An empty ide returns a new, empty Producao without querying. Otherwise the header is
        /// read joined to its product, excluding Apagado rows, and then completed by fill.
        /// </summary>
        public static Producao get(Guid ide)
        {
            ProducaoDAL db = new ProducaoDAL();
            Producao obj = new Producao();

            if (ide.isNotEmpty())
            {
                db.select = db.tbl.allFieldsForJoinProduto();
                db.join = db.tbl.joinForJoinProduto();

                // Status is filtered with notEqual against the Apagado value, so every status
                // except deleted is returned.
                db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt())
                };

                // When no row matches, fill receives a record with an empty Ide and returns it
                // without loading any lines.
                obj = fill(db.getJoin());
            }

            return obj;
        }

        /// <summary>
        /// Same read as get, but the record is looked up by the Movimento created when a production
        /// was posted (efetivarTransaction sets Movimento__Ide).
        /// </summary>
        public static Producao getByMovimento(Guid ideMovimento)
        {
            ProducaoDAL db = new ProducaoDAL();
            Producao obj = new Producao();

            if (ideMovimento.isNotEmpty())
            {
                db.select = db.tbl.allFieldsForJoinProduto();
                db.join = db.tbl.joinForJoinProduto();

                db.where = SqlFilter.equal(() => db.tbl.Movimento__Ide) + @" AND 
                              " + SqlFilter.notEqual(() => db.tbl.Status);
                db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, ideMovimento),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt())
                };

                obj = fill(db.getJoin());
            }

            return obj;
        }

        /// <summary>
        /// Traz apenas o header da produção. Não inclui produto nem demais dados
        /// da produção
        /// </summary>
        /// <param name="ide"></param>
        /// <returns></returns>
        public static Producao getHeaderProducao(Guid ide)
        {
            // No select or join is set, so the read brings only the production table's own
            // columns, with no product data or lines.
            ProducaoDAL db = new ProducaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Completes a header already read from the database. A record with an empty Ide, meaning
        /// none was found, is returned untouched.
        /// </summary>
        private static Producao fill(Producao obj)
        {
            if (obj.Ide.isNotEmpty())
            {
                obj.ProducaoProduto = ProducaoProdutoBLL.listJoinByProducao(obj.Ide);
                // Only the main product's prices are loaded; the line products come from
                // listJoinByProducao.
                obj.Produto.Precos = ProdutoPrecoBLL.list(new List<Guid>() { obj.Produto.Ide }).ToList();

                // For a disassembly, the derived quantities on the final-product lines are
                // recomputed after the lines are loaded, since they depend on both header and
                // lines.
                if (obj.Tipo.Equals(ProdutoComposicao.TIPO.DESAGREGACAO.toInt()))
                    obj.updateDesagregacaoQtdeNosProdutosFinais();

                // Each of the three linked movements is loaded only when its Ide is set, even if
                // that movement was deleted. Its Operacao is then replaced by the full record
                // looked up by code.
                if(obj.MovimentoDesagregado.Ide.isNotEmpty())
                {
                    obj.MovimentoDesagregado = MovimentoBLL.getOnlyMovimentoMesmoApagado(obj.MovimentoDesagregado.Ide);
                    obj.MovimentoDesagregado.Operacao = OperacaoBLL.get(obj.MovimentoDesagregado.Operacao.Codigo);
                }

                if (obj.MovimentoSubprodutos.Ide.isNotEmpty())
                {
                    obj.MovimentoSubprodutos = MovimentoBLL.getOnlyMovimentoMesmoApagado(obj.MovimentoSubprodutos.Ide);
                    obj.MovimentoSubprodutos.Operacao = OperacaoBLL.get(obj.MovimentoSubprodutos.Operacao.Codigo);
                }

                if (obj.MovimentoPerda.Ide.isNotEmpty())
                {
                    obj.MovimentoPerda = MovimentoBLL.getOnlyMovimentoMesmoApagado(obj.MovimentoPerda.Ide);
                    obj.MovimentoPerda.Operacao = OperacaoBLL.get(obj.MovimentoPerda.Operacao.Codigo);
                }
            }
            
            return obj;
        }

        /// <summary>
        /// Returns every production changed inside the bridge's sync date range. The WHERE has no
        /// Status term, so rows marked Apagado are included.
        /// </summary>
        public static List<Producao> listAllBridge()
        {
            var db = new ProducaoDAL();

            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        /// <summary>
        /// Returns productions of one type for the logged-in branch, for the SPED report, with
        /// their lines attached. Unposted records are matched by DataProducao and posted ones by
        /// EfetivadoData.
        /// </summary>
        public static List<ProducaoSpedViewModel> listAllByDataProducaoWithInsumosForSped(
            DateRangeVr dateRange, int tipoProducao)
        {
            ProducaoDAL db = new ProducaoDAL();
            
            db.select = db.tbl.selectCompleteForSped();
            db.join = db.tbl.joinForSped();

            // Both Efetivado terms share the single true parameter: notEqual selects unposted rows
            // dated by production, and equal selects posted rows dated by posting.
            db.where = SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                            " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                            ((" + SqlFilter.notEqual(() => db.tbl.Efetivado) + " AND " + SqlFilter.between(() => db.tbl.DataProducao) + @") OR
                            (" + SqlFilter.equal(() => db.tbl.Efetivado) + " AND " + SqlFilter.between(() => db.tbl.EfetivadoData) + @")) AND
                            " + SqlFilter.equal(() => db.tbl.Filial__Codigo);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, tipoProducao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataProducao, "IN"), System.Data.SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataProducao, "FN"), System.Data.SqlDbType.DateTime, dateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoData, "IN"), System.Data.SqlDbType.DateTime, dateRange.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoData, "FN"), System.Data.SqlDbType.DateTime, dateRange.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt())
            };

            // The headers come from one query and all of their lines from a second query over the
            // list of Ides. This makes two round trips however many productions match.
            var producoes = db.listJoin<ProducaoSpedViewModel>(db.tbl.buildIndexJoinForSped, db.tbl.fillJoinForSped);
            var insumos = ProducaoProdutoBLL.listByProducaoListIdeForSped(producoes.Select(i => i.Ide).ToList());
            
            foreach (var producao in producoes)
            {
                // Lines are matched to their header in memory by Producao__Ide. A production with
                // no lines gets an empty list.
                producao.ProducaoProduto = insumos.Where(i => i.Producao__Ide.Equals(producao.Ide)).ToList();
            }

            return producoes;
        }

        /// <summary>
        /// Pages through productions of one type in the current branch, excluding deleted rows and
        /// rows whose Ide is Guid.Empty. The page size is the user's Linhas setting.
        /// </summary>
        public static List<Producao> list(string search_criteria, Producao.TIPO tipo, string order_by = "", int skip = 0)
        {
            ProducaoDAL db = new ProducaoDAL();

            db.select = db.tbl.allFieldsForJoinProduto();
            db.join = db.tbl.joinForJoinProduto();

            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + @" AND 
                            " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                            " + SqlFilter.equal(() => db.tbl.Filial__Codigo);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, tipo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)
            };

            db.skip = skip;
            db.take = Login.get.User.Linhas;
            // A caller-supplied order_by is used as given; otherwise results are sorted by product
            // name ascending.
            db.orderby = !order_by.isEmpty() ? order_by : SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome) ?? "";

            if (search_criteria.isNotEmpty())
            {
                // A leading "*" switches to multi-word search. The text is upper-cased, the first
                // star removed and the rest split on "*". For example, "*bolo*milho" becomes
                // ["BOLO", "MILHO"], and each part is matched with likeAll against name, code and
                // both manufacturer codes.
                if (search_criteria.StartsWith("*"))
                {
                    List<string> parts = search_criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where = db.where + " AND ((" + SqlFilter.likeAll(() => db.tbl.ProdutoDR.Nome, parts) + @")
                                 OR (" + SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo, parts) + @")
                                 OR (" + SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_Fabricante1, parts) + @")
                                 OR (" + SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo_Fabricante2, parts) + "))";
                }
                else
                {
                    // Without a star, the text is a prefix match: "ABC" becomes "ABC%" and is
                    // tested against product name, code and both manufacturer codes, any one
                    // sufficing.
                    db.where = db.where + " AND ((" + SqlFilter.like(() => db.tbl.ProdutoDR.Nome) + @")
                                 OR (" + SqlFilter.like(() => db.tbl.ProdutoDR.Codigo) + @")
                                 OR (" + SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_Fabricante1) + @")
                                 OR (" + SqlFilter.like(() => db.tbl.ProdutoDR.Codigo_Fabricante2) + "))";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            return db.listJoinOrderByPagination();
        }

        /// <summary>
        /// Maps an entity property name used by a grid column to the joined table.column it sorts
        /// by. Any other name is returned unchanged.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            var tbl = new DAL.DataRecords.ProducaoDR();

            if (field.Equals(SqlField.onlyField(() => new Producao().Produto__CodigoPadraoFilial)))
                return SqlField.tableAndField(() => tbl.ProdutoDR.Codigo);
            else if (field.Equals(SqlField.onlyField(() => new Producao().Produto__Nome)))
                return SqlField.tableAndField(() => tbl.ProdutoDR.Nome);
            else if (field.Equals(SqlField.onlyField(() => new Producao().getQtde)))
                return SqlField.tableAndField(() => tbl.Qtde);
            else if (field.Equals(SqlField.onlyField(() => new Producao().getDataValidade)))
                return SqlField.tableAndField(() => tbl.DataValidade);

            return field;
        }

        /// <summary>
        /// An empty list returns at once with no query. The Ides are placed in an IN filter, and
        /// deleted rows are left out.
        /// </summary>
        public static List<Producao> listProducaoByIdes(List<Guid> ideListProducao)
        {
            if (ideListProducao.isEmpty()) return new List<Producao>();

            var db = new ProducaoDAL();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListProducao) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt())
            };

            return db.list();
        }
        #endregion

        /// <summary>
        /// Adiciona um insumo ou adiciona a quantidade informada ao insumo
        /// caso o mesmo já exista na coleção.
        /// </summary>
        /// <param name="producao">Produção que será adicionado os insumos</param>
        /// <param name="produto">Produto que será desagregado</param>
        /// <param name="insumo">Insumo que será adicionado</param>
        /// <param name="qtdeDesagregacao">Qtde lançada na desagregação</param>
        /// <param name="qtde">Qtde</param>
        /// <param name="custo">Percentual do Custo</param>
        /// <param name="incrementarQtde">
        /// Se true, ao adicionar um insumo já existente, será adicionado a qtde
        /// informada ao insumo. Se false, a qtde do insumo existente será substituída
        /// pela qtde informada
        /// </param>
        public static void addInsumo(Producao producao, Produto produto, Produto insumo, decimal qtdeDesagregacao, decimal qtde, decimal custo, bool incrementarQtde)
        {
            // Only the quantity of a product already in the insumo list changes. custo is
            // validated but not written to that line, unlike addInsumoPerda.
            validAddInsumo(producao, produto, insumo, qtde, custo);

            // Lines are matched by Produto.Ide, so the same product added twice merges into one
            // line.
            if (producao.InsumoOnly.Exists(i => i.Produto.Ide.Equals(insumo.Ide)))
            {
                var insumoTemp = producao.InsumoOnly.Where(i => i.Produto.Ide.Equals(insumo.Ide)).FirstOrDefault();
                ProducaoBLL.calculaQtdeInsumo(producao, insumoTemp, qtde, incrementarQtde);
            }
            else ProducaoBLL.addNewInsumo(
                        producao, produto, insumo, qtdeDesagregacao, qtde, custo, ProducaoProduto.TIPO.INSUMO);
        }

        public static void addInsumoPerda(
                Producao producao, Produto produto, Produto perda, decimal qtdeDesagregacao, decimal qtde, decimal custo, bool incrementarQtde)
        {
            // Loss lines follow the same merge rule as ingredients. For an existing line, the cost
            // change is first checked against the 100% cost ceiling as a delta, then written.
            validaAddInsumoPerda(producao, produto, perda, qtde, custo);

            if (producao.PerdaOnly.Exists(i => i.Produto.Ide.Equals(perda.Ide)))
            {
                var insumoTemp = producao.PerdaOnly.Where(i => i.Produto.Ide.Equals(perda.Ide)).FirstOrDefault();
                // The delta excludes the line's own old share. For example, total cost 90 with
                // this line at 20, set to 30, checks 90 + 10 = 100 and passes.
                ProducaoBLL.validTotalPercentualCustoProducao(producao, custo - insumoTemp.CustoPercentual);
                insumoTemp.CustoPercentual = custo;
                ProducaoBLL.calculaQtdeInsumo(producao, insumoTemp, qtde, incrementarQtde);
            }
            else ProducaoBLL.addNewInsumo(
                        producao, produto, perda, qtdeDesagregacao, qtde, custo, ProducaoProduto.TIPO.PERDA);
        }

        /// <summary>
        /// Updates one existing line's quantity, validating the 100% ceiling before assigning, so a
        /// throw leaves the quantity unchanged.
        /// </summary>
        private static void calculaQtdeInsumo(Producao producao, ProducaoProduto insumo, decimal qtde, bool incrementarQtde)
        {
            if (incrementarQtde)
            {
                // When incrementing, only the added amount is validated. For example, with a total
                // of 80 and this line at 30, adding 20 checks 100 and the line becomes 50.
                decimal qtdeTemp = qtde + insumo.Qtde;
                ProducaoBLL.validTotalPercentualProducao(producao, qtde);
                insumo.Qtde = qtdeTemp;
            }
            else
            {
                // When replacing, the delta is validated. For example, with a total of 70 and this
                // line at 20, setting 50 checks 70 + 30 = 100 and passes, while 51 checks 101 and
                // throws.
                ProducaoBLL.validTotalPercentualProducao(producao, qtde - insumo.Qtde);
                insumo.Qtde = qtde;
            }
        }

        /// <summary>
        /// Both percentage ceilings are checked before the line is created, so a rejected line is
        /// never added to the collection.
        /// </summary>
        private static void addNewInsumo(
            Producao producao, Produto produto, Produto insumo, decimal qtdeDesagregacao, decimal qtde, decimal custoPercentual, ProducaoProduto.TIPO producaoTipo)
        {
            ProducaoBLL.validTotalPercentualProducao(producao, qtde);
            ProducaoBLL.validTotalPercentualCustoProducao(producao, custoPercentual);

            // Ingredient and loss lines take their Linha from separate counters on the production,
            // and Tipo is stored as the enum's description string.
            var newInsumo = new ProducaoProduto()
            {
                Desagregacao__Qtde = qtdeDesagregacao,
                Produto = insumo,
                Qtde = qtde,
                CustoPercentual = custoPercentual,
                Tipo = producaoTipo.toStringDescription(),
                Linha = (producaoTipo.Equals(ProducaoProduto.TIPO.INSUMO)) ? producao.getNextLinhaInsumo() : producao.getNextLinhaPerda()
            };
            producao.AddInsumo(newInsumo);
        }

        #region movimentação de ordem de fabricação
        /// <summary>
        /// Unlike saveOnlyProducao, this assigns no sequence and skips the stored posted-state
        /// check. That lets efetivarTransaction write the record it has just marked as posted.
        /// </summary>
        public static void save(Producao obj)
        {
            // The Ide is generated before validation, so a new record reaches valNotExists with a
            // real key.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            ProducaoBLL.isValid(obj, false, true);

            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            var db = new ProducaoDAL();
            if (ProducaoBLL.valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Posts a production order. The record must already be saved and not posted; its header
        /// and lines are then saved, a production movement is created and stock is adjusted, all in
        /// one transaction. Returns the saved movement.
        /// </summary>
        public static Movimento efetivarTransaction(Producao producao)
        {
            try
            {
                // Validation runs before BeginTransaction, so its queries are not part of the
                // transaction.
                isValidEfetivar(producao);

                DbHelper.instance.BeginTransaction();

                saveOnlyProducao(producao);
                saveProducaoProduto(producao);

                // The movement reuses the production's sequence, so both share one number.
                Movimento movimento = new Movimento();
                movimento.Ide = Guid.NewGuid();
                movimento.Filial__Codigo = producao.Filial__Codigo;
                movimento.Sequencia = producao.Sequencia;
                movimento.Tipo = Movimento.TIPO_MOVIMENTO.Producao.toStringDescription();
                movimento.Tipo_Operacao = Operacao.TIPO.PRODUCAO.toStringDescription();
                movimento.Operador = Login.get.User;
                movimento.Vendedor = Login.get.User;
                movimento.Efetivado = true;
                movimento.Efetivado_Data = DateTime.Now.Date;
                movimento.Funcionario_Efetivacao = Login.get.copyUser;
                // The long flag list is passed positionally to MovimentoBLL.save and its meaning
                // is defined there. The returned instance replaces the local one before stock is
                // adjusted.
                movimento = MovimentoBLL.save(movimento, true, false, true, Movimento.LIBERAR_MOVIMENTO.NAO, true, false, true, true, true, true);

                // Stock moves only for a product with Controlar_Estoque: the finished product by
                // QtdeProduzida, and each active line by the consumption derived from it.
                if (producao.Produto.Controlar_Estoque)
                {
                    Estoque_AtualBLL.ajustarEstoque(movimento, producao.Produto, producao.QtdeProduzida);
                    Estoque_AtualBLL.ajustarEstoqueInsumosByFabricacao(movimento, producao.ItensAtivos);
                }

                //Atualiza dados da producao apos o lançamento do estoque
                producao.Movimento__Ide = movimento.Ide;
                // The posted flags are set only after the movement and stock work succeed, and are
                // written by save inside the same transaction.
                producao.Efetivado = true;
                producao.Funcionario = movimento.Funcionario_Efetivacao;
                producao.EfetivadoData = DateTime.Now;
                save(producao);

                DbHelper.instance.Commit();

                return movimento;
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region hasOrdemProducaoEmAbertoPdv
        /// <summary>
        /// Counts productions that are neither posted nor deleted. The WHERE has no branch or Tipo
        /// term, so fabrication and disassembly records of all branches are counted.
        /// </summary>
        public static int countTotalOrdemProducaoEmAberto()
        {
            var db = new ProducaoDAL();

            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ") AND (" + SqlFilter.equal(() => db.tbl.Efetivado) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, false)
            };

            return db.count();
        }
        #endregion
        #region hasAnyByProduto__Codigo
        /// <summary>
        /// True when any non-deleted production makes the product with this code, matched on
        /// ProdutoProduzido__Codigo.
        /// </summary>
        public static bool hasAnyByProduto__Codigo(string codProduto)
        {
            var db = new DAL.ProducaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.ProdutoProduzido__Codigo) +
                            ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoProduzido__Codigo), System.Data.SqlDbType.VarChar, codProduto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Apagado.toInt())
            };

            return db.exists();
        }
        #endregion

        #region movimentar desagregação
        /// <summary>
        /// Gathers every precondition for posting a disassembly. Each operation and each party must
        /// have a non-zero Codigo, which is the value used here to mean "not selected".
        /// </summary>
        public static void validEfetivarDesagregacao(
            Producao obj, Operacao operacaoDesagregacao, Operacao operacaoProdutosFinais, Operacao operacaoPerdas,
            Cli_For cliente, Cli_For fornecedor)
        {
            isValidEfetivar(obj);

            if (operacaoDesagregacao.Codigo.isZero())
                throw new ExceptionFP("É obrigatório informar uma operação de saída para a desagregação");

            if (operacaoProdutosFinais.Codigo.isZero())
                throw new ExceptionFP("É obrigatório informar uma operação de entrada para os produtos finais");

            if (operacaoPerdas.Codigo.isZero())
                throw new ExceptionFP("É obrigatório informar uma operação de saída para as perdas");

            if (cliente.Codigo.isZero())
                throw new ExceptionFP("Não foi possível identificar o cliente selecionado");

            if (fornecedor.Codigo.isZero())
                throw new ExceptionFP("Não foi possível identificar o fornecedor selecionado");

            // When active line quantities do not add up to exactly 100, for example 95, the user
            // needs the partial-disassembly permission; a missing permission throws.
            if (!obj.ItensAtivos.Sum(i => i.Qtde).Equals(100))
            {
                PermissionValidatorBLL.valPermissao(Tela.PermiteDesagregacaoParcial, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            }
        }

        /// <summary>
        /// Aplica a soma dos percentuais dos produtos finais sobre o custo total
        /// da desagregação
        /// </summary>
        /// <param name="custoTotal">Custo total da desagregação</param>
        /// <returns></returns>
        public static decimal calcCustoProdutosFinais(Producao obj, decimal custoTotal)
        {
            // The result is rounded to 2 decimal places with MidpointRounding.ToEven, so a value
            // exactly halfway between two cents rounds to the even cent.
            return custoTotal.calcValorDesconto(
                obj.ItensAtivos.Sum(i => i.Qtde), 2, MidpointRounding.ToEven);
        }

        public static decimal calcCustoTotalDesagregacao(Produto produto, decimal qtde)
        {
            // Standard unit cost times quantity. For example, 12.50 × 4 gives 50.00.
            return ProdutoPrecoBLL.getCustoPadrao(produto.Precos) * qtde;
        }

        /// <summary>
        /// Cria um movimento novo apenas para ser usado como referência para a lista
        /// de insumos, para não permitir duplicidade de item, uma vez que se usasse em
        /// outra operação, provocaria essa duplicidade.
        /// </summary>
        /// <param name="operacao">Operação utilizada para obter o tipo operação e o tipo entrada ou saída</param>
        /// <returns></returns>
        private static Movimento createMovimentoToDesagregacao(Operacao operacao)
        {
            // The movement is posted and saved immediately under the logged-in branch, with a
            // sequence from counter 0 and one generated by saveOnlyMovimentoWithGenSeq.
            Movimento movimento = new Movimento();
            movimento.Ide = Guid.NewGuid();
            movimento.Filial__Codigo = Login.get.Filial.Codigo;
            movimento.Sequencia = FilialBLL.upLastSequencia(0);
            movimento.Tipo = Movimento.TIPO_MOVIMENTO.Producao.toStringDescription();
            movimento.Operacao = operacao;
            movimento.Tipo_Operacao = operacao.Tipo;
            movimento.Operador = movimento.Vendedor = Login.get.User;
            movimento.Efetivado = true;
            movimento.Efetivado_Data = DateTime.Now.Date;
            movimento.Funcionario_Efetivacao = Login.get.copyUser;
            MovimentoBLL.saveOnlyMovimentoWithGenSeq(movimento);

            return movimento;
        }

        /// <summary>
        /// Efetiva a desagregação com a geração de movimentos para efeitos de estoque
        /// </summary>
        /// <param name="obj"></param>
        public static void efetivarDesagregacao(
            ref Producao obj, Operacao operacaoDesagregacao, Operacao operacaoProdutosFinais, Operacao operacaoPerdas, Cli_For cliente, Cli_For fornecedor,
            bool atualizaCustosOutrasOperacoes)
        {
            // Posts a disassembly in one transaction. The source product goes out, every line
            // product comes in, and losses go out, after which the production is linked to these
            // movements and marked posted. Any failure rolls back everything and rethrows.
            try
            {
                validEfetivarDesagregacao(obj, operacaoDesagregacao, operacaoProdutosFinais, operacaoPerdas, cliente, fornecedor);
                DbHelper.instance.BeginTransaction();

                // The default cost price table is read once for the outgoing source item and the
                // incoming items; the loss items read it again.
                var tabelaPadrao = TabelaPrecoBLL.get(Login.get.TabelaPrecoCustoPadrao__Ide);

                //Gera o movimento dos produtos a desagregar, que ao final da opreração
                //removerá no estoque
                Movimento movDesagregacao = genMovimentoByProducao(operacaoDesagregacao, cliente);
                // The disassembled product leaves under the source operation and client at the
                // full header Qtde.
                MovimentoBLL.addOutgoingItem(
                        movDesagregacao, obj.Produto, Login.get.User, obj.Qtde, tabelaPadrao, 
                        Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.CODIGO.toStringDescription());
                movDesagregacao.calcTotais();
                MovimentoBLL.save(movDesagregacao, true, false, true, Movimento.LIBERAR_MOVIMENTO.NAO);
                // Posting sets the effect properties, applies the stock changes when the operation
                // affects stock, and saves the posted state.
                efetivarSaidaByProducao(movDesagregacao);

                var entradaConfig = BLL.Configs.Entrada_ConfigBLL.get();

                //Gera o movimento dos produtos finais obtidos com o desmembramento, que ao final da 
                //operacao irá incrementar o estoque
                Movimento movSubprodutos = genMovimentoByProducao(operacaoProdutosFinais, fornecedor);
                // Incoming items cover both final products and losses, each at its derived
                // final-product quantity and standard cost. Loss items therefore come in here and
                // go out again in the loss movement below.
                foreach(var itemProducao in obj.InsumoAndPerdaOnly)
                    MovimentoBLL.addIncomingItem(
                        movSubprodutos, itemProducao.Produto, Login.get.User, entradaConfig, 
                        itemProducao.getQtdeProdutoFinal, ProdutoPrecoBLL.getCustoPadrao(itemProducao.Produto.Precos), 
                        0, string.Empty, tabelaPadrao);

                movSubprodutos.calcTotais();
                // saveEntrada takes atualizaCustosOutrasOperacoes from the caller.
                MovimentoBLL.saveEntrada(movSubprodutos, atualizaCustosOutrasOperacoes);

                // With no loss lines this placeholder is never saved, and its Ide is what gets
                // stored in MovimentoPerda__Ide.
                Movimento movPerda = new Movimento();
                if (obj.PerdaOnly.isNotEmpty())
                {
                    //Gera o movimento dos produtos com perda na desagregação, ao final da operação
                    //irá alterar o estoque com a remoção da perda
                    movPerda = genMovimentoByProducao(operacaoPerdas, cliente);
                    foreach (var itemProducao in obj.PerdaOnly)
                        MovimentoBLL.addOutgoingItem(
                        movPerda, itemProducao.Produto, Login.get.User, itemProducao.getQtdeProdutoFinal, 
                            TabelaPrecoBLL.get(Login.get.TabelaPrecoCustoPadrao__Ide), 
                            Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.CODIGO.toStringDescription());

                    movPerda.calcTotais();
                    MovimentoBLL.save(movPerda, true, false, true, Movimento.LIBERAR_MOVIMENTO.NAO);
                    efetivarSaidaByProducao(movPerda);
                }

                // The source movement link is set through the nested MovimentoDesagregado object,
                // while the other two use their __Ide properties.
                obj.MovimentoDesagregado.Ide = movDesagregacao.Ide;
                obj.MovimentoSubprodutos__Ide = movSubprodutos.Ide;
                obj.MovimentoPerda__Ide = movPerda.Ide;

                obj.Efetivado = true;
                obj.Funcionario = movDesagregacao.Funcionario_Efetivacao;
                obj.EfetivadoData = DateTime.Now;
                // The stored posted-state check is skipped because the record was already
                // validated before the transaction began.
                saveOnlyProducao(obj, false, true);

                DbHelper.instance.Commit();

                // After commit the caller's reference is replaced by a fresh read, which loads the
                // three linked movements through fill.
                obj = ProducaoBLL.get(obj.Ide);
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Posts an outgoing movement of the disassembly without a till, as efetivarTransaction
        /// posts a production: posted by the user, its lines taken out of stock.
        /// </summary>
        private static void efetivarSaidaByProducao(Movimento movimento)
        {
            movimento.Efetivado = true;
            movimento.Efetivado_Data = DateTime.Now;
            movimento.Funcionario_Efetivacao = Login.get.copyUser;
            // Effect properties are set before the Estoque test and the stock loop, which read the
            // movement's settings.
            movimento.setEffectProperties();
            // Stock changes only when the operation is marked Estoque; otherwise the movement is
            // posted without touching stock.
            if (movimento.Operacao.Estoque)
            {
                // Each entry or exit product line is adjusted one at a time through
                // inventoryAdjustment.
                foreach (var item in movimento.ProdutosOnlyEntradaSaida)
                    Estoque_AtualBLL.inventoryAdjustment(movimento, item, false, true, true);
                movimento.EfetivadoEstoque = true;
                movimento.EfetivadoEstoqueData = DateTime.Now;
            }
            // The posted fields set above are persisted here; the movement itself must already
            // have been saved.
            MovimentoBLL.updateEfetivar(movimento);
        }

        private static Movimento genMovimentoByProducao(
            Operacao operacao, Cli_For cliFor)
        {
            // Builds an unsaved movement in memory. The sequence is consumed from counter 0 as
            // soon as the object is built, and Tipo comes from the operation's entry/exit setting.
            // The price table is the party's mandatory table when its Ide is set, otherwise a new
            // TabelaPreco.
            return new Movimento()
            {
                Ide = Guid.NewGuid(),
                Filial = Login.get.Filial,
                Sequencia = FilialBLL.upLastSequencia(0),
                Cli_For = cliFor,
                Data = DateTime.Now,
                Vendedor = Login.get.User,
                Operacao = operacao,
                Tipo = operacao.Entrada_Saida,
                Tipo_Operacao = operacao.Tipo,
                TabelaPreco = cliFor.Tabela_Obrigatoria.Ide.isNotEmpty() ?
                                    cliFor.Tabela_Obrigatoria : new TabelaPreco()
            };
        }
        #endregion
    }
}
