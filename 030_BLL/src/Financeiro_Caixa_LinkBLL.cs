/*
 * Reads and writes Financeiro_Caixa_Link rows, each of which pairs a parent Ide_Pai with a child
 * Ide_Filho, and also uses those pairs to fetch the linked Financeiro_Conta and ContaBancariaMov
 * records. Each method builds a fresh DAL object, fills its where and param strings (and sometimes
 * select, join or orderby), then calls one final operation such as get, list, del or updateField.
 * Most reads leave out rows whose Status is Bridge_Apagado. Removal depends on Login.get.BridgeOn:
 * when it is off, rows are deleted outright; when it is on, each row is given Status
 * Bridge_Apagado and saved again through save.
 */
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ContaBancariaViewModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;

namespace BLL
{
    public class Financeiro_Caixa_LinkBLL
    {

        /// <summary>
        /// Looks the object up by Ide in the unit of work's context to choose between Add and
        /// Update, then commits through the repository. Unlike save, it never changes SaveWeb.
        /// </summary>
        [Obsolete("Método substituído pelo save(). Necessita refatorar as referências.")]
        public static void old_save(Financeiro_Caixa_Link obj, UnitOfWork unitOfWork)
        {
            Financeiro_Caixa_LinkRepository c = new Financeiro_Caixa_LinkRepository();
            // An empty Ide is replaced before the Find call, so the lookup always searches for a
            // concrete key.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;
            if (c.Find(unitOfWork.Context, obj.Ide) == null)
                c.Add(obj, unitOfWork.Context);
            else
                c.Update(obj, unitOfWork.Context);
            c.Commit();
        }
        /// <summary>
        /// Writes through the DAL instead of the repository; the Bridge_Apagado updates in
        /// delFilhos, delPais and setLinkBridge all go through here.
        /// </summary>
        public static void save(Financeiro_Caixa_Link obj)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // Outside the sync bridge, the change time is stamped and SaveWeb is cleared. Inside
            // it, DataAlteracao and SaveWeb stay as they are on the object.
            if (Login.get.isNotSyncBridge())
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            db.save(obj);
        }
        /// <summary>
        /// Both ides must match the same row, and Status is not filtered, so a link already marked
        /// Bridge_Apagado is still returned.
        /// </summary>
        public static Financeiro_Caixa_Link get(Guid idePai, Guid ideFilho)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide_Pai) + @" AND
                              " + SqlFilter.equalOnlyField(() => db.tbl.Ide_Filho);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, idePai),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, ideFilho)
            };
            return db.get();
        }
        /// <summary>
        /// Removes every link whose child is ideFilho, either with a real delete or, when BridgeOn
        /// is set, by marking the rows Bridge_Apagado.
        /// </summary>
        public static void delFilhos(Guid ideFilho)
        {
            // With BridgeOn false, one DELETE filtered on Ide_Filho clears all matching rows, and
            // the method returns before the marking loop.
            if (!Login.get.BridgeOn)
            {
                Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
                db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide_Filho) ?? "";
                db.param = new List<SqlParameter>() {
                    SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, ideFilho)
                };
                db.del();
                return;
            }
            // listLinkFilho leaves out rows that are already Bridge_Apagado, so those are not
            // marked again. The DataAlteracao set below is overwritten by save unless the session
            // is the sync bridge.
            List<Financeiro_Caixa_Link> lst = listLinkFilho(ideFilho);
            foreach (var i in lst)
            {
                i.Status = (int)Util.Enumerators.Registro.Status.Bridge_Apagado;
                i.DataAlteracao = DateTime.Now;
                save(i);
            }
        }
        /// <summary>
        /// Same as delFilhos, but the filter is on Ide_Pai.
        /// </summary>
        public static void delPais(Guid idePai)
        {
            if (!Login.get.BridgeOn)
            {
                Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
                db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide_Pai) ?? "";
                db.param = new List<SqlParameter>() {
                    SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, idePai)
                };
                db.del();
                return;
            }
            List<Financeiro_Caixa_Link> lst = listLinkPai(idePai);
            foreach (var i in lst)
            {
                i.Status = (int)Util.Enumerators.Registro.Status.Bridge_Apagado;
                i.DataAlteracao = DateTime.Now;
                save(i);
            }



        }
        /// <summary>
        /// Returns the accounts that are parents of ideContaFilho by joining conta.Ide to
        /// link.Ide_Pai and filtering on link.Ide_Filho. The Status filter applies to the conta's
        /// Status, not the link's. Results are ordered by Sequencia, ascending.
        /// </summary>
        public static List<Financeiro_Conta> listContasPai(Guid ideContaFilho)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.select = db.tbl.selectJoinCliente() ?? "";
            db.join = db.tbl.joinCliente() + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroCaixaLinkDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.FinanceiroCaixaLinkDR.Ide_Pai);
            db.where = SqlFilter.equal(() => db.tbl.FinanceiroCaixaLinkDR.Ide_Filho) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.FinanceiroCaixaLinkDR.Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, ideContaFilho),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Sequencia);
            return db.listJoinClienteOrderBy();
        }
        /// <summary>
        /// Same as listContasPai with the sides reversed: it joins on link.Ide_Filho and filters by
        /// link.Ide_Pai, so it returns the children of ideContaPai.
        /// </summary>
        public static List<Financeiro_Conta> listContasFilho(Guid ideContaPai)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.select = db.tbl.selectJoinCliente() ?? "";
            db.join = db.tbl.joinCliente() + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroCaixaLinkDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.FinanceiroCaixaLinkDR.Ide_Filho);
            db.where = SqlFilter.equal(() => db.tbl.FinanceiroCaixaLinkDR.Ide_Pai) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.FinanceiroCaixaLinkDR.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, ideContaPai),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Sequencia);
            return db.listJoinClienteOrderBy();
        }
        /// <summary>
        /// Gets the bank movements from the repository with the flag set to false and converts each
        /// one into a Financeiro_Conta of type PAGAMENTO_BANCO, keeping their order.
        /// </summary>
        public static List<Financeiro_Conta> listMovBancariaFilho(Guid ide)
        {
            Financeiro_Caixa_LinkRepository repo = new Financeiro_Caixa_LinkRepository();
            List<ContaBancariaMov> lstContaBancaria = repo.listMovBancaria(ide, false).ToList() ?? new List<ContaBancariaMov>();
            List<Financeiro_Conta> contas = new List<Financeiro_Conta>();

            lstContaBancaria.ForEach(i => contas.Add(ContaBancariaMovBLL.convertToFinanceiro_Conta(i, Financeiro_Conta.TIPO.PAGAMENTO_BANCO, false)));
            return contas;
        }
        /// <summary>
        /// Makes the same repository call with the flag set to true and returns the
        /// ContaBancariaMov records without converting them.
        /// </summary>
        public static List<ContaBancariaMov> listMovContaFilho(Guid ide)
        {

            Financeiro_Caixa_LinkRepository repo = new Financeiro_Caixa_LinkRepository();
            List<ContaBancariaMov> lstContaBancaria = repo.listMovBancaria(ide, true).ToList() ?? new List<ContaBancariaMov>();

            return lstContaBancaria;

        }

        /// <summary>
        /// includeApagado set to true returns only rows whose Status equals Bridge_Apagado. When it
        /// is false, those rows are left out. Neither setting returns both kinds.
        /// </summary>
        public static List<Financeiro_Caixa_Link> listLinkFilho(Guid ide, bool includeApagado = false)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide_Filho) ?? "";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, ide)
            };

            if (includeApagado)
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Status);
            else
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Status);

            // One Status parameter covers both branches, because both compare against the same
            // Bridge_Apagado value.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado));

            return db.list();
        }
        /// <summary>
        /// Matches any child ide in the list, leaving out Bridge_Apagado rows.
        /// </summary>
        public static List<Financeiro_Caixa_Link> listLinkFilho(List<Guid> ideFilho)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide_Filho, ideFilho) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado)
            };
            // An empty list returns an empty result without running the query.
            return (ideFilho.Any()) ? db.list() : new List<Financeiro_Caixa_Link>();
        }
        /// <summary>
        /// Returns the links whose parent is ide, leaving out Bridge_Apagado rows.
        /// </summary>
        public static List<Financeiro_Caixa_Link> listLinkPai(Guid ide)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide_Pai) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado),
            };
            return db.list();
        }
        /// <summary>
        /// Same as the single-ide overload but matches against a list; an empty list returns an
        /// empty result without querying.
        /// </summary>
        public static List<Financeiro_Caixa_Link> listLinkPai(List<Guid> idePai)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide_Pai, idePai) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado)
            };
            return (idePai.Any()) ? db.list() : new List<Financeiro_Caixa_Link>();
        }
        /// <summary>
        /// Binds the same ide on both sides, so it returns the links where ide is either the parent
        /// or the child.
        /// </summary>
        public static List<Financeiro_Caixa_Link> listLinkPaiFilho(Guid ide)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            // The parentheses keep the OR ahead of the Status test. Without them, "Pai OR Filho
            // AND Status" would read as Pai OR (Filho AND Status), so Bridge_Apagado rows matched
            // by Ide_Pai would get through.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide_Pai) + @" OR 
                           " + SqlFilter.equal(() => db.tbl.Ide_Filho) + @") AND
                           " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado)
            };
            return db.list();
        }
        /// <summary>
        /// Looks rows up by their own Ide. An empty input returns early, before a DAL is even
        /// built.
        /// </summary>
        public static List<Financeiro_Caixa_Link> listFinanceiroCaixaLinkByIdes(List<Guid> idesFinanceiroCaixaLink)
        {
            if (idesFinanceiroCaixaLink.isEmpty()) return new List<Financeiro_Caixa_Link>();
            var db = new Financeiro_Caixa_LinkDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesFinanceiroCaixaLink) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado)
            };
            return db.list();
        }
        /// <summary>
        /// Returns true when no row has this exact Ide_Pai/Ide_Filho pair. There is no Status
        /// filter, so a Bridge_Apagado row with the same pair also counts as existing.
        /// </summary>
        public static bool valNotExistsForBridge(Financeiro_Caixa_Link obj)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide_Pai) + ") AND (" + SqlFilter.equal(() => db.tbl.Ide_Filho) + ")";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, obj.Ide_Pai),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, obj.Ide_Filho)
            };
            return db.notExists();
        }
        /// <summary>
        /// Saves each incoming link only when its pair is not found by valNotExistsForBridge, so
        /// existing pairs are left unchanged.
        /// </summary>
        public static void setLinkBridge(List<Financeiro_Caixa_Link> links)
        {
            foreach (var i in links)
            {
                if (valNotExistsForBridge(i)) save(i);
            }
        }
        /// <summary>
        /// Runs one UPDATE that sets Status to Bridge_Apagado and DataAlteracao to the current time
        /// on every link that has one of the given ides as child or as parent. It ignores BridgeOn
        /// and skips save, so SaveWeb is left unchanged.
        /// </summary>
        public static void removeAssociacoesConta(List<Guid> idesRemoverAssociacoes)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao);
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide_Filho, idesRemoverAssociacoes) + @" OR
                          " + SqlFilter.inForGuidOnlyField(() => db.tbl.Ide_Pai, idesRemoverAssociacoes) + @" ";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
            };
            db.updateField();
        }
        /// <summary>
        /// Self-joins the link table, giving the second copy the alias "filho", on a shared
        /// Ide_Filho. For each parent in the input it returns the pairs (parent, other parent of
        /// the same child). For example, with links (P1,C) and (P2,C) and input [P1], the result
        /// holds (P1,P1) and (P1,P2), because each row also joins to itself.
        /// </summary>
        internal static List<FinanceiroCaixaLinkForContaBancariaMovViewModel> getContaBancariaMov(List<Guid> contaBancariaMovIdeForComparison)
        {
            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();
            // The second DR has to be assigned before the select and join below read its
            // TABLE_ALIAS and fields.
            db.tbl.FinanceiroCaixaLink2DR = new Financeiro_Caixa_LinkDR();
            db.select = SqlField.get(() => db.tbl.Ide_Pai) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroCaixaLink2DR.Ide_Pai, "filho");
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroCaixaLink2DR.TABLE_ALIAS, () => db.tbl.Ide_Filho, () => db.tbl.FinanceiroCaixaLink2DR.Ide_Filho, db.tbl.TABLE_ALIAS, null, "filho");
            // Bridge_Apagado rows are left out on both sides of the join, so a deleted link breaks
            // the pairing from either end.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide_Pai, contaBancariaMovIdeForComparison) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.FinanceiroCaixaLink2DR.Status, "filho");

            // These parameters are appended to the DAL's existing param list rather than replacing
            // it. The two Status parameters differ only by the "filho" alias.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, alias: "filho"), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado));

            // The index builder and fill delegates from tbl map the two selected columns into the
            // view model.
            return db.listJoin<FinanceiroCaixaLinkForContaBancariaMovViewModel>(db.tbl.buildIndexForContaBancariaMovLink, db.tbl.fillForContaBancariaMovLink);
        }
        /// <summary>
        /// Follows each link whose parent is ide to its child, which is joined as a
        /// Movimento_Produto Ide, and returns that product's Movimento__Ide.
        /// </summary>
        public static List<Guid> listIdeMovimentoByIdePai(Guid ide)
        {

            Financeiro_Caixa_LinkDAL db = new Financeiro_Caixa_LinkDAL();

            // This DAL supplies only the table alias, the fields and the fill delegates; the query
            // itself runs through db.
            Movimento_ProdutoDAL movimentoProdutoDAL = new Movimento_ProdutoDAL();

            db.select = SqlField.get(() => movimentoProdutoDAL.tbl.Movimento__Ide);
            // This is a LEFT JOIN, so a child with no matching Movimento_Produto row still
            // produces a result row, with no Movimento__Ide value.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, movimentoProdutoDAL.tbl.TABLE_ALIAS, () => db.tbl.Ide_Filho, () => movimentoProdutoDAL.tbl.Ide,
                db.tbl.TABLE_ALIAS, null, null);

            db.where = SqlFilter.equal(() => db.tbl.Ide_Pai) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create( SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Bridge_Apagado),
            };

           // The rows are read with Movimento_Produto's delegates because the only selected column
           // comes from that table.
           return db.listJoin(movimentoProdutoDAL.tbl.buildIndexMovimentoForEntregaProgramada, movimentoProdutoDAL.tbl.fillMovimentoForEntregaProgramada);

        }
    }
}
