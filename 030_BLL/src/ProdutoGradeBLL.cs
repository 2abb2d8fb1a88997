/*
 * Business rules for product grade records: validation, saving as insert-or-update with audit
 * stamps, soft deletion by setting Status to Excluido, bulk rewrites of a single column, and
 * queries that mostly leave out soft-deleted rows. Each database method builds a fresh
 * ProdutoGradeDAL, fills its select, join, where, field and parameter strings through the
 * SqlFilter and SqlDbParameter helpers, and calls one DAL verb, so calls share only Login.get and
 * DbHelper.instance. save is the hub: it fills Ide and Codigo, stamps audit fields outside
 * sync-bridge mode, validates, moves a code clash onto the incoming Ide, and only then picks
 * insert or update. The grid region pivots ProdutoSearchGradeParameter's grade list into
 * ExpandoObject rows, colours against sizes, with one cloned row per extra branch; the closing
 * helpers keep that list, its axis lists and the entry quantities in step and total them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data;

using Util.Exceptions;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

using Entity;
using DAL;
using DAL.DataRecords;

using static Util.Enumerators.Registro;
using Util.CustomClasses;
using System.Dynamic;
using Util;
using Entity.Parameter;

namespace BLL
{
    /// <summary>
    /// Holds no state: every member is static and works on the objects, ides or parameter bags
    /// passed in.
    /// </summary>
    public class ProdutoGradeBLL
    {


        /// <summary>
        /// Throws ExceptionFP on the first missing value, checked in this order: Ide, product code,
        /// product Ide, grade code, change date. save fills Ide, Codigo and, outside sync-bridge
        /// mode, AlteracaoData before calling this. Through save, the checks that can still fail
        /// are the product references, a code that genCodigo left empty and, in sync-bridge mode,
        /// an unset change date.
        /// </summary>
        public static void isValid(ProdutoGrade obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Produto__Codigo.isEmpty())
                throw new ExceptionFP("Não foi conseguimos localizar o produto da grade");
            if (obj.Produto__Ide.isEmpty())
                throw new ExceptionFP("Produto Ide não preenchido");
            if (obj.Codigo.isEmpty())
                throw new ExceptionFP("Código da grade não foi formado corretamente.");
            if (obj.AlteracaoData.isDefaultDate())
                throw new ExceptionFP("Data de alteração da grade é obrigatório");
        }

        /// <summary>
        /// True when no row at all has obj.Ide. The filter ignores Status, so a soft-deleted grade
        /// still counts as existing, and save then updates it instead of inserting.
        /// </summary>
        public static bool valNotExists(ProdutoGrade obj)
        {
            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>{
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide,SqlDbType.UniqueIdentifier, obj.Ide),
                };

            return db.notExists();
        }

        /// <summary>
        /// Upserts one grade, and the order of steps matters. Ide and Codigo are filled first
        /// because isValid requires them and upRelacionadosByNewIde looks rows up by Codigo. The
        /// remap runs before valNotExists, so once an existing row with the same code has been
        /// moved onto obj.Ide, the existence check finds it and the call becomes an update. No
        /// transaction is opened here; saveTransaction and del supply one.
        /// </summary>
        public static void save(ProdutoGrade obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // genCodigo runs only when the code is empty, so a code that is already set is kept as
            // it came.
            if (obj.Codigo.isEmpty())
                obj.genCodigo();

            // Outside sync-bridge mode the record gets the current time, the logged-in user's code
            // and Ide, and SaveWeb = false. In sync-bridge mode the audit values are kept as
            // received, which is why isValid can still reject a missing AlteracaoData there.
            if (!Login.get.IsSyncBridge)
            {
                obj.AlteracaoData = DateTime.Now;
                obj.AlteracaoFuncionario = Login.get.User.Codigo;
                obj.AlteracaoFuncionario__Ide = Login.get.User.Ide;
                obj.SaveWeb = false;
            }

            isValid(obj);
            upRelacionadosByNewIde(obj);

            var db = new ProdutoGradeDAL();
            // Insert or update is decided by Ide alone, after any remap above has run.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Runs save inside a transaction on the shared DbHelper.instance. Any exception rolls the
        /// transaction back and is rethrown as it was, so callers see the original validation or
        /// database error.
        /// </summary>
        public static void saveTransaction(ProdutoGrade obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Moves every grade of one product, whatever its status, to a new product Ide. The same
        /// column appears twice in the parameter list: the plain parameter carries the new value
        /// for the SET part, and the one with the "old" suffix carries the value matched in the
        /// WHERE part, so the two values of one column get separate names.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProdutoGradeDAL();
            db.field = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=> db.tbl.Produto__Ide, SqlDbType.UniqueIdentifier, ideNovo),
                        SqlDbParameter.create<ProdutoGrade>(()=> db.tbl.Produto__Ide,"old", SqlDbType.UniqueIdentifier, ideAntigo),
                    };
            db.updateField();
        }

        /// <summary>
        /// Makes the grade the product's SelectedGrade, generates its stock through
        /// Estoque_AtualBLL.genEstoque with 0 as the second argument, and then saves the grade with
        /// saveTransaction. The stock step runs before saveTransaction opens its transaction.
        /// </summary>
        public static void saveComInicializacaoEstoqueTransaction(Produto produto, ProdutoGrade grade)
        {
            produto.SelectedGrade = grade;
            Estoque_AtualBLL.genEstoque(produto, 0);
            saveTransaction(grade);
        }

        /// <summary>
        /// Soft-deletes the grade through del, which has its own transaction and dependency checks,
        /// and then removes its stock with Estoque_AtualBLL.delByGrade. If del throws, the stock
        /// call is never reached.
        /// </summary>
        public static void delAndRemoveEstoque(ProdutoGrade grade)
        {
            del(grade);
            Estoque_AtualBLL.delByGrade(grade);
        }

        /// <summary>
        /// Only delegates to updateAlteracao_Funcionario__Ide with the same pair of ides.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            updateAlteracao_Funcionario__Ide(ideAntigo, ideNovo);
        }
        /// <summary>
        /// Rewrites AlteracaoFuncionario__Ide from ideAntigo to ideNovo on every grade row,
        /// soft-deleted ones included. It uses the same pairing of a new parameter and an "old"
        /// parameter as updateProdutoIde, and leaves AlteracaoData as it is.
        /// </summary>
        public static void updateAlteracao_Funcionario__Ide(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProdutoGradeDAL();
            db.field = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.AlteracaoFuncionario__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.AlteracaoFuncionario__Ide, "old") + ")";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=> db.tbl.AlteracaoFuncionario__Ide, SqlDbType.UniqueIdentifier, ideNovo),
                        SqlDbParameter.create<ProdutoGrade>(()=> db.tbl.AlteracaoFuncionario__Ide,"old", SqlDbType.UniqueIdentifier, ideAntigo),
                    };
            db.updateField();
        }

        /// <summary>
        /// Sets Status and refreshes AlteracaoData on all grades with this product code. There is
        /// no status filter, so rows already marked Excluido are rewritten too. The enum goes in as
        /// its int value through toInt.
        /// </summary>
        public static void updateStatusByProduto(string produto, Status novoStatus)
        {
            var db = new ProdutoGradeDAL();
            db.field = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Status) + ", " +
                        SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.AlteracaoData);
            db.where = "(" + SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Produto__Codigo) + ")";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=> db.tbl.Status, SqlDbType.Int, novoStatus.toInt()),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.AlteracaoData, SqlDbType.DateTime, DateTime.Now),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Produto__Codigo, SqlDbType.VarChar, produto),
                };
            db.updateField();
        }

        /// <summary>
        /// Both EAN checks run only for a non-empty ean, so an empty string clears CodigoEan
        /// without any validation. validarEan turns on the format check through
        /// ProdutoBLL.isValidEan. bloquearEAN turns on the duplicate check, which looks at other
        /// grades first and then at products. The update also sets SaveWeb to false and stamps
        /// AlteracaoData, but leaves AlteracaoFuncionario alone.
        /// </summary>
        public static void updateCodigoEan(Guid ideGrade, string ean, bool validarEan, bool bloquearEAN)
        {
            bool VerificaOpcoes = ean.isNotEmpty() && validarEan;

            if (VerificaOpcoes && !ProdutoBLL.isValidEan(ean))
                throw new ExceptionFP("EAN inválido.");

            if (ean.isNotEmpty() && bloquearEAN)
            {
                // Holds the code of the grade or product that already uses this EAN, or an empty
                // code when none does; that code is shown in the error message.
                string GetEanDuplicado = checkEanDuplicado(ideGrade, ean);
                if (GetEanDuplicado.isNotEmpty())
                    throw new ExceptionFP("Já existe um produto cadastrado com esse EAN. Produto: " + GetEanDuplicado);
            }

            var db = new ProdutoGradeDAL();
            db.field = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.CodigoEan) + @", 
                          " + SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.AlteracaoData) + @",
                          " + SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.SaveWeb);
            db.where = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.CodigoEan, SqlDbType.VarChar, ean),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.AlteracaoData, SqlDbType.DateTime, DateTime.Now),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide, SqlDbType.UniqueIdentifier, ideGrade),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.SaveWeb, SqlDbType.Bit, false),
                };
            db.updateField();

        }

        /// <summary>
        /// Soft delete. isValidDelete runs first; then Status becomes Excluido and the grade goes
        /// through the full save path inside a transaction, so the same audit stamping and
        /// validation apply. The row is never physically removed.
        /// </summary>
        public static void del(ProdutoGrade grade)
        {
            try
            {
                isValidDelete(grade);
                DbHelper.instance.BeginTransaction();
                // Status is set before save, so the deleted row goes through the same stamping and
                // insert-or-update choice as an ordinary edit.
                grade.Status = Status.Excluido.toInt();
                ProdutoGradeBLL.save(grade);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Soft-deletes every grade of a product in one statement by setting Status to Excluido and
        /// AlteracaoData to now. Unlike del, it skips isValidDelete and save, so no dependency
        /// checks run and AlteracaoFuncionario and SaveWeb keep their values.
        /// </summary>
        public static void delByProdutoIde(Guid ideProduto)
        {
            var db = new ProdutoGradeDAL();
            db.where = "(" + SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=> db.tbl.Produto__Ide, SqlDbType.UniqueIdentifier, ideProduto),

                    };
            // The SET fields and their two parameters are added after the WHERE parameter, so the
            // final list holds the product Ide, then Status, then AlteracaoData.
            db.field = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Status) + ", " +
                        SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.AlteracaoData);
            db.param.Add(SqlDbParameter.create<ProdutoGrade>(() => db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()));
            db.param.Add(SqlDbParameter.create<ProdutoGrade>(() => db.tbl.AlteracaoData, SqlDbType.DateTime, DateTime.Now));
            db.updateField();
        }



        /// <summary>
        /// Counterpart of valNotExists: it also matches by Ide only, with no status filter.
        /// upRelacionadosByNewIde uses it to tell whether an incoming Ide is already stored.
        /// </summary>
        public static bool valExists(ProdutoGrade obj)
        {
            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide, SqlDbType.UniqueIdentifier, obj.Ide),
                };

            return db.exists();
        }

        /// <summary>
        /// Runs only in sync-bridge mode. It reconciles an incoming grade whose Ide is not stored
        /// but whose Codigo already belongs to a live local grade. Example: the local grade with
        /// code X has Ide A, and the bridge sends code X with Ide B. B is not in the table and
        /// get(X) returns A, so every reference to A here and in the Movimento_Produto,
        /// Estoque_Atual, Etiqueta, Transferencia_Produto and Produto_Fornecedores rules is
        /// rewritten to B. save then finds B and updates.
        /// </summary>
        internal static void upRelacionadosByNewIde(ProdutoGrade grade)
        {
            if (!Login.get.IsSyncBridge || valExists(grade))
                return;


            ProdutoGrade GradeActual = ProdutoGradeBLL.get(grade.Codigo);
            // get leaves out Excluido rows, so an empty Ide means no live grade has this code. An
            // equal Ide means there is nothing to remap.
            if (GradeActual.Ide.isEmpty() || GradeActual.Ide.Equals(grade.Ide))
                return;


            // The grade's own row is rewritten first, then the referencing tables. No transaction
            // is opened here, so these statements run in whatever transaction the caller opened.
            ProdutoGradeBLL.updateProdutoGradeIde(GradeActual.Ide, grade.Ide);
            Movimento_ProdutoBLL.updateProdutoGradeIde(GradeActual.Ide, grade.Ide);
            Estoque_AtualBLL.updateProdutoGradeIde(GradeActual.Ide, grade.Ide);
            EtiquetaBLL.updateProdutoGradeIde(GradeActual.Ide, grade.Ide);
            Transferencia_ProdutoBLL.updateProdutoGradeIde(GradeActual.Ide, grade.Ide);
            Produto_FornecedoresBLL.updateProdutoGradeIde(GradeActual.Ide, grade.Ide);

        }


        /// <summary>
        /// Changes the Ide of the row that holds ideAntigo to ideNovo, with the "old" suffix
        /// separating the matched value from the new one. Status and AlteracaoData are left as they
        /// are.
        /// </summary>
        public static void updateProdutoGradeIde(Guid ideAntigo, Guid ideNovo)
        {
            var db = new ProdutoGradeDAL();
            db.field = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Ide) ?? "";
            db.where = SqlFilter.equalOnlyField<ProdutoGrade>(() => db.tbl.Ide, "old") ?? "";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide, SqlDbType.UniqueIdentifier, ideNovo),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide,  "old", SqlDbType.UniqueIdentifier, ideAntigo),
                };
            db.updateField();
        }


        /// <summary>
        /// Blocks deletion when the grade's code is used by an Adicional, by at least one
        /// Movimento_Produto, or as an input in ProducaoProduto. The checks run in that order and
        /// the first one that matches throws.
        /// </summary>
        private static void isValidDelete(ProdutoGrade pg)
        {
            if (AdicionalBLL.hasAnyByProduto(pg.Codigo))
                throw new ExceptionFP("Não é possível apagar o produto pois existe adicional relacionado");

            if (Movimento_ProdutoBLL.countByGrade(pg.Codigo) > 0)
                throw new ExceptionFP("Não é possível apagar a grade, pois existem um ou mais movimentos relacionados a ela.");

            if (ProducaoProdutoBLL.hasAnyByProduto__Codigo(pg.Codigo))
                throw new ExceptionFP("Não é possível apagar a grade. Ele é insumo de uma ou mais fabricações.");
        }

        /// <summary>
        /// True when any non-deleted grade uses this size Ide. The Status parameter carries the
        /// Excluido value that the notEqual filter compares against.
        /// </summary>
        public static bool valExistsTamanho(Guid ide)
        {
            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Tamanho__Ide) + @" AND
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Tamanho__Ide, SqlDbType.UniqueIdentifier, ide),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt())
                    };

            return db.exists();
        }

        /// <summary>
        /// Returns grades whose AlteracaoData lies between the start and end of
        /// BridgeBLL.DateRangeToSync, bound through parameters with the "IN" and "FN" suffixes.
        /// Status is not filtered, so soft deletions inside the range are part of the sync set.
        /// </summary>
        public static List<ProdutoGrade> listAllBridge()
        {
            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.between<ProdutoGrade>(() => db.tbl.AlteracaoData) ?? "";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.AlteracaoData,"IN", SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.AlteracaoData,"FN", SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                    };
            return db.list();
        }


        /// <summary>
        /// Looks up the live grade with this full grade code, joined to its size and colour.
        /// Callers in this file test the returned Ide or Codigo for emptiness, which is how a miss
        /// shows up.
        /// </summary>
        public static ProdutoGrade get(string codigoCompletoGrade)
        {
            var db = new ProdutoGradeDAL();
            // selectJoinTamCor and joinTamCor are set together: the select reads size and colour
            // columns from the tables that the join adds.
            db.select = db.tbl.selectJoinTamCor();
            db.join = db.tbl.joinTamCor();
            db.where = "(" + SqlFilter.equal<ProdutoGrade>(() => db.tbl.Codigo) + @") AND
                          (" + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status) + @")";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Codigo, SqlDbType.VarChar, codigoCompletoGrade),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),

                    };

            return db.getJoin();
        }

        /// <summary>
        /// Same joined lookup, keyed by CodigoEan among live grades. It does not itself check
        /// whether several grades share the barcode.
        /// </summary>
        public static ProdutoGrade getByEanGrade(string codigoEan)
        {
            var db = new ProdutoGradeDAL();
            db.select = db.tbl.selectJoinTamCor();
            db.join = db.tbl.joinTamCor();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.CodigoEan) + @" AND
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.CodigoEan, SqlDbType.VarChar, codigoEan),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),
                    };

            return db.getJoin();
        }

        /// <summary>
        /// Same joined lookup by grade Ide; a soft-deleted grade is not returned even though its
        /// Ide still exists.
        /// </summary>
        public static ProdutoGrade get(Guid ideGrade)
        {
            var db = new ProdutoGradeDAL();
            db.select = db.tbl.selectJoinTamCor();
            db.join = db.tbl.joinTamCor();
            db.where = "(" + SqlFilter.equal<ProdutoGrade>(() => db.tbl.Ide) + @") AND 
                          (" + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide, SqlDbType.UniqueIdentifier, ideGrade),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),
                    };

            return db.getJoin();
        }

        /// <summary>
        /// Counts a product's grades by product code, leaving out deleted ones, so 0 means the
        /// product has no live variant.
        /// </summary>
        public static int countByProduto(string produto)
        {
            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Produto__Codigo) + @" AND 
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Produto__Codigo, SqlDbType.VarChar, produto),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),

                    };


            return db.count();
        }

        /// <summary>
        /// Loads grades for a list of codes with the size and colour join. inForString writes the
        /// codes into the IN filter, so no parameters are bound, and Status is not filtered, so
        /// deleted grades come back too.
        /// </summary>
        public static List<ProdutoGrade> listByCodigosGrade(List<string> codigos)
        {
            var db = new ProdutoGradeDAL();
            db.select = db.tbl.selectJoinTamCor();
            db.join = db.tbl.joinTamCor();
            db.where = SqlFilter.inForString<ProdutoGrade>(() => db.tbl.Codigo, codigos.Select(i => i.ToString()).ToList()) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            return db.listJoin();
        }

        /// <summary>
        /// Same as listByCodigosGrade but keyed by grade Ide through inForGuid; again no parameters
        /// and no status filter.
        /// </summary>
        public static List<ProdutoGrade> listByIde(List<Guid> ideGrade)
        {
            var db = new ProdutoGradeDAL();
            db.select = db.tbl.selectJoinTamCor();
            db.join = db.tbl.joinTamCor();
            db.where = SqlFilter.inForGuid<ProdutoGrade>(() => db.tbl.Ide, ideGrade) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>();
            return db.listJoin();
        }



        /// <summary>
        /// Lists one product's live grades with their stock. The INNER join on Estoque_Atual keeps
        /// only grades that have a live stock row and returns one result per matching stock row, so
        /// with all branches shown a grade appears once per branch. exibirTodasAsFiliais = false
        /// narrows the join to Login.get.Filial's code, and exibirZerados = false adds Qtde
        /// &lt;&gt; 0. skip and take go straight to the DAL.
        /// </summary>
        public static List<ProdutoGrade> list(Guid ideProduto, string order_by = "", int skip = 0, int take = 0, bool exibirTodasAsFiliais = true, bool exibirZerados = true)
        {
            var db = new ProdutoGradeDAL();
            // Estoque_AtualDR must exist before the select and join below are built, because both
            // read its fields and alias.
            db.tbl.Estoque_AtualDR = new Estoque_AtualDR();

            db.select = db.tbl.selectJoinTamCor() + @", 
                           " + SqlField.get<ProdutoGrade>(() => db.tbl.Estoque_AtualDR.Qtde) + @",
                           " + SqlField.get<ProdutoGrade>(() => db.tbl.Estoque_AtualDR.Filial);


            db.join = db.tbl.joinTamCor() + @"
                         " + SqlJoin.join<Estoque_Atual>(SqlJoin.TIPO_JOIN.INNER, db.tbl.Estoque_AtualDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Estoque_AtualDR.ProdutoGrade__Ide) + @" AND 
                         " + SqlFilter.notEqual<Estoque_Atual>(() => db.tbl.Estoque_AtualDR.Status);

            // The branch code is formatted into the join text directly instead of being bound as a
            // parameter.
            if (!exibirTodasAsFiliais)
                db.join += string.Format(" AND {0} = {1}", SqlField.tableAndField<Estoque_Atual>(() => db.tbl.Estoque_AtualDR.Filial), Login.get.Filial.Codigo);

            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Produto__Ide) + @" AND 
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);

            if (!exibirZerados)
                db.where += " AND " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Estoque_AtualDR.Qtde);


            // The Qtde parameter with value 0 is always bound, even when exibirZerados leaves out
            // the filter that uses it.
            db.param = new List<SqlParameter>{
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Produto__Ide, SqlDbType.UniqueIdentifier, ideProduto),
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Estoque_AtualDR.Status, SqlDbType.Int, Status.Excluido.toInt()),
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Estoque_AtualDR.Qtde, SqlDbType.Int, 0),
                };

            // An empty order_by sorts by size name and then colour name; any other value goes
            // through getOrderbyField.
            db.orderby = order_by.isEmpty() ? (SqlOrderBy.ascending<ProdutoGrade>(() => db.tbl.TamanhoDR.Nome) + ", " + SqlOrderBy.ascending<ProdutoGrade>(() => db.tbl.CorDR.Nome)) : getOrderbyField(order_by, db);
            db.skip = skip;
            db.take = take;
            return db.listJoinWithEstoqueAtual();
        }

        /// <summary>
        /// Returns live grades of any product in the list, joined only to size and colour.
        /// Estoque_AtualDR is created, but this query does not join stock.
        /// </summary>
        public static List<ProdutoGrade> list(List<Guid> produtos)
        {
            var db = new ProdutoGradeDAL();
            db.tbl.Estoque_AtualDR = new Estoque_AtualDR();

            db.select = db.tbl.selectJoinTamCor() ?? "";
            db.join = db.tbl.joinTamCor() ?? "";
            db.where = SqlFilter.inForGuid<ProdutoGrade>(() => db.tbl.Produto__Ide, produtos) + @" AND 
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);

            db.param = new List<SqlParameter>{
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),
                };

            return db.listJoin();
        }

        /// <summary>
        /// Maps a grid sort key to an ascending ORDER BY by matching its prefix. So "Codigo DESC"
        /// still sorts ascending by code, and anything starting with "getCor" sorts by colour name.
        /// Any other key is returned unchanged and used as the ORDER BY text.
        /// </summary>
        private static string getOrderbyField(string orderByGrid, ProdutoGradeDAL db)
        {

            if (orderByGrid.StartsWith("Codigo"))
                return SqlOrderBy.ascending<ProdutoGrade>(() => db.tbl.Codigo) ?? "";

            else if (orderByGrid.StartsWith("getTamanho"))
                return SqlOrderBy.ascending<ProdutoGrade>(() => db.tbl.TamanhoDR.Nome) ?? "";

            else if (orderByGrid.StartsWith("getCor"))
                return SqlOrderBy.ascending<ProdutoGrade>(() => db.tbl.CorDR.Nome) ?? "";

            else if (orderByGrid.StartsWith("Estoque_Atual"))
                return SqlOrderBy.ascending<ProdutoGrade>(() => db.tbl.Estoque_AtualDR.Qtde) ?? "";

            return orderByGrid;
        }

        /// <summary>
        /// Filters live grades by three lists at once (grade codes, size codes and colour codes),
        /// all combined with AND, and selects every field of the grade, size and colour. Both joins
        /// are INNER, so a grade with no matching size or colour row is left out.
        /// </summary>
        public static List<ProdutoGrade> listSQL(List<string> codigoGrade, List<int> tamanhos, List<int> cores)
        {
            var db = new ProdutoGradeDAL();


            db.select = db.tbl.allFields() + ", " + db.tbl.TamanhoDR.allFields() + ", " + db.tbl.CorDR.allFields();

            db.join = SqlJoin.join<ProdutoGrade>(
                SqlJoin.TIPO_JOIN.INNER, db.tbl.TamanhoDR.TABLE_ALIAS,
                () => db.tbl.Tamanho__Ide,
                () => db.tbl.TamanhoDR.Ide,
                db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join<ProdutoGrade>(
               SqlJoin.TIPO_JOIN.INNER, db.tbl.CorDR.TABLE_ALIAS,
               () => db.tbl.Cor__Ide,
               () => db.tbl.CorDR.Ide,
               "");


            db.where = " " + SqlFilter.inForString<ProdutoGrade>(() => db.tbl.Codigo, codigoGrade) + @" AND 
                           " + SqlFilter.inForInt<ProdutoGrade>(() => db.tbl.Tamanho__Codigo, tamanhos) + @" AND 
                           " + SqlFilter.inForInt<ProdutoGrade>(() => db.tbl.Cor__Codigo, cores) + @" AND 
                           " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);

            db.param = new List<SqlParameter>{
                    SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt()),
                };

            return db.listJoin();
        }

        /// <summary>
        /// True when any non-deleted grade uses this colour Ide; it mirrors valExistsTamanho.
        /// </summary>
        public static bool valExistsCor(Guid ide)
        {
            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Cor__Ide) + @" AND 
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Cor__Ide, SqlDbType.UniqueIdentifier, ide),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt())
                    };

            return db.exists();
        }

        /// <summary>
        /// Returns the code of whatever else already uses ean. It first looks for a live grade
        /// other than ideGrade with that CodigoEan, and if there is none, a live product whose
        /// Codigo_EAN matches. An empty result means the barcode is free. The grade itself is
        /// excluded by Ide, so saving its own EAN again is not a conflict.
        /// </summary>
        public static string checkEanDuplicado(Guid ideGrade, string ean)
        {

            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.CodigoEan) + @" AND 
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Ide) + " AND" + @"
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.CodigoEan, SqlDbType.VarChar, ean),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Ide, SqlDbType.UniqueIdentifier, ideGrade),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int,Status.Excluido.toInt())
                    };
            ProdutoGrade ProdutoGrade = db.get();
            // An empty Codigo is how db.get reports no match here, which moves the search on to
            // products.
            if (ProdutoGrade.Codigo.isEmpty())
            {
                var dbProd = new ProdutoDAL();
                dbProd.where = SqlFilter.equal<Produto>(() => dbProd.tbl.Codigo_EAN) + " AND" + @"
                                  " + SqlFilter.notEqual<Produto>(() => dbProd.tbl.Status);
                dbProd.param = new List<SqlParameter>{
                        SqlDbParameter.create<Produto>(()=>dbProd.tbl.Codigo_EAN, SqlDbType.VarChar, ean),
                        SqlDbParameter.create<Produto>(()=>dbProd.tbl.Status, SqlDbType.Int,Status.Excluido.toInt())
                    };
                return dbProd.get().Codigo;
            }
            else
                return ProdutoGrade.Codigo;
        }

        /// <summary>
        /// Distinct colours used by the product's live grades, joined with LEFT on Cor__Ide.
        /// CorDR.buildIndexForSelecaoGrade decides which rows count as duplicates, and
        /// fillForSelecaoGrade fills each Cor.
        /// </summary>
        public static List<Cor> listCorByProdutoIde(Guid produtoIde)
        {
            var db = new ProdutoGradeDAL();
            db.select = db.tbl.CorDR.allFields() ?? "";
            db.join = SqlJoin.join<Cor>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CorDR.TABLE_ALIAS, () => db.tbl.Cor__Ide, () => db.tbl.CorDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Produto__Ide) + @" AND
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Produto__Ide, SqlDbType.UniqueIdentifier, produtoIde),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt())
                    };

            return db.listJoinDistinct<Cor>(db.tbl.CorDR.buildIndexForSelecaoGrade,
                                            db.tbl.CorDR.fillForSelecaoGrade);
        }

        /// <summary>
        /// Size counterpart of listCorByProdutoIde, but its join matches Tamanho__Codigo to the
        /// size's Codigo instead of an Ide.
        /// </summary>
        public static List<Tamanho> listTamanhoByProdutoIde(Guid produtoIde)
        {
            var db = new ProdutoGradeDAL();
            db.select = db.tbl.TamanhoDR.allFields() ?? "";
            db.join = SqlJoin.join<Tamanho>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.TamanhoDR.TABLE_ALIAS, () => db.tbl.Tamanho__Codigo, () => db.tbl.TamanhoDR.Codigo, db.tbl.TABLE_ALIAS) ?? "";
            db.where = SqlFilter.equal<ProdutoGrade>(() => db.tbl.Produto__Ide) + @" AND
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Produto__Ide, SqlDbType.UniqueIdentifier, produtoIde),
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt())
                    };

            return db.listJoinDistinct<Tamanho>(db.tbl.TamanhoDR.buildIndexForTamanhoSelecao,
                                                db.tbl.TamanhoDR.fillForSelecaoGrade);

        }

        /// <summary>
        /// Builds the ExpandoObject key for a grid cell: "grade" followed by the index, minus
        /// indexParaAjustar when ajustarIndex is true. Example: index 3 gives "grade3"; with
        /// ajustarIndex true and the default 1 it gives "grade2".
        /// </summary>
        public static string getColumnFieldName(int index, bool ajustarIndex = false, int indexParaAjustar = 1) => string.Format("{0}{1}", "grade",(ajustarIndex ? index - indexParaAjustar : index));

        #region Métodos para grid
        /// <summary>
        /// Pivots ListProdutoGrade into rows with colours down the side and sizes across. For each
        /// colour in Cores it builds a row for the logged-in branch and then, when
        /// ExibirTodasAsFiliais is on, one cloned row per other active branch. A final row for
        /// grades without a colour is added at the end. Example with Tamanhos [P, M]: the keys are
        /// grade0 (P), grade1 (M), grade2 (same colour with size code 0), colunaTotal,
        /// cabecalhoEixoY and cabecalhoEixoYFilial.
        /// </summary>
        public static void fillGridWithCorEixoY(ProdutoSearchGradeParameter produtoSearchGradeParameter)
        {
            // Stays empty unless all branches are shown; the same list is passed on to
            // fillLastLineWithCorEmpty.
            var filiaisCodigo = new List<int>();
            if (produtoSearchGradeParameter.ExibirTodasAsFiliais)
                filiaisCodigo = FilialBLL.listAllCodigosOnlyAtivas();

            foreach (var cor in produtoSearchGradeParameter.Cores)
            {
                IDictionary<string, object> newRow = new ExpandoObject();
                // Each size column takes the first grade matching the colour, the size code and
                // the logged-in branch. The extra no-size column after the loop matches only the
                // colour and size code 0, with no branch condition.
                for (int i = 0; i < produtoSearchGradeParameter.Tamanhos.Count(); i++)
                {
                    //Coluna no eixo x Tamanho
                    var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Cor__Codigo.Equals(cor.Codigo) &&
                                                                                                             j.Tamanho__Codigo.Equals(produtoSearchGradeParameter.Tamanhos[i].Codigo) &&
                                                                                                             j.Filial.Equals(Login.get.Filial.Codigo)) ?? new ProdutoGrade();
                    // A missing combination becomes an empty ProdutoGrade, so every cell key
                    // exists and casts cleanly in the totals.
                    newRow.Add(getColumnFieldName(i) ?? "", produtoGradeFound);
                }
                //Recoluna tota
                newRow.Add(getColumnFieldName(produtoSearchGradeParameter.Tamanhos.Count()),
                                          produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Cor__Codigo.Equals(cor.Codigo) && 
                                                                                                      j.Tamanho__Codigo.isZero()) ?? new ProdutoGrade());
                //Recoluna total
                newRow.Add("colunaTotal", newRow.Values.Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                        ((ProdutoGrade)i).qtdeEntrada :
                                                                                        ((ProdutoGrade)i).EstoqueAtual).Sum());
                //Recoluna cabecalhoEixoY
                newRow.Add("cabecalhoEixoY", cor);

                //Recoluna Filial
                newRow.Add("cabecalhoEixoYFilial", Login.get.Filial.Codigo);

                // colunaTotal above was computed before the header and branch keys were added,
                // which is why every value could be cast to ProdutoGrade there. It sums
                // qtdeEntrada when IsEntradaProdutoGrade is set and EstoqueAtual otherwise.
                produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newRow);

                if (produtoSearchGradeParameter.ExibirTodasAsFiliais)
                {
                    // Only the other active branches, in ascending code order, so the logged-in
                    // branch's row always comes first for each colour.
                    foreach (var filialCodigo in filiaisCodigo.Where(i => i.isNotEquals(Login.get.Filial.Codigo)).OrderBy(i => i))
                    {
                        // The clone keeps the header and the no-size column from the first row;
                        // only the branch code and the size cells are replaced. colunaTotal is
                        // then recomputed over ProdutoGrade values only, because the clone already
                        // holds colunaTotal, the Cor header and the int branch code.
                        var newNewRow = newRow.deepCloneByExpressionTree();
                        newNewRow["cabecalhoEixoYFilial"] = filialCodigo;
                        for (int i = 0; i < produtoSearchGradeParameter.Tamanhos.Count(); i++)
                        {
                            //Coluna no eixo x Tamanho
                            var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Cor__Codigo.Equals(cor.Codigo) &&
                                                                                                                     j.Tamanho__Codigo.Equals(produtoSearchGradeParameter.Tamanhos[i].Codigo)&&
                                                                                                                     j.Filial.Equals(filialCodigo)) ?? new ProdutoGrade();
                            newNewRow[getColumnFieldName(i) ?? ""] = produtoGradeFound;
                        }
                        //Recoluna tota
                        newNewRow["colunaTotal"] = newNewRow.Values.Where(i => i.GetType() == typeof(ProdutoGrade)).Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                                                                            ((ProdutoGrade)i).qtdeEntrada :
                                                                                                                                            ((ProdutoGrade)i).EstoqueAtual).Sum();

                        produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newNewRow);
                    }
                }
            }

            //Cria uma última linha para o caso de ter alguma movimentação sem cor
            fillLastLineWithCorEmpty(produtoSearchGradeParameter, filiaisCodigo);
        }

        /// <summary>
        /// Adds the row for grades with colour code 0, only when at least one exists. Its no-size
        /// column is always an empty ProdutoGrade and its header an empty Cor. With all branches
        /// shown, it clones one row per other branch from the list fillGridWithCorEixoY passed in,
        /// which is empty otherwise.
        /// </summary>
        private static void fillLastLineWithCorEmpty(ProdutoSearchGradeParameter produtoSearchGradeParameter, List<int> filiaisCodigo)
        {
            if (produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Cor__Codigo.isZero()))
            {
                IDictionary<string, object> newRow = new ExpandoObject();
                for (int i = 0; i < produtoSearchGradeParameter.Tamanhos.Count(); i++)
                {
                    //Coluna no eixo x Tamanho
                    var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Cor__Codigo.isZero() &&  j.Tamanho__Codigo.Equals(produtoSearchGradeParameter.Tamanhos[i].Codigo)&&
                                                                                                             j.Filial.Equals(Login.get.Filial.Codigo)) ?? new ProdutoGrade();
                    newRow.Add(getColumnFieldName(i), produtoGradeFound);
                }
                //Recoluna tota
                newRow.Add(getColumnFieldName(produtoSearchGradeParameter.Tamanhos.Count()), new ProdutoGrade());
                //Recoluna total
                newRow.Add("colunaTotal", newRow.Values.Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                        ((ProdutoGrade)i).qtdeEntrada :
                                                                                        ((ProdutoGrade)i).EstoqueAtual).Sum());
                //Recoluna cabecalhoEixoY
                newRow.Add("cabecalhoEixoY", new Cor());

                //Recoluna Filial
                newRow.Add("cabecalhoEixoYFilial", Login.get.Filial.Codigo);

                produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newRow);

                if (produtoSearchGradeParameter.ExibirTodasAsFiliais)
                {
                    foreach (var filialCodigo in filiaisCodigo.Where(i => i.isNotEquals(Login.get.Filial.Codigo)).OrderBy(i => i))
                    {
                        var newNewRow = newRow.deepCloneByExpressionTree();
                        newNewRow["cabecalhoEixoYFilial"] = filialCodigo;
                        for (int i = 0; i < produtoSearchGradeParameter.Tamanhos.Count(); i++)
                        {
                            //Coluna no eixo x Tamanho
                            var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Cor__Codigo.isZero() && j.Tamanho__Codigo.Equals(produtoSearchGradeParameter.Tamanhos[i].Codigo) &&
                                                                                                                     j.Filial.Equals(filialCodigo)) ?? new ProdutoGrade();
                            newNewRow[getColumnFieldName(i) ?? ""] = produtoGradeFound;
                        }
                        //Recoluna tota
                        newNewRow["colunaTotal"] = newNewRow.Values.Where(i => i.GetType() == typeof(ProdutoGrade)).Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                                                                            ((ProdutoGrade)i).qtdeEntrada :
                                                                                                                                            ((ProdutoGrade)i).EstoqueAtual).Sum();

                        produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newNewRow);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of fillGridWithCorEixoY with sizes down the side and colours across. The extra
        /// column holds the grade with this size and colour code 0, and the last row covers grades
        /// with size code 0. The active-branch list is fetched from FilialBLL inside the loop, once
        /// for each size row that needs it.
        /// </summary>
        public static void fillGridWithTamanhoEixoY(ProdutoSearchGradeParameter produtoSearchGradeParameter)
        {
            foreach (var tamanho in produtoSearchGradeParameter.Tamanhos)
            {
                IDictionary<string, object> newRow = new ExpandoObject();
                for (int i = 0; i < produtoSearchGradeParameter.Cores.Count(); i++)
                {
                    //Coluna no eixo x Cor
                    var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Cor__Codigo.Equals(produtoSearchGradeParameter.Cores[i].Codigo) &&
                                                                                                             j.Tamanho__Codigo.Equals(tamanho.Codigo)&&
                                                                                                             j.Filial.Equals(Login.get.Filial.Codigo)) ?? new ProdutoGrade();
                    newRow.Add(getColumnFieldName(i) ?? "", produtoGradeFound);
                }
                //Recoluna tota
                newRow.Add(getColumnFieldName(produtoSearchGradeParameter.Cores.Count()),
                                          produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Tamanho__Codigo.Equals(tamanho.Codigo) &&
                                                                                                      j.Cor__Codigo.isZero()) ?? new ProdutoGrade());
                //Recoluna total
                newRow.Add("colunaTotal", newRow.Values.Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                        ((ProdutoGrade)i).qtdeEntrada :
                                                                                        ((ProdutoGrade)i).EstoqueAtual).Sum());
                //Recoluna cabecalhoEixoY
                newRow.Add("cabecalhoEixoY", tamanho);

                //Recoluna Filial
                newRow.Add("cabecalhoEixoYFilial", Login.get.Filial.Codigo);

                produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newRow);

                if (produtoSearchGradeParameter.ExibirTodasAsFiliais)
                {
                    var filiaisCodigo = FilialBLL.listAllCodigosOnlyAtivas();
                    foreach (var filialCodigo in filiaisCodigo.Where(i => i.isNotEquals(Login.get.Filial.Codigo)).OrderBy(i => i))
                    {
                        var newNewRow = newRow.deepCloneByExpressionTree();
                        newNewRow["cabecalhoEixoYFilial"] = filialCodigo;
                        for (int i = 0; i < produtoSearchGradeParameter.Cores.Count(); i++)
                        {
                            //Coluna no eixo x Cor
                            var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Tamanho__Codigo.Equals(tamanho.Codigo) &&
                                                                                                                     j.Cor__Codigo.Equals(produtoSearchGradeParameter.Cores[i].Codigo)&&
                                                                                                                     j.Filial.Equals(filialCodigo)) ?? new ProdutoGrade();
                            newNewRow[getColumnFieldName(i) ?? ""] = produtoGradeFound;
                        }
                        //Recoluna tota
                        newNewRow["colunaTotal"] = newNewRow.Values.Where(i => i.GetType() == typeof(ProdutoGrade)).Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                                                                            ((ProdutoGrade)i).qtdeEntrada :
                                                                                                                                            ((ProdutoGrade)i).EstoqueAtual).Sum();

                        produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newNewRow);
                    }
                }
            }

            //Cria uma última linha para o caso de ter alguma movimentação sem tamanho
            fillLastLineWithTamanhoEmpty(produtoSearchGradeParameter);
        }

        /// <summary>
        /// Row for grades with size code 0, added only when at least one exists. Unlike the colour
        /// version, it fetches the active branches itself and its header is an empty Tamanho.
        /// </summary>
        private static void fillLastLineWithTamanhoEmpty(ProdutoSearchGradeParameter produtoSearchGradeParameter)
        {
            if (produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Tamanho__Codigo.isZero()))
            {
                IDictionary<string, object> newRow = new ExpandoObject();
                for (int i = 0; i < produtoSearchGradeParameter.Cores.Count(); i++)
                {
                    //Coluna no eixo x Cor
                    var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Tamanho__Codigo.isZero() && j.Cor__Codigo.Equals(produtoSearchGradeParameter.Cores[i].Codigo) &&
                                                                                                             j.Filial.Equals(Login.get.Filial.Codigo)) ?? new ProdutoGrade();
                    newRow.Add(getColumnFieldName(i), produtoGradeFound);
                }
                //Recoluna tota
                newRow.Add(getColumnFieldName(produtoSearchGradeParameter.Cores.Count()), new ProdutoGrade());
                //Recoluna total
                newRow.Add("colunaTotal", newRow.Values.Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                        ((ProdutoGrade)i).qtdeEntrada :
                                                                                        ((ProdutoGrade)i).EstoqueAtual).Sum());
                //Recoluna cabecalhoEixoY
                newRow.Add("cabecalhoEixoY", new Tamanho());

                //Recoluna Filial
                newRow.Add("cabecalhoEixoYFilial", Login.get.Filial.Codigo);

                produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newRow);

                if (produtoSearchGradeParameter.ExibirTodasAsFiliais)
                {
                    var filiaisCodigo = FilialBLL.listAllCodigosOnlyAtivas();
                    foreach (var filialCodigo in filiaisCodigo.Where(i => i.isNotEquals(Login.get.Filial.Codigo)).OrderBy(i => i))
                    {
                        var newNewRow = newRow.deepCloneByExpressionTree();
                        newNewRow["cabecalhoEixoYFilial"] = filialCodigo;
                        for (int i = 0; i < produtoSearchGradeParameter.Cores.Count(); i++)
                        {
                            //Coluna no eixo x Cor
                            var produtoGradeFound = produtoSearchGradeParameter.ListProdutoGrade.FirstOrDefault(j => j.Tamanho__Codigo.isZero() && j.Cor__Codigo.Equals(produtoSearchGradeParameter.Cores[i].Codigo) &&
                                                                                                                     j.Filial.Equals(filialCodigo)) ?? new ProdutoGrade();
                            newNewRow[getColumnFieldName(i) ?? ""] = produtoGradeFound;
                        }
                        //Recoluna tota
                        newNewRow["colunaTotal"] = newNewRow.Values.Where(i => i.GetType() == typeof(ProdutoGrade)).Select(i => produtoSearchGradeParameter.IsEntradaProdutoGrade ?
                                                                                                                                            ((ProdutoGrade)i).qtdeEntrada :
                                                                                                                                            ((ProdutoGrade)i).EstoqueAtual).Sum();

                        produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Add(newNewRow);
                    }
                }
            }
        }
        #endregion


        #region Métodos para manipular a lista de produtoGrade
        /// <summary>
        /// Adds a grade to the search state. It adds one clone per active branch whose Filial is
        /// not already paired with this Codigo, so the grid finds a cell for every branch. Example:
        /// with three active branches and the list already holding the grade for branch 1, clones
        /// for branches 2 and 3 are added. Its colour and size join the axis lists if their codes
        /// are non-zero and not yet present.
        /// </summary>
        public static void addProdutoGradeAndCorTamanho(ProdutoSearchGradeParameter produtoSearchGradeParameter, ProdutoGrade produtoGrade)
        {
            //Estou setando a filial, pois quando o parâmentro exibirTodasAsFiliais é true no método list acima, está trazendo produto grades repetidos (grade do produto x filial quantidade).
            var filiaisCodigo = FilialBLL.listAllCodigosOnlyAtivas();
            foreach (var filial in filiaisCodigo)
            {
                if (!produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Codigo.Equals(produtoGrade.Codigo) && i.Filial.Equals(filial)))
                {
                    var produtoGradeClone = produtoGrade.deepCloneByExpressionTree();  
                    produtoGradeClone.Filial = filial;
                    produtoSearchGradeParameter.ListProdutoGrade.Add(produtoGradeClone);
                }
            }

            // Code 0 means no colour or no size; such grades go to the extra column or the last
            // row instead of getting an axis entry.
            if (produtoGrade.Cor__Codigo.isNotZero() && !produtoSearchGradeParameter.Cores.Any(i => i.Codigo.Equals(produtoGrade.Cor__Codigo)))
                produtoSearchGradeParameter.Cores.Add(produtoGrade.Cor);

            if (produtoGrade.Tamanho__Codigo.isNotZero() && !produtoSearchGradeParameter.Tamanhos.Any(i => i.Codigo.Equals(produtoGrade.Tamanho__Codigo)))
                produtoSearchGradeParameter.Tamanhos.Add(produtoGrade.Tamanho);
        }

        /// <summary>
        /// Removes a grade and, where it was the last grade using them, its colour and size from
        /// the axes. Grades with the same Ide, which are the per-branch clones, are excluded from
        /// the test for other users, so they do not keep the colour or size in place. The colour or
        /// size must be in its axis list, since RemoveAt with FindIndex's -1 throws.
        /// </summary>
        public static void removeProdutoGradeInList(ProdutoSearchGradeParameter produtoSearchGradeParameter, ProdutoGrade produtoGrade)
        {
            //Remove cor e tamanho da lista
            if (produtoGrade.Cor__Codigo.isNotZero() && !produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Cor__Codigo.Equals(produtoGrade.Cor__Codigo) && !i.Ide.Equals(produtoGrade.Ide)))
                produtoSearchGradeParameter.Cores.RemoveAt(produtoSearchGradeParameter.Cores.FindIndex(i => i.Codigo.Equals(produtoGrade.Cor__Codigo)));

            if (produtoGrade.Tamanho__Codigo.isNotZero() && !produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Tamanho__Codigo.Equals(produtoGrade.Tamanho__Codigo) && !i.Ide.Equals(produtoGrade.Ide)))
                produtoSearchGradeParameter.Tamanhos.RemoveAt(produtoSearchGradeParameter.Tamanhos.FindIndex(i => i.Codigo.Equals(produtoGrade.Tamanho__Codigo)));

            // Every copy of the grade with this Ide is removed, one per branch.
            produtoSearchGradeParameter.ListProdutoGrade.RemoveAll(i => i.Ide.Equals(produtoGrade.Ide));
        }
        #endregion

        /// <summary>
        /// Rejects confirming an entry when no grade has a quantity, or when qtdeTotal is non-zero
        /// and differs from qtdeInformada; a qtdeTotal of 0 skips the equality check. Example:
        /// informed 10 with total 8 throws; informed 10 with total 0 passes.
        /// </summary>
        public static void validQtdeListProdutoToEntrada(ProdutoSearchGradeParameter produtoSearchGradeParameter, decimal qtdeInformada, decimal qtdeTotal)
        {
            if (produtoSearchGradeParameter.ListProdutoGradeToEntrada.Count.isZero())
                throw new ExceptionFP("Informe a quantidade de pelo menos uma grade");

            if (!qtdeTotal.isZero() && !qtdeTotal.Equals(qtdeInformada))
                throw new ExceptionFP("A quantidade informada deve ser igual à total");
        }

        /// <summary>
        /// Records the quantity typed for one grade cell. Values beyond a precision of 18 or a
        /// scale of 5 are rejected, and a negative value is stored as 0. A positive value adds the
        /// grade to ListProdutoGradeToEntrada once, matched by Ide; zero or less removes the given
        /// object with List.Remove. Example: -2 sets qtdeEntrada to 0 and removes the grade.
        /// </summary>
        public static void addOrRemoveProdutoGradeInListProdutoToEntrada(ProdutoSearchGradeParameter produtoSearchGradeParameter, ProdutoGrade produtoGrade, decimal qtdeEntrada)
        {
            if (qtdeEntrada.isNotValidPrecisionAndScale(18, 5))
                throw new ExceptionFP("Qtde inválida.");

            produtoGrade.qtdeEntrada = qtdeEntrada.isGreaterThanEqualToZero() ? qtdeEntrada : Decimal.Zero;

            if (qtdeEntrada.isGreaterThanZero())
            {
                if (!produtoSearchGradeParameter.ListProdutoGradeToEntrada.Any(i => i.Ide.Equals(produtoGrade.Ide)))
                    produtoSearchGradeParameter.ListProdutoGradeToEntrada.Add(produtoGrade);
            }
            else if (qtdeEntrada.isLessThanEqualToZero())
                produtoSearchGradeParameter.ListProdutoGradeToEntrada.Remove(produtoGrade);
        }

        /// <summary>
        /// Sums qtdeEntrada over the row keys that contain "grade", which are the cell keys from
        /// getColumnFieldName; colunaTotal and the header keys do not match. Every matching value
        /// must be a ProdutoGrade.
        /// </summary>
        public static decimal calculaTotalLinha(IDictionary<string, object> linhaIdictionary)
        {
            return linhaIdictionary.Where(i => i.Key.Contains("grade")).Select(i => ((ProdutoGrade)i.Value).qtdeEntrada).Sum();
        }

        /// <summary>
        /// Sums qtdeEntrada of one column across all grid rows. The key comes from
        /// getColumnFieldName with the same adjustment, so every row must hold that key and a
        /// ProdutoGrade under it.
        /// </summary>
        public static decimal calculaTotalColuna(ProdutoSearchGradeParameter produtoSearchGradeParameter, int indexColuna, bool ajustarIndex = false, int indexParaAjustar = 1)
        {
            return produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Select(i => ((ProdutoGrade)((IDictionary<string, object>)i)[getColumnFieldName(indexColuna, ajustarIndex, indexParaAjustar)]).qtdeEntrada).Sum();
        }

        /// <summary>
        /// Adds up the colunaTotal stored in each row, so the result uses whichever quantity, entry
        /// or stock, the rows were built with.
        /// </summary>
        public static decimal calculaTotalGeral(ProdutoSearchGradeParameter produtoSearchGradeParameter)
        {
            return produtoSearchGradeParameter.ListExpandoObjProdutosGrade.Select(i => ((IDictionary<string, object>)i)["colunaTotal"].toDecimal()).Sum();
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the size-code-0 test applies when the branch puts
        /// sizes on the horizontal axis, and the colour-code-0 test applies otherwise.
        /// </summary>
        public static bool existsAnyTamanhoOrCorWithCodigoZeroInList(ProdutoSearchGradeParameter produtoSearchGradeParameter)
            => Login.get.Filial.isTamanhoEixoHorizontal() && produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Tamanho__Codigo.isZero()) ||
                                                                  !Login.get.Filial.isTamanhoEixoHorizontal() && produtoSearchGradeParameter.ListProdutoGrade.Any(i => i.Cor__Codigo.isZero());

        /// <summary>
        /// Loads live grades by Ide. An empty input returns a new empty list without building any
        /// query.
        /// </summary>
        public static List<ProdutoGrade>  listProdutoGradeByIdes(List<Guid> listProdutoGrade)
        {
            if (listProdutoGrade.isEmpty())
                return new List<ProdutoGrade>();

            var db = new ProdutoGradeDAL();
            db.where = SqlFilter.inForGuid<ProdutoGrade>(() => db.tbl.Ide, listProdutoGrade) + " AND" + @"
                          " + SqlFilter.notEqual<ProdutoGrade>(() => db.tbl.Status);
            db.param = new List<SqlParameter>{
                        SqlDbParameter.create<ProdutoGrade>(()=>db.tbl.Status, SqlDbType.Int, Status.Excluido.toInt())
                    };
            return db.list();
        }
    }
}
