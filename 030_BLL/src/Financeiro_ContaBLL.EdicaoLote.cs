/*
 * Applies one chosen field value to many payable accounts at once and supplies the list of fields
 * that can be edited this way. fillGridAlterarLote builds the field choices, and
 * updateCamposEmLote turns the chosen field into a single parameterised UPDATE over the given
 * account Ides. recalculandoValorFinalEmLote opens a transaction first, so the update joins it. It
 * then reloads the accounts and saves each one with a recomputed final value. Both write paths go
 * through the shared DbHelper.instance transaction, and whoever began it is the one that commits
 * or rolls back.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Extensions;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Static repository instance kept on the class and shared by every call; inside
        /// updateCamposEmLote it is hidden by the local Financeiro_ContaDAL also named db.
        /// </summary>
        private static DAL.Repositorys.Financeiro_ContaRepository db = new DAL.Repositorys.Financeiro_ContaRepository();

        /// <summary>
        /// Returns the batch-editable fields as combobox items, sorted by their display text.
        /// </summary>
        public static Util.CustomClasses.ItemCombobox[] fillGridAlterarLote(List<Financeiro_Conta> listFinanceiroConta)
        {
            var lista = new List<Util.CustomClasses.ItemCombobox>() {
                FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.ValorFinal.getItemFromEnum(),
                FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.CentroCusto.getItemFromEnum(),
                FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.PlanoContaPagamento.getItemFromEnum()
            };
            // ValorFinal, CentroCusto and PlanoContaPagamento are always offered, and the other
            // ten fields only when accounts were passed in, so an empty list yields 3 items and a
            // non-empty one 13.
            if (listFinanceiroConta.isNotEmpty())
            {
                lista.AddRange(new List<Util.CustomClasses.ItemCombobox>() {
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Cliente_Fornecedor.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.DataCaptura.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.DataVencimento.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Emissao.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Descricao.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Fatura.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Sequencia.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Valor.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.NotaEntrada.getItemFromEnum(),
                    FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.ConfirmarEntrega.getItemFromEnum()
                    });
            }
            // Sorting by Text means the order seen by the user does not follow the order in which
            // items were added above.
            return lista.OrderBy(i => i.Text).ToArray();
        }

        /// <summary>
        /// Builds one UPDATE for all accounts in contasPagar. oldCampo is only read for CentroCusto
        /// and PlanoContaPagamento, where it limits the change to rows still holding that old
        /// value.
        /// </summary>
        public static void updateCamposEmLote(Entity.Enumerators.FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator campo, object novoCampo, List<Financeiro_Conta> contasPagar, object oldCampo = null)
        {
            // A transaction already open (recalculandoValorFinalEmLote) is joined and left to its
            // caller to end.
            bool propria = DbHelper.instance.isNotActive;
            try
            {
                // An empty list returns before any transaction is opened, so nothing is left to
                // commit or roll back.
                if (contasPagar.isEmpty()) return;

                if (propria) DbHelper.instance.BeginTransaction();
                var db = new Financeiro_ContaDAL();
                // The filter matches the given Ides, and the Status parameter below excludes rows
                // marked Deleted, so deleted accounts in the list are silently skipped.
                db.where += $@" {SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, contasPagar.Select(i => i.Ide).ToList())} AND
                                {SqlFilter.notEqualOnlyField(() => db.tbl.Status)}";
                db.param = new List<SqlParameter> {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Deleted.toInt())
                    };

                // Each branch sets db.field to the SET clause for one column and adds its
                // parameter; the parameter names come from the same SqlFilter.get expression, so
                // field text and parameter stay paired.
                if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.CentroCusto))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Centro_Custo__Ide) ?? "";
                    // The "old" suffix gives a second parameter on the same column, so the WHERE
                    // compares the current value while the SET writes the new one.
                    db.where += " AND " + SqlFilter.equalOnlyField(() => db.tbl.Centro_Custo__Ide, "old");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Centro_Custo__Ide), SqlDbType.UniqueIdentifier, novoCampo.toGuidObject()));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Centro_Custo__Ide, "old"), SqlDbType.UniqueIdentifier, oldCampo.toGuidObject()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.ConfirmarEntrega))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.ConfirmacaoEntregue) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ConfirmacaoEntregue), SqlDbType.Bit, novoCampo.toBoolObject()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.PlanoContaPagamento))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.PlanoConta1__Ide) ?? "";
                    db.where += " AND " + SqlFilter.equalOnlyField(() => db.tbl.PlanoConta1__Ide, "old");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.PlanoConta1__Ide), SqlDbType.UniqueIdentifier, novoCampo.toGuidObject()));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.PlanoConta1__Ide, "old"), SqlDbType.UniqueIdentifier, oldCampo.toGuidObject()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Cliente_Fornecedor))
                {
                    // Client/supplier changes write two columns together, the Ide and the client
                    // code, both taken from the same Cli_For object.
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Cli_For__Ide) + ",  " +
                                  SqlFilter.equalOnlyField(() => db.tbl.Cliente__Codigo);
                    // novoCampo must be a Cli_For here, or the cast throws and the transaction
                    // owned by this call is rolled back.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, ((Cli_For)novoCampo).Ide));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cliente__Codigo), SqlDbType.Int, ((Cli_For)novoCampo).Codigo));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.DataCaptura))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.DataCompetencia) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia), SqlDbType.DateTime, novoCampo.toDateTime()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.DataVencimento))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Vencimento) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento), SqlDbType.DateTime, novoCampo.toDateTime()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Emissao))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Emissao) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao), SqlDbType.DateTime, novoCampo.toDateTime()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Descricao))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Descricao) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, novoCampo.toString()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Fatura))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Fatura) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fatura), SqlDbType.VarChar, novoCampo.toString()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Sequencia))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Sequencia) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, novoCampo.toInt()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.NotaEntrada))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.NotaEntrada) ?? "";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NotaEntrada), SqlDbType.Int, novoCampo.toInt()));
                }
                else if (campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.Valor))
                {
                    db.field = SqlFilter.equalOnlyField(() => db.tbl.Valor) ?? "";
                    // The value is converted with the toDecimal(",", ".") extension before being
                    // sent as a Decimal parameter.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Valor), SqlDbType.Decimal, novoCampo.toDecimal(",", ".")));
                }

                // Every update also stamps Data_Alteracao with the local time, appended after
                // whatever SET clause the branch produced.
                db.field += ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));

                // ValorFinal has no branch above and issues no UPDATE. For it, only
                // recalculandoValorFinalEmLote changes anything, by recomputing and saving each
                // account.
                if (!campo.Equals(FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator.ValorFinal))
                    db.updateField();

                // Commit and rollback run only when this call began the transaction; a joined
                // transaction stays open for its owner.
                if (propria) DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // The exception is rethrown after rollback so callers, including
                // recalculandoValorFinalEmLote, see the failure and can roll back their own
                // transaction.
                if (propria) DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Writes valor into the chosen field for every account, then recomputes and saves each
        /// account's Valor_Final, all inside one transaction.
        /// </summary>
        public static void recalculandoValorFinalEmLote(List<Financeiro_Conta> contas, FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator campo, decimal valor)
        {
            try
            {
                // Begun unconditionally, so the transaction is active before updateCamposEmLote
                // checks it, and that method joins instead of committing on its own.
                DbHelper.instance.BeginTransaction();
                // valor is passed as object; for campo ValorFinal nothing is written here and the
                // loop below only recalculates.
                updateCamposEmLote(campo, valor, contas);
                // Reloading by Ide picks up the values just written by the UPDATE, since the
                // objects passed in still hold the old ones.
                contas = listByIdes(contas.Select(i => i.Ide).ToList());
                foreach (var c in contas)
                {
                    // Valor_Final is derived from the reloaded account by its
                    // interest-and-discount calculation, so it reflects the new field value.
                    c.Valor_Final = c.getValorFinalCalculadoJurosDesconto();
                    // Each save runs inside the same open transaction, so a failure on any account
                    // undoes the batch update and any saves made before it.
                    save(c, false, false);
                }

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Undoes the field update and every save made so far, then rethrows to the caller.
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
