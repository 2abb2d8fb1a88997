/*
 * Read-only queries over Financeiro_Conta records. Most methods build a fresh Financeiro_ContaDAL,
 * set a where string from SqlFilter fragments, and supply SqlParameters named through
 * SqlFilter.get for the same columns. They then call get, exists or listJoin. The get overload
 * keyed by origin, installment and type instead composes LINQ predicates and queries the
 * class-level db. Records with Status Apagado are filtered out everywhere except in
 * getOnlyFinanceiroConta when filtraExcluidos is false.
 */
using DevExpress.XtraReports.Parameters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Entity;
using DAL;
using BLL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity.Models.View;
using Util.Enumerators;
using Util.Extensions;
using Util;
using System.Linq.Expressions;
using System.Data.SqlClient;
using Status = Util.Enumerators.Registro.Status;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Looks for an account among contasIde whose Situacao differs from ABERTA and whose Status
        /// is not Apagado, meaning it has already left the open state. The result comes from
        /// db.get.
        /// </summary>
        public static Entity.Financeiro_Conta getPrimeiraContaJaBaixada(List<Guid> contasIde)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, contasIde)
                          + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Situacao)
                          + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Entity.Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            return db.get();
        }

        /// <summary>
        /// Uses the same filter as getPrimeiraContaJaBaixada but only asks whether such a row
        /// exists, so the two filters must be changed together to stay consistent.
        /// </summary>
        public static bool verifyContaJaBaixada(List<Guid> contasIde)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, contasIde)
                          + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Situacao)
                          + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar, Entity.Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Returns true when at least one non-deleted account points to the given cost center Guid.
        /// </summary>
        public static bool verifAnyByCentroCusto(Guid centro)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();

            db.where = SqlFilter.equal(() => db.tbl.Centro_Custo__Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Centro_Custo__Ide), SqlDbType.UniqueIdentifier, centro),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Returns true when at least one non-deleted account uses the given plano code; this
        /// mirrors verifAnyByCentroCusto with an int column.
        /// </summary>
        public static bool verifAnyByPlanoConta(int plano)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();

            db.where = SqlFilter.equal(() => db.tbl.Plano_Conta__Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Plano_Conta__Codigo), SqlDbType.Int, plano),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            return db.exists();
        }

        /// <summary>
        /// Finds the non-deleted receivable installment that matches an origin, an installment
        /// number and a type. The five predicates are joined with And into one expression, so a row
        /// has to satisfy all of them.
        /// </summary>
        public static Financeiro_Conta get(Guid ideOrigem, int parcela, string tipoConta)
        {
            Expression<Func<Financeiro_Conta, bool>> where = null;
            Expression<Func<Financeiro_Conta, bool>> where1 = null;
            Expression<Func<Financeiro_Conta, bool>> where2 = null;
            Expression<Func<Financeiro_Conta, bool>> where3 = null;
            Expression<Func<Financeiro_Conta, bool>> where4 = null;
            Expression<Func<Financeiro_Conta, bool>> where5 = null;
            // Pagar_Receber is compared as the string "R", which selects receivables only.
            string pr = 'R'.ToString();
            // Converting the status to an int before the lambdas run lets the expression compare
            // it against a captured int value.
            int apagado = Status.Apagado.toInt();

            where1 = e => e.Ide_Origem.Equals(ideOrigem);
            where2 = e => e.Parcela_Numero == parcela;
            where3 = e => e.Pagar_Receber.Equals(pr);
            where4 = e => e.Tipo_Conta.Equals(tipoConta);
            where5 = i => !i.Status.Equals(apagado);

            where = where1;
            where = where.And(where2);
            where = where.And(where3);
            where = where.And(where4);
            where = where.And(where5);

            // Uses the class-level db. When nothing matches, it returns a new empty
            // Financeiro_Conta, so callers never receive null from this method.
            return db.First(where) ?? new Financeiro_Conta();
        }

        #region small get's
        /// <summary>
        /// Fetches a single record by Ide without calling fill. An empty Guid returns a new empty
        /// entity and sends no query.
        /// </summary>
        public static Financeiro_Conta getOnlyFinanceiroConta(Guid ide, bool filtraExcluidos = true)
        {
            if (ide.isEmpty())
                return new Financeiro_Conta();

            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            // The null-coalescing keeps where a string so the optional Status clause can be
            // appended to it.
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";

            // With filtraExcluidos false, the only condition is Ide, so a deleted record can also
            // be returned.
            if (filtraExcluidos)
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            return db.get();
        }

        /// <summary>
        /// Loads the bare record through getOnlyFinanceiroConta and returns the result of passing
        /// it to fill, including the empty entity produced for an empty Guid.
        /// </summary>
        public static Entity.Financeiro_Conta get(Guid ide, bool filtraExcluidos = true)
        {
            return fill(getOnlyFinanceiroConta(ide, filtraExcluidos));
        }
        #endregion

        /// <summary>
        /// Looks up a non-deleted account by Ide_Origem. If several rows share that origin, which
        /// one comes back is left to db.get.
        /// </summary>
        public static Financeiro_Conta getFinanceiroContaByIdeOrigem(Guid ideOrigem)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide_Origem) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide_Origem), SqlDbType.UniqueIdentifier, ideOrigem),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            return db.get();
        }

        /// <summary>
        /// Builds a projection of the given accounts for bank-account movements. It adds client
        /// name, plan name and the Ide_Pai of the caixa link.
        /// </summary>
        public static List<Entity.Models.View.ContaBancariaViewModels.FinanceiroContaForContaBancariaMovViewModel> listFinanceiroContaForContaBancariaMov(List<Guid> ides)
        {
            Financeiro_ContaDAL db = new Financeiro_ContaDAL();
            db.select = SqlField.get(() => db.tbl.Ide) + @",
                           " + SqlField.get(() => db.tbl.ClienteDR.Nome) + @",
                           " + SqlField.get(() => db.tbl.PlanoConta1DR.Nome) + @",
                           " + SqlField.get(() => db.tbl.Pagar_Receber) + @",
                           " + SqlField.get(() => db.tbl.Valor) + @",
                           " + SqlField.get(() => db.tbl.FinanceiroCaixaLinkDR.Ide_Pai) + @",
                           " + SqlField.get(() => db.tbl.Filial__Codigo) + @",
                           " + SqlField.get(() => db.tbl.Vencimento) + @",
                           " + SqlField.get(() => db.tbl.Ide_Destino) + @",
                           " + SqlField.get(() => db.tbl.Situacao) + @",
                           " + SqlField.get(() => db.tbl.Descricao);

            // The parentheses keep the IN list and each Status test as separate terms. Rows are
            // excluded when either the account or its caixa link is deleted.
            db.where = @"(" + SqlFilter.inForGuid(() => db.tbl.Ide, ides) + @") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + @") AND " + SqlFilter.notEqual(() => db.tbl.FinanceiroCaixaLinkDR.Status);

            // The client join is LEFT, so accounts without a client are still listed. The plan and
            // caixa-link joins are INNER, so accounts lacking either one are dropped.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.PlanoConta1DR.TABLE_ALIAS, () => db.tbl.PlanoConta1__Ide, () => db.tbl.PlanoConta1DR.Ide) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FinanceiroCaixaLinkDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.FinanceiroCaixaLinkDR.Ide_Filho);

            // Both parameters hold Apagado, but SqlFilter.get is called on different members, one
            // for the account's Status and one for the link's Status.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, (Status.Apagado).toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FinanceiroCaixaLinkDR.Status), SqlDbType.Int, (Status.Apagado).toInt()),
            };

            // listJoin maps each row using the entity's buildIndexForContaBancariaMov and
            // fillForContaBancariaMov, which correspond to the column list selected above.
            return db.listJoin(db.tbl.buildIndexForContaBancariaMov, db.tbl.fillForContaBancariaMov);
        }

    }
}
