/*
 * Runs the life of a register session: opening it with a change fund, cash entries, withdrawals
 * and Pix withdrawals while it is open, and closing it with the counted amounts. Every money row
 * is a Financeiro_Caixa built by createFinanceiroCaixa and linked by Caixa_MovIde, so getSaldo can
 * sum a session field by field. A session counts as open while its Fechamento equals
 * Tool.getDefaultDateTime(); filterAberto adds that test to every "open" lookup. Queries are built
 * by setting select, join, where and param on a DAL, and filters that call param.Add need the list
 * created first. Opening, crediting, Pix withdrawal and closing each run their writes in a
 * DbHelper.instance transaction, and the operator, branch and machine come from Login.get.
 */
using DAL;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.FinanceiroCaixaMovViewModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Cash-register sessions (Financeiro_Caixa_Mov): opening with the change fund, cash
    /// withdrawals and entries during the session, closing with the counted amounts, and the
    /// lookups of the session that is open for a register or an operator. The session's money
    /// rows are Financeiro_Caixa entries linked by Caixa_MovIde.
    /// </summary>
    public class Financeiro_Caixa_MovBLL
    {
        #region DML

        /// <summary>
        /// Checks the required fields in this order and throws an ExceptionFP for the first one
        /// missing, so only one message reaches the user at a time.
        /// </summary>
        public static void isValid(Financeiro_Caixa_Mov obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (obj.Filial.isZero()) throw new ExceptionFP("Filial é obrigatória.");
            if (obj.Caixa.isZero()) throw new ExceptionFP("Caixa é obrigatório.");
            if (obj.Abertura.isDefaultDate()) throw new ExceptionFP("Data de abertura é obrigatória.");
        }

        public static void save(Financeiro_Caixa_Mov obj)
        {
            // The Ide is generated before validation, so a new session passes the Ide rule and is
            // inserted with a fresh key.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // A session received from the Bridge keeps the change date and the sync flag it came
            // with; a local change is stamped so that it travels again.
            if (Login.get.isNotSyncBridge())
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // The DAL decides between insert and update. Both local saves and Bridge saves end
            // here.
            new Financeiro_Caixa_MovDAL().save(obj);
        }

        /// <summary>
        /// Replaces an employee key with another in both the opening and the closing operator
        /// columns, using two separate UPDATE statements. The "novo" suffix gives the SET parameter
        /// a different name from the WHERE parameter on the same column, so the old and new keys
        /// can sit side by side in one statement.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            var db = new Financeiro_Caixa_MovDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Abertura_Usuario__Ide, "novo");
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Abertura_Usuario__Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura_Usuario__Ide, "novo"), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura_Usuario__Ide), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();

            // A fresh DAL is used so that the field, where and param of the first update do not
            // carry into the second.
            db = new Financeiro_Caixa_MovDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Fechamento_Usuario__Ide, "novo");
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Fechamento_Usuario__Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechamento_Usuario__Ide, "novo"), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechamento_Usuario__Ide), SqlDbType.UniqueIdentifier, ideAntigo)
            };
            db.updateField();
        }

        #endregion

        #region Get

        /// <summary>
        /// The session with its branch, register and operators; an empty session when there is none.
        /// </summary>
        public static Financeiro_Caixa_Mov get(Guid ide)
        {
            var db = createDalJoin();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.getJoin();
        }

        /// <summary>
        /// The session the operator has open in the logged branch (the latest, when there are
        /// several); an empty session when there is none.
        /// </summary>
        public static Financeiro_Caixa_Mov getCaixaAbertoByUsuario(Funcionario usuario, FiltrarCaixa filtro = FiltrarCaixa.CaixaMibevio)
        {
            // The operator and the logged branch go in first, because filterAberto appends to this
            // where with AND.
            var db = createDalJoin();
            db.where = SqlFilter.equal(() => db.tbl.Abertura_Usuario__Ide) + " AND " + SqlFilter.equal(() => db.tbl.Filial);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura_Usuario__Ide), SqlDbType.UniqueIdentifier, usuario.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, Login.get.Filial.Codigo)
            };
            // With the default filter CaixaMibevio, filterAberto adds CaixaWeb = false, so a
            // session the operator has open on a web register is not returned here.
            filterAberto(db, filtro);
            // The sessions are sorted newest opening first, so when an operator somehow has more
            // than one open session, the latest one is the one returned.
            db.orderby = SqlOrderBy.descending(() => db.tbl.Abertura);
            return db.getJoinOrderBy();
        }

        /// <summary>
        /// Uses the default CaixaMibevio filter, so an open web-register session does not count,
        /// and the search covers only Login.get's branch.
        /// </summary>
        public static bool hasCaixaMovAbertoByUsuario(Funcionario usuario) => getCaixaAbertoByUsuario(usuario).Ide.isNotEmpty();

        public static bool hasNotCaixaMovAbertoByUsuario(Funcionario usuario) => !hasCaixaMovAbertoByUsuario(usuario);

        /// <summary>
        /// Throws when the logged operator has no open session.
        /// </summary>
        public static void validCaixaAberto()
        {
            // Reads the open session again from the database on every call instead of trusting
            // Login.get.CaixaMov.
            if (hasNotCaixaMovAbertoByUsuario(Login.get.User))
                throw new ExceptionFP("Não tem caixa aberto!");
        }

        /// <summary>
        /// The open session of the register (in the branch, when one is given), with its branch,
        /// register and operators; an empty session when the register is not open.
        /// </summary>
        public static Financeiro_Caixa_Mov getCaixaMovAbertoByCaixa(int caixa, int filial = 0, FiltrarCaixa filtro = FiltrarCaixa.Ambos)
        {
            // The order matters here. filterCaixa assigns where, and filterAberto then appends the
            // open and kind tests to it. Swapping the two calls would drop the open filter.
            var db = createDalJoin();
            filterCaixa(db, caixa, filial);
            filterAberto(db, filtro);
            db.orderby = SqlOrderBy.descending(() => db.tbl.Abertura);
            return db.getJoinOrderBy();
        }

        /// <summary>
        /// Returns Ide of the light row, which is empty when the register has no open session.
        /// isValidToOpen and the closing transfer depend on that empty result.
        /// </summary>
        public static Guid getIdeCaixa_MovAbertoByCaixa(int caixa, int filial = 0, FiltrarCaixa filtro = FiltrarCaixa.Ambos) =>
            getCaixa_MovAbertoByCaixaLight(caixa, filial, null, filtro).Ide;

        /// <summary>
        /// The open session row of the register alone, without its related records.
        /// </summary>
        public static Financeiro_Caixa_Mov getCaixa_MovAbertoByCaixaLight(int caixa, int filial, UnitOfWork unitOfWork = null, FiltrarCaixa filtro = FiltrarCaixa.Ambos)
        {
            var db = new Financeiro_Caixa_MovDAL();
            // filterCaixa and filterAberto call Add on db.param, so the list is created before
            // either of them runs.
            db.param = new List<SqlParameter>();
            filterCaixa(db, caixa, filial);
            filterAberto(db, filtro);
            db.orderby = SqlOrderBy.descending(() => db.tbl.Abertura);
            return db.getOrderBy();
        }

        /// <summary>
        /// The session the logged operator has open, when it is on this register; otherwise the
        /// register's open session in the logged branch.
        /// </summary>
        public static Guid getIdeCaixaMovAbertoByCaixaAndVerifyLogin(Caixa caixa)
        {
            // The session cached in Login is reused only when it is set, belongs to this register
            // code and is still open in the database. isCloseCaixaMov also returns true for a
            // session that no longer exists.
            if (Login.get.CaixaMov.Ide.isNotEmpty() && Login.get.CaixaMov.Caixa.Equals(caixa.Codigo) && !isCloseCaixaMov(Login.get.CaixaMov.Ide))
                return Login.get.CaixaMov.Ide;

            // Falls back to a query restricted to the logged branch, with filter Ambos, so a web
            // or desktop session on this register is found either way.
            return getIdeCaixa_MovAbertoByCaixa(caixa.Codigo, Login.get.Filial.Codigo);
        }

        /// <summary>
        /// True when the session is closed, or does not exist (or is not of the kind filtered).
        /// </summary>
        public static bool isCloseCaixaMov(Guid ide, FiltrarCaixa filtro = FiltrarCaixa.Ambos)
        {
            // The query is Ide = @ide AND Fechamento = default date (AND CaixaWeb when filtered),
            // and notExists turns "no open match" into true. For example, filtering CaixaWeb on an
            // open desktop session also returns true.
            var db = new Financeiro_Caixa_MovDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            filterAberto(db, filtro);
            return db.notExists();
        }

        [Obsolete("Método substituído pelo isCloseCaixaMov(). Necessita refatorar as referências com UnitOfWork.")]
        public static bool old_isCloseCaixaMov(Guid ide, UnitOfWork unitOfWork) => isCloseCaixaMov(ide);

        /// <summary>
        /// Counts open sessions, not registers, of both kinds in the logged branch. A register with
        /// two open sessions adds two.
        /// </summary>
        public static int countCaixasEmAberto()
        {
            var db = new Financeiro_Caixa_MovDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, Login.get.Filial.Codigo) };
            filterAberto(db, FiltrarCaixa.Ambos);
            return db.count();
        }

        /// <summary>
        /// The latest session closed on this machine: it holds the change fund left for the next
        /// opening.
        /// </summary>
        public static Financeiro_Caixa_Mov getLastByMachineMac(string machineMac)
        {
            // Matches on SaveMachineMac, which abrir fills with the login machine's MAC when it is
            // not already set. Only closed sessions qualify, meaning those whose Fechamento
            // differs from the default date.
            var db = new Financeiro_Caixa_MovDAL();
            db.where = SqlFilter.equal(() => db.tbl.SaveMachineMac) + " AND " + SqlFilter.notEqual(() => db.tbl.Fechamento);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveMachineMac), SqlDbType.VarChar, machineMac),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechamento), SqlDbType.DateTime, Tool.getDefaultDateTime())
            };
            // The newest closing comes first, so the session returned is the latest one closed for
            // that MAC.
            db.orderby = SqlOrderBy.descending(() => db.tbl.Fechamento);
            return db.getOrderBy();
        }

        /// <summary>
        /// The next session number of the branch (the logged-in one unless given) or of all branches.
        /// </summary>
        public static int nextMov_Caixa(bool porFilial = true, int? filial = null)
        {
            // Only sessions with Mov_Caixa greater than zero are read, so unnumbered rows take no
            // part. The next number is getLast on that field plus one.
            var db = new Financeiro_Caixa_MovDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Mov_Caixa);
            db.where = SqlFilter.greater(() => db.tbl.Mov_Caixa);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Mov_Caixa), SqlDbType.Int, 0) };
            // When porFilial is false the sequence spans all branches, and the filial argument is
            // then ignored. When porFilial is true, a null filial means the logged branch.
            if (porFilial)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, filial ?? Login.get.Filial.Codigo));
            }
            return db.getLast() + 1;
        }

        /// <summary>
        /// A session received from the server keeps the number it has here; a new one takes the
        /// next local number when its own is taken by another session of the branch.
        /// </summary>
        public static void nextCaixaMovNumeroForBridge(Financeiro_Caixa_Mov obj)
        {
            // A session that already exists locally keeps its stored number even if the incoming
            // object carries another one, so syncing again does not renumber it.
            var local = getCaixa_MovByIde(obj.Ide);
            if (local.Ide.isNotEmpty())
            {
                obj.Mov_Caixa = local.Mov_Caixa;
                return;
            }

            var db = new Financeiro_Caixa_MovDAL();
            // A conflict is another session (a different Ide) with the same number in the same
            // branch.
            db.where = SqlFilter.equal(() => db.tbl.Mov_Caixa) + " AND " + SqlFilter.equal(() => db.tbl.Filial) + " AND " + SqlFilter.notEqual(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Mov_Caixa), SqlDbType.Int, obj.Mov_Caixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            // Example: an incoming session numbered 7 for branch 2, while a local session with
            // another Ide already holds 7 in branch 2, gets nextMov_Caixa for branch 2. An
            // incoming 0 is always renumbered.
            if (obj.Mov_Caixa.isZero() || db.exists())
                obj.Mov_Caixa = nextMov_Caixa(filial: obj.Filial);
        }

        /// <summary>
        /// True when the employee opened or closed any session, in any branch and in any state.
        /// </summary>
        public static bool valExisteByFuncionario(Guid ideFuncionario)
        {
            var db = new Financeiro_Caixa_MovDAL();
            // The parentheses keep the OR together, so that any filter appended to this where
            // later would apply to both columns.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Abertura_Usuario__Ide) + " OR " + SqlFilter.equal(() => db.tbl.Fechamento_Usuario__Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura_Usuario__Ide), SqlDbType.UniqueIdentifier, ideFuncionario),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechamento_Usuario__Ide), SqlDbType.UniqueIdentifier, ideFuncionario)
            };
            return db.exists();
        }

        /// <summary>
        /// Quantity, total quantity and value of the items cancelled in the movements of the
        /// sessions.
        /// </summary>
        public static Financeiro_Caixa_Mov getItensCancelados(List<Guid> idesCaixaMov)
        {
            // An empty list returns a new session without querying, so the caller reads its
            // cancelled-item fields as the object's defaults.
            if (idesCaixaMov.isEmpty()) return new Financeiro_Caixa_Mov();

            var db = new Movimento_ProdutoDAL();
            var mov = db.tbl.MovimentoDR;
            // Three aggregates: the COUNT of cancelled item rows, and the summed quantity and
            // total value. ISNULL turns the sums into 0 when no row matches, so the fill never
            // receives NULL.
            db.select = "COUNT(" + SqlField.tableAndField(() => db.tbl.Ide) + "), ISNULL(SUM(" + SqlField.tableAndField(() => db.tbl.Qtde) + "), 0), " +
                        "ISNULL(SUM(" + SqlField.tableAndField(() => db.tbl.Valor_Total) + "), 0)";
            // Item rows reach their session only through their Movimento, so the INNER JOIN keeps
            // just the items whose movement belongs to one of the given sessions.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, mov.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => mov.Ide, db.tbl.TABLE_ALIAS);
            db.where = SqlFilter.inForGuid(() => mov.Caixa_MovIde, idesCaixaMov) + " AND " + SqlFilter.equal(() => db.tbl.Tipo);
            // Tipo is compared with the description text of CANCELADO, because that text is what
            // the column stores.
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.CANCELADO.toStringDescription()) };

            var fill = new DAL.DataRecords.Financeiro_Caixa_MovDR();
            // The first lambda builds no index. fillItensCancelados maps the three aggregate
            // columns onto the returned session object.
            return db.getJoin(dr => { }, dr => fill.fillItensCancelados(dr));
        }

        #endregion

        #region Lists

        /// <summary>
        /// Sessions of the branch given (the logged branch when none is) for the register screens:
        /// open and/or closed, opened in the period (when one is given), of the register and operator (when given).
        /// </summary>
        public static List<FinanceiroCaixaMovForCaixaPdvViewModel> list(bool aberto, bool fechado, DateTime dataIN, DateTime dataFN, int caixa, Funcionario funcionario, string orderBy, int filial = 0)
        {
            // Builds the grid rows: number, register name, opening, closing, opening operator's
            // name, machine name and register code, in the order the view model's index builder
            // expects.
            var db = new Financeiro_Caixa_MovDAL();
            var funcionarioDR = db.tbl.Abertura_UsuarioObjDR;
            db.select = SqlField.get(() => db.tbl.Ide) + ", " + SqlField.get(() => db.tbl.Mov_Caixa) + ", " +
                        SqlField.get(() => db.tbl.CaixaDR.Nome) + ", " + SqlField.get(() => db.tbl.Abertura) + ", " +
                        SqlField.get(() => db.tbl.Fechamento) + ", " + SqlField.get(() => funcionarioDR.Nome) + ", " +
                        SqlField.get(() => db.tbl.MachineName) + ", " + SqlField.get(() => db.tbl.CaixaDR.Codigo);
            // The INNER join drops sessions whose register row is missing. The LEFT join keeps
            // sessions whose opening operator is missing, leaving the name empty.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.CaixaDR.TABLE_ALIAS, () => db.tbl.Caixa__Ide, () => db.tbl.CaixaDR.Ide, db.tbl.TABLE_ALIAS) +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, funcionarioDR.TABLE_ALIAS, () => db.tbl.Abertura_Usuario__Ide, () => funcionarioDR.Ide);
            db.where = SqlFilter.equal(() => db.tbl.Filial);
            // A filial of zero falls back to the logged branch, so the list never spans branches.
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, filial.isNotZero() ? filial : Login.get.Filial.Codigo) };

            // Only open, only closed, or both.
            if (aberto != fechado)
            {
                // Example: aberto=true, fechado=false adds Fechamento = default date, which gives
                // open sessions only. When both flags are true, or both are false, this block is
                // skipped and every state is listed.
                db.where += " AND " + (aberto ? SqlFilter.equal(() => db.tbl.Fechamento) : SqlFilter.notEqual(() => db.tbl.Fechamento));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechamento), SqlDbType.DateTime, Tool.getDefaultDateTime()));
            }
            // The period is applied when at least one bound is given. A missing start stays the
            // default date, which leaves the start unbounded in practice, and a missing end
            // becomes today.
            if (dataIN.isNotDefaultDate() || dataFN.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Abertura, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura, "IN"), SqlDbType.DateTime, dataIN.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura, "FN"), SqlDbType.DateTime, (dataFN.isDefaultDate() ? DateTime.Now : dataFN).Date));
            }
            if (caixa.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Caixa);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa), SqlDbType.Int, caixa));
            }
            // A null employee or one with an empty Ide means any operator. The filter is on the
            // opening operator only.
            if (funcionario != null && funcionario.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Abertura_Usuario__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Abertura_Usuario__Ide), SqlDbType.UniqueIdentifier, funcionario.Ide));
            }

            // orderBy is used as the ORDER BY text unchanged when it is given. Otherwise the
            // newest opening comes first.
            db.orderby = orderBy.isNotEmpty() ? orderBy : SqlOrderBy.descending(() => db.tbl.Abertura);
            return db.listJoinOrderBy(db.tbl.buildIndexForCaixaPdvViewModel, db.tbl.fillForCaixaPdvViewModel);
        }

        /// <summary>
        /// The sessions whose TEF transactions the TEF totals report adds up.
        /// </summary>
        public static List<FinanceiroCaixaMovForCaixaPdvViewModel> listForRelatorioTef(bool aberto, bool fechado, DateTime dataIN, DateTime dataFN, int caixa, Funcionario funcionario, string orderBy) =>
            list(aberto, fechado, dataIN, dataFN, caixa, funcionario, orderBy);

        /// <summary>
        /// The database field behind each column of the sessions grid.
        /// </summary>
        public static string getCustomOrderBy(string propertyName)
        {
            // Maps a grid property name to a table-qualified field of the same tables that list
            // joins. An unknown name falls back to the opening date.
            var db = new Financeiro_Caixa_MovDAL();
            switch (propertyName)
            {
                case nameof(FinanceiroCaixaMovForCaixaPdvViewModel.MovCaixa): return SqlField.tableAndField(() => db.tbl.Mov_Caixa);
                case nameof(FinanceiroCaixaMovForCaixaPdvViewModel.Caixa__Nome): return SqlField.tableAndField(() => db.tbl.CaixaDR.Nome);
                case nameof(FinanceiroCaixaMovForCaixaPdvViewModel.Fechamento):
                case nameof(FinanceiroCaixaMovForCaixaPdvViewModel.getFechamento): return SqlField.tableAndField(() => db.tbl.Fechamento);
                case nameof(FinanceiroCaixaMovForCaixaPdvViewModel.AberturaUsuario__Nome): return SqlField.tableAndField(() => db.tbl.Abertura_UsuarioObjDR.Nome);
                case nameof(FinanceiroCaixaMovForCaixaPdvViewModel.MachineName): return SqlField.tableAndField(() => db.tbl.MachineName);
                default: return SqlField.tableAndField(() => db.tbl.Abertura);
            }
        }

        public static List<Financeiro_Caixa_Mov> listFinanceiroCaixaMovByIdes(List<Guid> ides)
        {
            // An empty list returns an empty result without building an IN over no values.
            if (ides.isEmpty()) return new List<Financeiro_Caixa_Mov>();

            var db = new Financeiro_Caixa_MovDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }

        /// <summary>
        /// The sessions with their related records and their money rows.
        /// </summary>
        public static List<Financeiro_Caixa_Mov> listAndFillMovimentos(List<Guid> idesCaixaMov)
        {
            // Reads each session with get, one query per Ide plus one for its money rows, and
            // keeps the input order. An Ide with no session is skipped without an error.
            var lista = new List<Financeiro_Caixa_Mov>();
            foreach (Guid ide in idesCaixaMov)
            {
                var caixaMov = get(ide);
                if (caixaMov.Ide.isEmpty()) continue;

                caixaMov.Movimentacao = Financeiro_CaixaBLL.listByCaixaMovIde(ide);
                lista.Add(caixaMov);
            }
            return lista;
        }

        #endregion

        #region Abertura

        /// <summary>
        /// True when the register holds money moved while it had no open session (back-office
        /// movements): that money is zeroed before a session is opened.
        /// </summary>
        public static bool needsZerarCaixa(Financeiro_Caixa_Mov obj) => getSaldoPendente(obj.Caixa, obj.Filial).SaldoFinal().isNotZero();

        /// <summary>
        /// The checks run in this order: the register is given, the change fund is not negative
        /// (zero is allowed), the register has no open session, and the given opening operator has
        /// no open session. With filial 0, the register is checked in every branch.
        /// </summary>
        public static void isValidToOpen(Financeiro_Caixa_Mov obj, decimal saldoInicial)
        {
            if (obj.Caixa.isZero()) throw new ExceptionFP("Informe o caixa.");
            if (saldoInicial.isLessThanZero()) throw new ExceptionFP("O fundo de troco não pode ser negativo.");
            if (getIdeCaixa_MovAbertoByCaixa(obj.Caixa, obj.Filial).isNotEmpty())
                throw new ExceptionFP("O caixa " + obj.Caixa + " já está aberto.");
            if (obj.Abertura_Usuario__Ide.isNotEmpty() && hasCaixaMovAbertoByUsuario(obj.Abertura_UsuarioObj))
                throw new ExceptionFP("O usuário já possui um caixa aberto.");
        }

        /// <summary>
        /// Opens the session: zeroes the back-office balance first when asked, then saves the
        /// session with its change fund, all in one transaction.
        /// </summary>
        public static void zerarCaixaEAbrirTransaction(bool zerarCaixa, Financeiro_Caixa_Mov obj, decimal saldoInicial, string observacao)
        {
            // The shared DbHelper.instance transaction covers the zeroing row, the session, its
            // fund row and the log. Any exception rolls all of them back and rethrows the original
            // error.
            try
            {
                DbHelper.instance.BeginTransaction();

                // Zeroing runs before abrir, so the pending balance is read before the session and
                // its fund row are written. The fund row carries the new session's Ide, so it
                // could not be pending in any case.
                if (zerarCaixa)
                    zerarSaldoPendente(obj);

                // isValidToOpen runs inside abrir. A failed validation therefore also undoes a
                // zeroing that has already been written.
                abrir(obj, saldoInicial, observacao);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Saves the new session (number, opening time and machine when not set) and books its
        /// change fund as the session's first money row. Runs inside the caller's transaction.
        /// </summary>
        public static void abrir(Financeiro_Caixa_Mov obj, decimal valor, string observacao)
        {
            // Validation comes before any default is filled in, so the rules see the caller's
            // values.
            isValidToOpen(obj, valor);

            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (obj.Abertura.isDefaultDate()) obj.Abertura = DateTime.Now;
            // nextMov_Caixa() numbers by the logged branch, not by obj.Filial.
            if (obj.Mov_Caixa.isZero()) obj.Mov_Caixa = nextMov_Caixa();
            if (obj.MachineName.isEmpty()) obj.MachineName = Login.get.Machine_Name;
            if (obj.SaveMachineMac.isEmpty()) obj.SaveMachineMac = Login.get.Machine_Mac;
            if (obj.Abertura_Usuario__Ide.isEmpty()) obj.Abertura_UsuarioObj = Login.get.copyUser;
            // A default-date Fechamento is what marks the session as open for filterAberto and
            // isCloseCaixaMov.
            obj.Fechamento = Tool.getDefaultDateTime();
            obj.FundoAberturaAtual = valor;
            obj.Observacao = observacao ?? string.Empty;
            // The session must be saved before the fund row is booked, because that row carries
            // the session's Ide in Caixa_MovIde.
            save(obj);

            // The fund row is booked even when the value is zero. Its date is set to the session's
            // opening time so that it sorts as the first row.
            var fundo = createFinanceiroCaixa(obj, obj.Abertura_UsuarioObj, Financeiro_Caixa.TIPO_MOVIMENTACAO.FUNDO_TROCO, "Abertura do caixa - fundo de troco");
            fundo.Data = obj.Abertura;
            fundo.Dinheiro = valor;
            Financeiro_CaixaBLL.save(fundo);

            LogBLL.save(TipoPermissionEnumerator.Gravar, "Abertura do caixa " + obj.Caixa + " (movimento " + obj.Mov_Caixa + ") com fundo de troco " + valor.ToString("n2"),
                Tela.Caixa_Mov, obj.Abertura_UsuarioObj, obj.Ide);
        }

        #endregion

        #region Movimentacao

        /// <summary>
        /// Takes cash out of the session (withdrawal): books a negative cash row and returns it.
        /// Runs inside the caller's transaction; the caller prints the receipt once it commits.
        /// </summary>
        public static Financeiro_Caixa retirada(Financeiro_Caixa_Mov caixaMov, Funcionario func, decimal valor, bool imprimir, string descricao,
            PlanoConta1 planoConta = null, Cli_For fornecedor = null)
        {
            // Rejects a zero value and a closed or missing session before the balance is read.
            validMovimentacao(caixaMov, valor);
            // The value may arrive with either sign. Its positive form is compared with the cash
            // balance. Example: with 30 in cash, a withdrawal of 50 or -50 throws, while with 80
            // it books -50.
            if (getSaldo(caixaMov.Ide).Dinheiro < valor.toPositiveValue())
                throw new ExceptionFP("Saldo em dinheiro insuficiente para a retirada.");

            var retirada = createFinanceiroCaixa(caixaMov, func, Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL,
                descricao.isNotEmpty() ? descricao : "Retirada do caixa " + caixaMov.Caixa);
            // Cash always leaves as a negative amount, so getSaldo's sum drops by the value.
            retirada.Dinheiro = valor.toNegativeValue();
            Financeiro_CaixaBLL.save(retirada);
            return retirada;
        }

        /// <summary>
        /// Puts cash into the session (supply) and prints its receipt when asked.
        /// </summary>
        public static Financeiro_Caixa creditarTransaction(Financeiro_Caixa_Mov caixaMov, Funcionario func, decimal valor, string descricao, bool imprimir = true, bool abrirGaveta = true)
        {
            // The row is built and validated outside the transaction. Only the save and the log
            // run inside it.
            validMovimentacao(caixaMov, valor);

            var entrada = createFinanceiroCaixa(caixaMov, func, Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL,
                descricao.isNotEmpty() ? descricao : "Entrada no caixa " + caixaMov.Caixa);
            // A value given as -20 still books +20, so this path always adds cash.
            entrada.Dinheiro = valor.toPositiveValue();

            try
            {
                DbHelper.instance.BeginTransaction();
                Financeiro_CaixaBLL.save(entrada);
                LogBLL.save(TipoPermissionEnumerator.Gravar, entrada.Descricao + ": " + valor.ToString("n2"), Tela.Creditar_Caixa, func, caixaMov.Ide);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

            // Printing and opening the drawer happen after the commit. If either of them throws,
            // the entry stays saved while the exception still reaches the caller.
            if (imprimir)
                TicketBLL.printTermica_ComprovanteEntradaCaixa(caixaMov, func, entrada.Dinheiro, entrada.Descricao);
            if (abrirGaveta)
                WinSpool.Driver.AcionaGavetaNF();

            return entrada;
        }

        /// <summary>
        /// Pix withdrawal ("saque"): the customer pays valorTotal by Pix and takes valorCreditado
        /// in cash (the screens pass the Pix amount first, then the cash the till pays out); one
        /// row books both sides, and the difference stays as revenue.
        /// </summary>
        public static Financeiro_Caixa pixSaqueTransaction(Financeiro_Caixa_Mov caixaMov, Funcionario func, decimal valorTotal, decimal valorCreditado, string descricao,
            Movimento_Financeiro movimentoFinanceiro, Cli_For cliente, AdministradoraCartao administradoraCartao, bool imprimir = true)
        {
            // Only the cash side has to be non-zero. The Pix side is checked against it on the
            // next line.
            validMovimentacao(caixaMov, valorCreditado);
            if (valorTotal < valorCreditado)
                throw new ExceptionFP("O valor do pix não pode ser menor que o valor entregue em dinheiro.");
            // The cash paid out has to be in the drawer. The Pix received does not count toward
            // it.
            if (getSaldo(caixaMov.Ide).Dinheiro < valorCreditado)
                throw new ExceptionFP("Saldo em dinheiro insuficiente para o saque.");

            var saque = createFinanceiroCaixa(caixaMov, func, Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO,
                descricao.isNotEmpty() ? descricao : "Saque pix - " + (cliente?.Nome ?? string.Empty) + " " + (administradoraCartao?.Nome ?? string.Empty));
            // Example: a Pix of 105 paying out 100 in cash books Pix 105 and Dinheiro -100 on one
            // RECEBIMENTO row, so the session's sums show the 5 difference as received.
            saque.Pix = valorTotal;
            saque.Dinheiro = valorCreditado.toNegativeValue();

            try
            {
                DbHelper.instance.BeginTransaction();
                Financeiro_CaixaBLL.save(saque);
                LogBLL.save(TipoPermissionEnumerator.Gravar, saque.Descricao + ": pix " + valorTotal.ToString("n2") + ", dinheiro " + valorCreditado.ToString("n2"),
                    Tela.Retirada_Caixa, func, caixaMov.Ide);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

            // The receipt is printed after the commit and shows only the cash handed over.
            if (imprimir)
                TicketBLL.printTermica_ComprovanteRetiradaCaixa(caixaMov, func, valorCreditado, saque.Descricao);

            return saque;
        }

        #endregion

        #region Fechamento

        /// <summary>
        /// A register that sends its closing balance to another register needs that register to
        /// exist.
        /// </summary>
        public static void isValidCaixaDestinoConfig(Financeiro_Caixa_Mov caixaMov)
        {
            // A Caixa_Destino of 0 means no destination. A lookup that returns Codigo 0 is taken
            // to mean the register does not exist.
            if (caixaMov.CaixaObj.Caixa_Destino.isNotZero() && CaixaBLL.get(caixaMov.CaixaObj.Caixa_Destino).Codigo.isZero())
                throw new ExceptionFP("O caixa destino " + caixaMov.CaixaObj.Caixa_Destino + " configurado no caixa " + caixaMov.Caixa + " não existe.");
        }

        /// <summary>
        /// Closes the session with the amounts counted by the operator: the session's balance is
        /// taken out by a closing row (so the closed session sums to zero), and the cash and
        /// cheques, less the change fund left for the next opening, go to the destination
        /// register when one is configured. All in one transaction.
        /// </summary>
        public static void fechamentoCaixaTransaction(Financeiro_Caixa_Mov obj, decimal dinheiro, decimal cheque, decimal cartaoCredito, decimal cartaoDebito,
            decimal boleto, decimal carteira, decimal carne, decimal outros, decimal pix, decimal cartaoVoucher, decimal contaBancaria,
            string observacao = "", decimal fundoProximaAbertura = 0)
        {
            // Checks the database instead of the object, so a session that is already closed or
            // missing cannot be closed again.
            if (obj.Ide.isEmpty() || isCloseCaixaMov(obj.Ide))
                throw new ExceptionFP("Não tem caixa aberto!");
            // Example: with 500 counted in cash, a fund between 0 and 500 is accepted, and 600 or
            // -1 is rejected.
            if (fundoProximaAbertura.isLessThanZero() || fundoProximaAbertura > dinheiro)
                throw new ExceptionFP("O fundo para a próxima abertura deve estar entre zero e o dinheiro conferido.");

            obj.Confere_Dinheiro = dinheiro;
            obj.Confere_Cheque = cheque;
            obj.Confere_Cartao_Credito = cartaoCredito;
            obj.Confere_Cartao_Debito = cartaoDebito;
            obj.ConfereCartaoVoucher = cartaoVoucher;
            // The card total is computed after the credit, debit and voucher amounts are set, so
            // getConfereCartaoTotal reads the new counts.
            obj.Confere_Cartao = obj.getConfereCartaoTotal();
            obj.Confere_Parcelamento_Boleto = boleto;
            obj.Confere_Parcelamento_Carteira = carteira;
            obj.Confere_Parcelamento_Carne = carne;
            obj.Confere_Outros = outros;
            obj.ConferePix = pix;
            obj.ConfereContaBancaria = contaBancaria;
            obj.FundoProximaAbertura = fundoProximaAbertura;
            if (observacao.isNotEmpty()) obj.Observacao = observacao;
            obj.Fechamento_UsuarioObj = Login.get.copyUser;
            obj.MachineNameFechamento = Login.get.Machine_Name;

            try
            {
                DbHelper.instance.BeginTransaction();

                // The balance is read inside the transaction, so the closing row negates exactly
                // the rows seen here. Example: a cash balance of 350 books Dinheiro -350, and the
                // session sums to zero.
                SaldoFinalCaixaMovViewModel saldo = getSaldo(obj.Ide);
                var fechamento = createFinanceiroCaixa(obj, obj.Fechamento_UsuarioObj, Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO_CAIXA, "Fechamento do caixa");
                fechamento.Dinheiro = -saldo.Dinheiro;
                fechamento.Cheque = -saldo.Cheque;
                fechamento.Cartao = -saldo.Cartao;
                fechamento.Cartao_Credito = -saldo.Cartao_Credito;
                fechamento.Cartao_Debito = -saldo.Cartao_Debito;
                fechamento.CartaoVoucher = -saldo.CartaoVoucher;
                fechamento.Parcelamento_Boleto = -saldo.Parcelamento_Boleto;
                fechamento.Parcelamento_Carne = -saldo.Parcelamento_Carne;
                fechamento.Parcelamento_Carteira = -saldo.Parcelamento_Carteira;
                fechamento.Outros = -saldo.Outros;
                fechamento.Troco = -saldo.Troco;
                fechamento.Pix = -saldo.Pix;
                fechamento.ContaBancaria = -saldo.ContaBancaria;
                Financeiro_CaixaBLL.save(fechamento);

                // Only the counted cash and cheques move to the destination register. Cards, Pix
                // and the other forms do not.
                if (obj.CaixaObj.Caixa_Destino.isNotZero())
                {
                    Caixa destino = CaixaBLL.get(obj.CaixaObj.Caixa_Destino);
                    var transferencia = new Financeiro_Caixa();
                    transferencia.Filial.Codigo = obj.Filial;
                    transferencia.Caixa__Codigo = destino.Codigo;
                    transferencia.Caixa__Ide = destino.Ide;
                    transferencia.Usuario_Caixa = obj.Fechamento_UsuarioObj;
                    transferencia.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO_FECHAMENTO.toStringDescription();
                    transferencia.Data = DateTime.Now;
                    transferencia.Descricao = "Fechamento do caixa " + obj.Caixa + " (movimento " + obj.Mov_Caixa + ")";
                    // Example: 500 counted with a fund of 100 sends 400. When
                    // FundoTrocoNaoAbateCaixaDestino is set, all 500 are sent.
                    transferencia.Dinheiro = dinheiro - (obj.CaixaObj.FundoTrocoNaoAbateCaixaDestino ? 0 : fundoProximaAbertura);
                    transferencia.Cheque = cheque;
                    // When the destination has no open session this is an empty Guid. The row is
                    // then pending money of the destination, which getSaldoPendente sums and
                    // needsZerarCaixa detects at its next opening.
                    transferencia.Caixa_MovIde = getIdeCaixa_MovAbertoByCaixa(destino.Codigo, obj.Filial);
                    Financeiro_CaixaBLL.setMovCaixa(transferencia);
                }

                // The closing date is set last, just before the save, so every earlier step still
                // sees the session as open.
                obj.Fechamento = DateTime.Now;
                save(obj);

                LogBLL.save(TipoPermissionEnumerator.Gravar, "Fechamento do caixa " + obj.Caixa + " (movimento " + obj.Mov_Caixa + "). " + obj.getLogAlteracaoConfere(),
                    Tela.Fechamento_Caixa, obj.Fechamento_UsuarioObj, obj.Ide);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                // After a rollback the object's Fechamento goes back to the default date, so in
                // memory it matches the still-open row. The counted amounts and the closing
                // operator set above are kept on the object.
                obj.Fechamento = Tool.getDefaultDateTime();
                throw;
            }
        }

        /// <summary>
        /// Sends the closing report (as a PDF) to the branch's e-mail.
        /// </summary>
        public static void enviaEmailFechamento(Financeiro_Caixa_Mov caixaMov)
        {
            // Uses the logged branch's e-mail, not the session's branch.
            Filial filial = Login.get.Filial;
            if (filial.Email.isEmpty())
                throw new ExceptionFP("A filial não possui e-mail para o envio do fechamento de caixa.");

            // printTermica_FechamentoCaixa is called with both flags true here, and its return
            // value is used as the path of the PDF to attach. The summary print passes false,
            // false.
            string arquivo = TicketBLL.printTermica_FechamentoCaixa(new List<Guid> { caixaMov.Ide }, true, true);
            string assunto = "Fechamento do caixa " + caixaMov.Caixa + " - movimento " + caixaMov.getMov_CaixaOrIde;

            // The send happens inside the using, so the file stream stays open while the
            // attachment is read and closes once the send returns or throws.
            using (var stream = File.OpenRead(arquivo))
            {
                var anexo = new Attachment(stream, Path.GetFileName(arquivo), "application/pdf");
                Servidor_EmailBLL.sendMailServidorPadrao(assunto, assunto, assunto, filial.Email, filial, new List<Attachment> { anexo });
            }
        }

        /// <summary>
        /// Prints the summary of the session the operator has open.
        /// </summary>
        public static void printResumoCaixa(Funcionario funcionario)
        {
            // Uses the default CaixaMibevio filter, so an open web-register session of the
            // operator is not found and the call throws.
            var caixaMov = getCaixaAbertoByUsuario(funcionario);
            if (caixaMov.Ide.isEmpty())
                throw new ExceptionFP("Não tem caixa aberto!");

            printTermica_ResumoCaixaAberto(caixaMov);
        }

        public static void printTermica_ResumoCaixaAberto(Financeiro_Caixa_Mov caixaMov) =>
            TicketBLL.printTermica_FechamentoCaixa(new List<Guid> { caixaMov.Ide }, false, false);

        #endregion

        #region Privates

        /// <summary>
        /// Sum of the session's money rows, field by field.
        /// </summary>
        public static SaldoFinalCaixaMovViewModel getSaldo(Guid ideCaixaMov) => Financeiro_CaixaBLL.getUltimoSaldoByCaixaMov(ideCaixaMov);

        /// <summary>
        /// Sum of the register's money rows that belong to no session.
        /// </summary>
        private static SaldoFinalCaixaMovViewModel getSaldoPendente(int caixa, int filial)
        {
            // Sums thirteen fields: the same set that the zeroing and closing rows negate, so
            // negating this result cancels every field.
            var db = new Financeiro_CaixaDAL();
            db.select = SqlFunction.getSum(() => db.tbl.Dinheiro) + ", " + SqlFunction.getSum(() => db.tbl.Cheque) + ", " +
                        SqlFunction.getSum(() => db.tbl.Cartao) + ", " + SqlFunction.getSum(() => db.tbl.Cartao_Credito) + ", " +
                        SqlFunction.getSum(() => db.tbl.Cartao_Debito) + ", " + SqlFunction.getSum(() => db.tbl.CartaoVoucher) + ", " +
                        SqlFunction.getSum(() => db.tbl.Parcelamento_Boleto) + ", " + SqlFunction.getSum(() => db.tbl.Parcelamento_Carne) + ", " +
                        SqlFunction.getSum(() => db.tbl.Parcelamento_Carteira) + ", " + SqlFunction.getSum(() => db.tbl.Outros) + ", " +
                        SqlFunction.getSum(() => db.tbl.Troco) + ", " + SqlFunction.getSum(() => db.tbl.Pix) + ", " +
                        SqlFunction.getSum(() => db.tbl.ContaBancaria);
            // Pending rows are those of the register code and branch whose Caixa_MovIde is an
            // empty Guid, meaning money booked while no session was linked.
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.Caixa__Codigo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Caixa_MovIde);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, Guid.Empty)
            };
            return db.get(db.tbl.buildIndexForSaldoFinalCaixaMov, db.tbl.fillForSaldoFinalCaixaMov);
        }

        /// <summary>
        /// Books the negative of the register's back-office balance, so it starts the session from
        /// zero.
        /// </summary>
        private static void zerarSaldoPendente(Financeiro_Caixa_Mov obj)
        {
            // Reads the pending balance right before booking its negation. Inside the opening
            // transaction this makes the register's pending sum zero once the row is saved.
            SaldoFinalCaixaMovViewModel saldo = getSaldoPendente(obj.Caixa, obj.Filial);

            // Caixa_MovIde is not set, unlike on rows from createFinanceiroCaixa, so this row is
            // not one of the new session's rows.
            var zerar = new Financeiro_Caixa();
            zerar.Filial.Codigo = obj.Filial;
            zerar.Caixa__Codigo = obj.Caixa;
            zerar.Caixa__Ide = obj.CaixaObj.Ide;
            zerar.Usuario_Caixa = obj.Abertura_UsuarioObj;
            zerar.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.MOVIMENTACAO_MANUAL.toStringDescription();
            zerar.Data = DateTime.Now;
            zerar.Descricao = "Zeramento do caixa antes da abertura";
            zerar.Dinheiro = -saldo.Dinheiro;
            zerar.Cheque = -saldo.Cheque;
            zerar.Cartao = -saldo.Cartao;
            zerar.Cartao_Credito = -saldo.Cartao_Credito;
            zerar.Cartao_Debito = -saldo.Cartao_Debito;
            zerar.CartaoVoucher = -saldo.CartaoVoucher;
            zerar.Parcelamento_Boleto = -saldo.Parcelamento_Boleto;
            zerar.Parcelamento_Carne = -saldo.Parcelamento_Carne;
            zerar.Parcelamento_Carteira = -saldo.Parcelamento_Carteira;
            zerar.Outros = -saldo.Outros;
            zerar.Troco = -saldo.Troco;
            zerar.Pix = -saldo.Pix;
            zerar.ContaBancaria = -saldo.ContaBancaria;
            Financeiro_CaixaBLL.save(zerar);
        }

        private static void validMovimentacao(Financeiro_Caixa_Mov caixaMov, decimal valor)
        {
            // Only zero is rejected here. The sign is left to each caller, which applies
            // toPositiveValue or toNegativeValue.
            if (valor.isZero()) throw new ExceptionFP("Valor não pode ser zero");
            if (caixaMov.Ide.isEmpty() || isCloseCaixaMov(caixaMov.Ide))
                throw new ExceptionFP("Não tem caixa aberto!");
        }

        /// <summary>
        /// Fills the fields shared by every session row: the session link, branch, register code
        /// and key, operator, type text, the current time and the description. Callers set the
        /// amounts and may overwrite Data. It reads caixaMov.CaixaObj.Ide, so the session must
        /// carry its register object.
        /// </summary>
        private static Financeiro_Caixa createFinanceiroCaixa(Financeiro_Caixa_Mov caixaMov, Funcionario func, Financeiro_Caixa.TIPO_MOVIMENTACAO tipo, string descricao)
        {
            var financeiroCaixa = new Financeiro_Caixa();
            financeiroCaixa.Caixa_MovIde = caixaMov.Ide;
            financeiroCaixa.Filial.Codigo = caixaMov.Filial;
            financeiroCaixa.Caixa__Codigo = caixaMov.Caixa;
            financeiroCaixa.Caixa__Ide = caixaMov.CaixaObj.Ide;
            financeiroCaixa.Usuario_Caixa = func;
            financeiroCaixa.Tipo_Movimentacao = tipo.toStringDescription();
            financeiroCaixa.Data = DateTime.Now;
            financeiroCaixa.Descricao = descricao;
            return financeiroCaixa;
        }

        /// <summary>
        /// Reads the bare row by key with no joins. It is used to find whether an incoming Bridge
        /// session already exists locally.
        /// </summary>
        private static Financeiro_Caixa_Mov getCaixa_MovByIde(Guid ide)
        {
            var db = new Financeiro_Caixa_MovDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// A DAL that reads the session with its branch, register and both operators.
        /// </summary>
        private static Financeiro_Caixa_MovDAL createDalJoin()
        {
            // The "abertura" and "fechamento" aliases keep the two joins to the same employee
            // table apart, both in the selected columns and in the join conditions.
            var db = new Financeiro_Caixa_MovDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.FilialObjDR.allFields() + ", " + db.tbl.CaixaDR.allFields() + ", " +
                        db.tbl.Abertura_UsuarioObjDR.allFields("abertura") + ", " + db.tbl.Fechamento_UsuarioObjDR.allFields("fechamento");
            // Every join is LEFT, so a session is still read when its branch, register or an
            // operator row is missing.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.FilialObjDR.TABLE_ALIAS, () => db.tbl.Filial, () => db.tbl.FilialObjDR.Codigo, db.tbl.TABLE_ALIAS) +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CaixaDR.TABLE_ALIAS, () => db.tbl.Caixa__Ide, () => db.tbl.CaixaDR.Ide) +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Abertura_UsuarioObjDR.TABLE_ALIAS, () => db.tbl.Abertura_Usuario__Ide, () => db.tbl.Abertura_UsuarioObjDR.Ide, "", null, "abertura") +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Fechamento_UsuarioObjDR.TABLE_ALIAS, () => db.tbl.Fechamento_Usuario__Ide, () => db.tbl.Fechamento_UsuarioObjDR.Ide, "", null, "fechamento");
            // An empty parameter list lets the callers' filters Add to it.
            db.param = new List<SqlParameter>();
            return db;
        }

        /// <summary>
        /// Assigns where instead of appending to it, so it has to be the first filter applied to
        /// the DAL.
        /// </summary>
        private static void filterCaixa(Financeiro_Caixa_MovDAL db, int caixa, int filial)
        {
            db.where = SqlFilter.equal(() => db.tbl.Caixa);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa), SqlDbType.Int, caixa));
            // A filial of 0 leaves the branch out, so the register code is matched in every
            // branch.
            if (filial.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, filial));
            }
        }

        /// <summary>
        /// Open sessions only (no closing date), of the kind of register filtered: desktop, web or
        /// both.
        /// </summary>
        private static void filterAberto(Financeiro_Caixa_MovDAL db, FiltrarCaixa filtro)
        {
            // Appends with AND only when a where already exists. Fechamento equal to the default
            // date is the open state.
            db.where += (db.where.isEmpty() ? "" : " AND ") + SqlFilter.equal(() => db.tbl.Fechamento);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fechamento), SqlDbType.DateTime, Tool.getDefaultDateTime()));

            // Ambos adds no kind test. Any other value adds CaixaWeb = (filtro == CaixaWeb), so
            // CaixaMibevio gives CaixaWeb = false.
            if (!filtro.Equals(FiltrarCaixa.Ambos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.CaixaWeb);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CaixaWeb), SqlDbType.Bit, filtro.Equals(FiltrarCaixa.CaixaWeb)));
            }
        }

        #endregion
    }
}
