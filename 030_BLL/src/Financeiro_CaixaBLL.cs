/*
 * Validates and stores cash-register entries (Financeiro_Caixa) and answers date queries about
 * them. save and saveToBridge follow the same order: set the Ide, validate, attach the entry to an
 * open cash session (Caixa_MovIde) when none is set, then insert or update by Ide. Only save
 * writes parent and child link rows and ends with the balance step. The SQL-based queries build a
 * where string and a matching SqlParameter list on a new DAL object, so the names produced by
 * SqlFilter.get and SqlFilter.equal for the same column must stay paired.
 */
using DAL.Repositorys;
using Entity;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using Util;
using Entity.Enumerators.FinanceiroContaEnumerators;
using CaixaMovEnumerators = Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {
        /// <summary>
        /// Checks run in a fixed order and the first failure throws ExceptionFP, so the caller sees
        /// one message at a time. Filial, Caixa and Usuario_Caixa are dereferenced directly and
        /// must not be null. A date of 1900-01-01 counts as "no date", the same value
        /// old_getLastDataMovimentoCaixa returns when it finds nothing.
        /// </summary>
        public static void isValid(Entity.Financeiro_Caixa o)
        {
            if (o.Filial.Codigo == 0) throw new Util.Exceptions.ExceptionFP("Filial é obrigatório no registro de caixa");
            if (o.Ide.Equals(Guid.Empty)) throw new Util.Exceptions.ExceptionFP("Identificador incorreto, entre em contato com o suporte");
            if (o.Caixa.Codigo == 0) throw new Util.Exceptions.ExceptionFP("Caixa é obrigatório");
            if (o.Usuario_Caixa.Ide == Guid.Empty) throw new Util.Exceptions.ExceptionFP("Usuario do Caixa é obrigatório");
            if (string.IsNullOrEmpty(o.Tipo_Movimentacao)) throw new Util.Exceptions.ExceptionFP("Tipo da movimentação incorreto, entre em contato com o suporte");
            if (o.Data == new DateTime(1900, 1, 1)) throw new Util.Exceptions.ExceptionFP("Data é obrigatório");
            if (string.IsNullOrEmpty(o.Descricao)) throw new Util.Exceptions.ExceptionFP("Descrição é obrigatório");
        }

        /// <summary>
        /// Returns true when no row has this Ide, which makes save insert rather than update.
        /// </summary>
        public static bool valNotExists(Financeiro_Caixa obj)
        {
            var db = new DAL.Financeiro_CaixaDAL();
            db.@where = $"({SqlFilter.equal<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Same query as valNotExists, but it returns true when a row with this Ide is present.
        /// </summary>
        public static bool valExists(Financeiro_Caixa obj)
        {
            var db = new DAL.Financeiro_CaixaDAL();
            db.@where = $"({SqlFilter.equal<int>(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.exists();
        }

        /// <summary>
        /// Only ADM_CARTAO and CHEQUE accounts are checked, and any other type returns with no
        /// check. In each branch the adjustment check runs before the zero-balance check, so when
        /// both hold, the "adjust first" message is the one raised. administradoraCartaoPix only
        /// picks the card or pix wording.
        /// </summary>
        public static void validRetirarValorMovimentacaoCaixa(decimal qtdeAtual, decimal saldoAtual, string tipoFinanceiroConta, bool administradoraCartaoPix)
        {
            if (tipoFinanceiroConta.Equals(Entity.Financeiro_Conta.TIPO.ADM_CARTAO.toStringDescription()))
            {
                if (checkNeedAdjust(qtdeAtual, saldoAtual)) throw new ExceptionFP(!administradoraCartaoPix ? "Ajuste o saldo dos cartões antes" : "Ajuste o saldo do pix antes");
                if (saldoAtual.isZero()) throw new ExceptionFP(!administradoraCartaoPix ? "Não existem cartões a serem retirados" : "Não existe pix a ser retirado");
            }
            else if (tipoFinanceiroConta.Equals(Entity.Financeiro_Conta.TIPO.CHEQUE.toStringDescription()))
            {
                if (checkNeedAdjust(qtdeAtual, saldoAtual)) throw new ExceptionFP("Ajuste o saldo dos cheques antes");
                if (saldoAtual.isZero()) throw new ExceptionFP("Não existem cheques a serem retirados");
            }
        }

        public static void save(Financeiro_Caixa obj)
        {
            var db = new DAL.Financeiro_CaixaDAL();
            obj.setSaveProperties();
            // The Ide is filled before isValid, because isValid rejects an empty Guid and a new
            // entry would otherwise always fail.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // The session is looked up when Caixa_MovIde is empty, unless this is a sync-bridge
            // login saving a FECHAMENTO entry, which may keep an empty session. With an empty
            // session, sync bridge and any other type, the lookup still runs. The else branch can
            // only throw when a session was supplied: outside sync bridge, a supplied session that
            // is closed is rejected.
            if ((obj.Caixa_MovIde.isEmpty()) && (Login.get.isNotSyncBridge() || Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO.toStringDescription().isNotEquals(obj.Tipo_Movimentacao)))
                obj.Caixa_MovIde = Financeiro_Caixa_MovBLL.getCaixaMovAbertoByCaixa(obj.Caixa__Codigo, obj.Filial__Codigo).Ide;
            else if(Login.get.isNotSyncBridge() && Financeiro_Caixa_MovBLL.isCloseCaixaMov(obj.Caixa_MovIde, CaixaMovEnumerators.FiltrarCaixa.NOTFILTER))
                throw new Util.Exceptions.ExceptionFP("Não tem caixa aberto!");

            // Link rows are written only on first insert, so on update the Pais and Filhos lists
            // are ignored.
            if (valNotExists(obj))
            {
                db.insert(obj);

                // Each guid in Financeiro_Conta__Pais becomes a parent of this entry, and each
                // link gets its own new Ide.
                foreach (Guid o in obj.Financeiro_Conta__Pais)
                {
                    var clink = new Entity.Financeiro_Caixa_Link
                    {
                        Ide = Guid.NewGuid(),
                        Ide_Filho = obj.Ide,
                        Ide_Pai = o
                    };

                    Financeiro_Caixa_LinkBLL.save(clink);
                }

                // The reverse direction: each guid in Financeiro_Conta__Filhos is stored as a
                // child of this entry.
                foreach (Guid o in obj.Financeiro_Conta__Filhos)
                {
                    var clink = new Entity.Financeiro_Caixa_Link
                    {
                        Ide = Guid.NewGuid(),
                        Ide_Filho = o,
                        Ide_Pai = obj.Ide
                    };

                    Financeiro_Caixa_LinkBLL.save(clink);
                }
            }
            else
                db.update(obj);

            // Runs after both the insert and the update path, so a re-save of an existing entry
            // also goes through the balance step.
            addSaldoDinheiroCaixaPdvOrGourmet(obj);
        }

        [Obsolete("Método substituído pelo save(). Necessita refatorar as referências.")]
        public static void old_save(Financeiro_Caixa obj, UnitOfWork unitOfWork)
        {
            obj.setSaveProperties();
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            isValid(obj);

            if ((obj.Caixa_MovIde.Equals(Guid.Empty)) && (Login.get.isNotSyncBridge() || Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO.toStringDescription().isNotEquals(obj.Tipo_Movimentacao)))
                obj.Caixa_MovIde = Financeiro_Caixa_MovBLL.getCaixa_MovAbertoByCaixaLight(obj.Caixa__Codigo, obj.Filial__Codigo, unitOfWork).Ide;
            else if (Login.get.isNotSyncBridge() && Financeiro_Caixa_MovBLL.old_isCloseCaixaMov(obj.Caixa_MovIde, unitOfWork))
                throw new Util.Exceptions.ExceptionFP("Não tem caixa aberto!");

            if (db.Find(unitOfWork.Context, obj.Ide) == null)
            {
                db.Add(obj, unitOfWork.Context);

                foreach (Guid o in obj.Financeiro_Conta__Pais)
                {
                    var clink = new Entity.Financeiro_Caixa_Link
                    {
                        Ide = Guid.NewGuid(),
                        Ide_Filho = obj.Ide,
                        Ide_Pai = o
                    };

                    Financeiro_Caixa_LinkBLL.old_save(clink, unitOfWork);
                }

                foreach (Guid o in obj.Financeiro_Conta__Filhos)
                {
                    var clink = new Entity.Financeiro_Caixa_Link
                    {
                        Ide = Guid.NewGuid(),
                        Ide_Filho = o,
                        Ide_Pai = obj.Ide
                    };

                    Financeiro_Caixa_LinkBLL.old_save(clink, unitOfWork);
                }
            }
            else
                db.Update(obj, unitOfWork.Context);

            db.Commit();

            addSaldoDinheiroCaixaPdvOrGourmet(obj, unitOfWork);
        }

        public static void saveToBridge(Financeiro_Caixa obj)
        {
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            isValid(obj);

            // este controle foi inserido pois o caixa pode ser fechado e não ser aberto e daí ele mesmo abre para não dar erro
            if (valInicializarCaixa(obj.Filial.Codigo, obj.Caixa.Codigo, obj.Data, obj.Caixa_MovIde)) setInicializarCaixa(obj.Filial.Codigo, obj.Caixa, obj.Data, obj.Usuario_Caixa);

            // Uses the same condition as save for deciding when to look up the open session, but
            // only the session's Ide is fetched here.
            if ((obj.Caixa_MovIde.Equals(Guid.Empty)) && (Login.get.isNotSyncBridge() || Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHAMENTO.toStringDescription().isNotEquals(obj.Tipo_Movimentacao)))
                obj.Caixa_MovIde = Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(obj.Caixa__Codigo, obj.Filial__Codigo);

            if (db.Find(obj.Ide) == null) db.Add(obj);
            else db.Update(obj);
            db.Commit();
        }

        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            updateUsuario_Caixa__Ide(ideAntigo, ideNovo);
        }

        /// <summary>
        /// Moves every row from the old cash user Ide to the new one in a single update. The "old"
        /// suffix gives the two parameters for the same column different names.
        /// </summary>
        public static void updateUsuario_Caixa__Ide(Guid ideAntigo, Guid ideNovo)
        {
            var db = new DAL.Financeiro_CaixaDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Usuario_Caixa__Ide) ?? "";
            db.@where = $"({SqlFilter.equalOnlyField<int>(() => db.tbl.Usuario_Caixa__Ide, "old")})";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Usuario_Caixa__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Usuario_Caixa__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo)
            };

            db.updateField();
        }

        public static Financeiro_Caixa getDataFinanceiro_Caixa(int caixa, string tipomov)
        {
            // Takes the newest entry by Data for this register and movement type. When none exists
            // it returns a new empty Financeiro_Caixa instead of null, so callers must check its
            // fields.
            return db.Get(i => i.Caixa__Codigo == caixa && i.Tipo_Movimentacao == tipomov).OrderByDescending(i => i.Data).FirstOrDefault() ?? new Financeiro_Caixa();
        }

        public static bool valInicializarCaixa(int filial, int caixa, DateTime data, Guid caixaMovIde)
        {
            // Returns false at once when a session is already attached, or in bridge mode when not
            // syncing. Past this point caixaMovIde is empty, so the query below looks for
            // session-less rows.
            if (caixaMovIde.isNotEmpty() || (Login.get.ModoBridge && !Login.get.IsSyncBridge)) return false;
            var db = new DAL.Financeiro_CaixaDAL();
            // Covers the whole calendar day of data, from data.Date to data.endOfDay(), for this
            // branch and register. A true result means no session-less entry exists that day and
            // the register still has to be initialised.
            db.@where = $@"{SqlFilter.between<int>(() => db.tbl.Data)} AND 
                          {SqlFilter.equal<int>(() => db.tbl.Filial__Codigo)} AND 
                          {SqlFilter.equal<int>(() => db.tbl.Caixa__Codigo)} AND
                          {SqlFilter.equal<int>(() => db.tbl.Caixa_MovIde)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), SqlDbType.DateTime, data.Date),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), SqlDbType.DateTime, data.endOfDay()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, caixaMovIde),
            };

            return db.notExists();
        }

        [Obsolete("Método substituído pelo getLastDataMovimentoCaixa(). Necessita refatorar as referências.")]
        public static DateTime old_getLastDataMovimentoCaixa(int filial, int caixa, DateTime data, UnitOfWork unitOfWork = null, DateTime? datafn = null)
        {
            System.Linq.Expressions.Expression<Func<Financeiro_Caixa, bool>> filter = null;

            if (datafn == null)
                filter = i => System.Data.Entity.DbFunctions.TruncateTime(i.Data) <= data.Date;
            else
                filter = i => System.Data.Entity.DbFunctions.TruncateTime(i.Data) >= data.Date && System.Data.Entity.DbFunctions.TruncateTime(i.Data) <= datafn.Value.Date;

            filter = Utility.And(filter, i => i.Filial__Codigo == filial);
            filter = Utility.And(filter, i => i.Caixa__Codigo == caixa);
            filter = Utility.And(filter, i => i.Caixa_MovIde.Equals(Guid.Empty));

            if (unitOfWork == null)
                return db.Get(filter).OrderByDescending(i => i.Data).Take(1).Select(i => (DateTime?)i.Data).FirstOrDefault() ?? new DateTime(1900, 1, 1);
            else
                return db.Get(filter, unitOfWork.Context).OrderByDescending(i => i.Data).Take(1).Select(i => (DateTime?)i.Data).FirstOrDefault() ?? new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Sets only the branch and register filter and sorts by Data descending. The caller
        /// appends the date and session conditions to where and adds their parameters to the same
        /// list.
        /// </summary>
        private static void createDalForLastDataMovimentoCaixa(DAL.Financeiro_CaixaDAL db, int filial, int caixa, DateTime data, DateTime? datafn = null)
        {
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa)
            };
            db.orderby = SqlOrderBy.descending<int>(() => db.tbl.Data) ?? "";

            db.where = $"{SqlFilter.equal<int>(() => db.tbl.Filial__Codigo)} AND {SqlFilter.equal<int>(() => db.tbl.Caixa__Codigo)}";
        }

        /// <summary>
        /// The first row of the descending order gives the newest matching date, restricted to
        /// entries with an empty Caixa_MovIde.
        /// </summary>
        public static DateTime getLastDataMovimentoCaixaContinuo(int filial, int caixa, DateTime data, DateTime? datafn = null)
        {
            try
            {
                var db = new DAL.Financeiro_CaixaDAL();
                createDalForLastDataMovimentoCaixa(db, filial, caixa, data, datafn);

                if (datafn != null || datafn.HasValue == true)
                {
                    db.where += $" AND {SqlFilter.between<int>(() => db.tbl.Data)}";
                    // data goes in unchanged, unlike valInicializarCaixa, which truncates it with
                    // data.Date. Any time part on data therefore moves the start of the range,
                    // while the end is stretched to the end of datafn's day.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), SqlDbType.DateTime, (object)data));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), SqlDbType.DateTime, (object)datafn.Value.endOfDay()));
                }
                else
                {
                    db.where += $" AND {SqlFilter.lessEqual<int>(() => db.tbl.Data)}";
                    // With no end date, every session-less entry up to and including the exact
                    // moment data qualifies.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), SqlDbType.DateTime, (object)data));
                }
                //adicionado para pegar o dia em que foi aberto o caixa
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.Caixa_MovIde)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, Guid.Empty));

                return db.getOrderBy().Data;
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
