/*
 * Appends the point-of-sale search conditions held in a BuscaVendaParameter to a MovimentoDAL's
 * where text and parameter list. Each condition begins with " AND ", so the caller must already
 * have a base where expression for these conditions to join. Each condition is skipped when its
 * input is empty or not above zero. Parameter names come from the same field expressions that
 * build the filter text, so each condition and its bound values have to stay paired. The situation
 * and movement-type helpers run last, after every condition here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Entity.Parameter;
using Util.Enumerators;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace BLL
{
    ///
    /// Movimento (Venda) da Empresa
    ///
    public partial class MovimentoBLL
    {
        /// <summary>
        /// The nfe flag does not change any condition in this method. It is only passed on to
        /// includeFilterSituacaoBuscaVenda.
        /// </summary>
        private static void includeFilters(MovimentoDAL db, BuscaVendaParameter parameter, bool nfe = false)
        {
            if (parameter.CaixaMov.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Caixa_MovIde);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, parameter.CaixaMov.Ide));
            }

            // A range counts only when both bounds are above zero, so a single bound adds nothing.
            // The invoice number is tested against both the NFCe and the CFe document inside one
            // parenthesis. For example, a range of 100 to 200 matches a sale whose NFCe or CFe
            // number lies in it.
            if (parameter.NfCodigoRange.StartInt.isGreaterThanZero() && parameter.NfCodigoRange.EndInt.isGreaterThanZero())
            {
                db.where += " AND (" + SqlFilter.between(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCe") + " OR " + SqlFilter.between(() => db.tbl.CFeDR.Numero_Nota, alias: "CFe") + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCeIN"), SqlDbType.Int, parameter.NfCodigoRange.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota, alias: "NFCeFN"), SqlDbType.Int, parameter.NfCodigoRange.EndInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Numero_Nota, alias: "CFeIN"), SqlDbType.Int, parameter.NfCodigoRange.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Numero_Nota, alias: "CFeFN"), SqlDbType.Int, parameter.NfCodigoRange.EndInt));
            }
            // The sequence range follows the same both-bounds rule, and its two values are bound
            // under the IN and FN names.
            if (parameter.SequenciaRange.StartInt.isGreaterThanZero() && parameter.SequenciaRange.EndInt.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.between(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia, alias: "IN"), SqlDbType.Int, parameter.SequenciaRange.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia, alias: "FN"), SqlDbType.Int, parameter.SequenciaRange.EndInt));
            }
            // The table number is reached through the movement's Movimento_Mesa join to Mesa, with
            // the same both-bounds rule as the sequence range.
            if (parameter.MesaCodigoRange.StartInt.isGreaterThanZero() && parameter.MesaCodigoRange.EndInt.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.between(() => db.tbl.Movimento_MesaDR.MesaDR.Numero);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.MesaDR.Numero, alias: "IN"), SqlDbType.Int, parameter.MesaCodigoRange.StartInt));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.MesaDR.Numero, alias: "FN"), SqlDbType.Int, parameter.MesaCodigoRange.EndInt));
            }
            // inForInt writes the operation codes straight into the SQL text as a list, so no
            // parameter is added for them.
            if (parameter.OperacaoCodigo.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.inForInt(() => db.tbl.Operacao__Codigo, parameter.OperacaoCodigo);
            }
            if (parameter.Vendedor.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Vendedor__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor__Ide), SqlDbType.UniqueIdentifier, parameter.Vendedor.Ide));
            }
            if (parameter.Cliente.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
            }
            if (parameter.StatusMesa.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.StatusMesa);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.StatusMesa), SqlDbType.Int, parameter.StatusMesa));
            }

            // This branch runs when at least one payment form key is non-empty. The EXISTS
            // subquery is tied to this movement's Ide and needs a financial entry that uses one of
            // the listed forms and whose Status is not INATIVO.
            if (parameter.FormaPagamentoIde.isNotEmpty() && parameter.FormaPagamentoIde.Any(i => i.isNotEmpty()))
            {
                db.where += @" AND EXISTS(SELECT TOP 1 * FROM " + db.tbl.Movimento_FinanceiroDR.TABLE_ALIAS + " WHERE " + SqlField.tableAndField(() => db.tbl.Movimento_FinanceiroDR.Movimento__Ide) + " = " + SqlField.tableAndField(() => db.tbl.Ide) + @" AND
                            " + SqlFilter.inForGuid(() => db.tbl.Movimento_FinanceiroDR.Forma_Pagamento__Ide, parameter.FormaPagamentoIde) + @" AND
                            " + SqlFilter.notEqual(() => db.tbl.Movimento_FinanceiroDR.Status) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_FinanceiroDR.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt()));
            }
            else if (parameter.FormaPagamentoIde.isNotEmpty() && parameter.FormaPagamentoIde.FirstOrDefault().isEmpty())
            {
                // This branch runs when the list is non-empty but every key in it is empty. The
                // sale then only needs an active financial entry whose payment form is anything
                // other than the empty Guid.
                db.where += @" AND EXISTS(SELECT TOP 1 * FROM " + db.tbl.Movimento_FinanceiroDR.TABLE_ALIAS + " WHERE " + SqlField.tableAndField(() => db.tbl.Movimento_FinanceiroDR.Movimento__Ide) + " = " + SqlField.tableAndField(() => db.tbl.Ide) + @" AND
                            " + SqlFilter.notEqual(() => db.tbl.Movimento_FinanceiroDR.Forma_Pagamento__Ide) + @" AND
                            " + SqlFilter.notEqual(() => db.tbl.Movimento_FinanceiroDR.Status) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_FinanceiroDR.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_FinanceiroDR.Forma_Pagamento__Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            }

            // An observation that starts with "*" is a tag search: the rest is upper-cased and
            // split on "*". For example, "*abc*def" becomes the tags ABC and DEF, which go to
            // likeAll with no parameter added. Any other observation becomes a prefix search with
            // "%" appended.
            if (parameter.Observacao.isNotEmpty() && parameter.Observacao.Substring(0, 1).Equals("*"))
            {
                List<string> tags = parameter.Observacao.ToUpper().Substring(1).Split('*').ToList();
                db.where += " AND " + SqlFilter.likeAll(() => db.tbl.Observacao, tags);
            }
            else if (parameter.Observacao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.Observacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Observacao), SqlDbType.VarChar, parameter.Observacao + "%"));
            }

            // These two helpers append their own conditions to the same where text and parameter
            // list.
            includeFilterSituacaoBuscaVenda(db, parameter, nfe);
            includeFilterTipoBuscaMovimento(db, parameter);
        }
    }
}
