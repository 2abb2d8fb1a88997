using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The monthly budget of each level-1 account plan: its stored amount and note (Budget), the
    /// paid accounts behind the month's actual figure, and the check that a level-3 plan has
    /// level-1 plans under it.
    /// </summary>
    public class BudgetBLL
    {
        /// <summary>
        /// The budget of a plan and month is one row: a budget whose plan and month are already
        /// stored (same branch, not deleted) updates that row, whatever Ide it came with.
        /// </summary>
        public static void save(Budget obj)
        {
            if (obj == null) throw new ExceptionFP("Budget não informado.");
            if (obj.PlanoConta__Codigo.isZero()) throw new ExceptionFP("Plano de conta do budget não informado.");

            var stored = getByPlanoAndMes(obj.PlanoConta__Codigo, obj.MesBase, obj.Filial__Codigo);
            obj.DataAlteracao = DateTime.Now;

            var db = new BudgetDAL();
            if (stored.Ide.isEmpty())
            {
                obj.Ide = obj.Ide.genGuidIfEmpty();
                db.insert(obj);
            }
            else
            {
                obj.Ide = stored.Ide;
                db.update(obj);
            }
        }

        /// <summary>
        /// The stored budget of the plan in the month of mesBase (any day of it) for the branch;
        /// an empty Budget when there is none.
        /// </summary>
        public static Budget getByPlanoAndMes(int planoCodigo, DateTime mesBase, int filialCodigo)
        {
            var inicio = new DateTime(mesBase.Year, mesBase.Month, 1);
            var db = new BudgetDAL();
            db.where = SqlFilter.equal(() => db.tbl.PlanoConta__Codigo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " +
                       SqlFilter.betweenOnlyDate(() => db.tbl.MesBase) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PlanoConta__Codigo), SqlDbType.Int, planoCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MesBase, "IN"), SqlDbType.DateTime, inicio),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MesBase, "FN"), SqlDbType.DateTime, inicio.AddMonths(1).AddDays(-1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get() ?? new Budget();
        }

        /// <summary>
        /// The accounts behind a plan's actual figure in a month: those of the level-1 plan
        /// settled (Quitacao) within the month of mesBase, not deleted, as Financeiro_Conta's
        /// isSamePlanoAndData matches them; filialCodigo 0 takes every branch. One page
        /// (skip/take) in the grid's order, by settlement date when none is given.
        /// </summary>
        public static List<Financeiro_Conta> listContaByPlanoAndMes(PlanoConta1 planoConta, DateTime mesBase, string orderBy, int skip, int take, int filialCodigo = 0)
        {
            var inicio = new DateTime(mesBase.Year, mesBase.Month, 1);
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Plano_Conta__Codigo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Situacao) + " AND " +
                       SqlFilter.betweenOnlyDate(() => db.tbl.Quitacao) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Plano_Conta__Codigo), SqlDbType.Int, planoConta.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "IN"), SqlDbType.DateTime, inicio),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "FN"), SqlDbType.DateTime, inicio.AddMonths(1).AddDays(-1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            if (filialCodigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo));
            }
            db.orderby = orderBy.isEmpty() ? SqlField.onlyField(() => db.tbl.Quitacao) : orderBy;
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Whether the level-3 plan of this code has any level-1 plan under it (through its
        /// level-2 plans); a budget can only be followed on a level-3 plan that has some.
        /// </summary>
        public static bool verifyByPlano3(int codigoPlano3)
        {
            var db = new PlanoConta2DAL();
            db.where = SqlFilter.equal(() => db.tbl.PlanoConta3__Codigo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.PlanoConta3__Codigo), SqlDbType.Int, codigoPlano3),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list().Any(p => PlanoConta1BLL.verifAnyByPlanoConta2(p.Ide));
        }
    }
}
