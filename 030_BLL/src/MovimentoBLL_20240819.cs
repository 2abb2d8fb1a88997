/*
 * Loads the movements that feed the Sped and Sintegra exports and attaches their products,
 * referenced documents and payments. A MovimentoDAL is given the Sped select and join, then a
 * WHERE clause is built as text, with every placeholder paired with a SqlParameter added to the
 * DAL's parameter list. Output and entry movements get separate date tests, each chosen by a
 * setting on Login.get. The rows come back ordered by Sequencia. They are then filled in batches
 * of 500 by three other BLL classes before the list is returned.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Returns an empty list when nothing matches. A filial of zero leaves the branch
        /// unfiltered, and onlyProdutoSt is only passed on to the product fill step.
        /// </summary>
        public static List<Entity.Sped.ViewModel.MovimentoSpedViewModel> listForSpedAndSintegra(int filial,
                                                                                                Util.Collections.DateRangeVr dateRange,
                                                                                                bool onlyProdutoSt = false)
        {
            // Placeholder only; the result of listJoinOrderBy replaces it below.
            List<Entity.Sped.ViewModel.MovimentoSpedViewModel> listDbReader = new List<Entity.Sped.ViewModel.MovimentoSpedViewModel>();

            MovimentoDAL movimentoDAL = new MovimentoDAL();
            // The select and join must be the Sped pair, because buildIndexJoinForSped and
            // fillJoinForSped below read the columns they produce.
            movimentoDAL.select = movimentoDAL.tbl.selectCompleteForSped();
            movimentoDAL.join = movimentoDAL.tbl.joinForSped();

            // TRANSFERENCIA is in both lists, so a transfer can match under the output date rule
            // or under the entry date rule.
            List<string> list_Tipo_Movimento_1 = new List<string>() {Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                                                                     Movimento.TIPO_MOVIMENTO.TRANSFERENCIA.toStringDescription() };
            List<string> list_Tipo_Movimento_2 = new List<string>() { Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription(),
                                                                     Movimento.TIPO_MOVIMENTO.TRANSFERENCIA.toStringDescription()};


            movimentoDAL.where = @" " +
                                  SqlFilter.notEqual(() => movimentoDAL.tbl.Status) + @" AND
                                  (" + SqlFilter.notEqual(() => movimentoDAL.tbl.NFe_Identificador) + @" OR 
                                   " + SqlFilter.notEqual(() => movimentoDAL.tbl.NFCe_Identificador) + @" OR 
                                   " + SqlFilter.notEqual(() => movimentoDAL.tbl.CFeIdentificador) + @" OR 
                                  (" + SqlFilter.notEqual(() => movimentoDAL.tbl.Nota_Entrada) + @" AND
                                   " + SqlFilter.equal(() => movimentoDAL.tbl.Efetivado) + @" AND 
                                   " + SqlFilter.equal(() => movimentoDAL.tbl.Desefetivado) + @"))";

            // The where parameters are added through this reference before the filial and date
            // parameters.
            List<SqlParameter> param = movimentoDAL.param;

            List<SqlParameter> whereParam = new List<SqlParameter>();
            // These seven values must stay matched, name for name, with the seven filters in the
            // clause above.
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Status), SqlDbType.Int, Registro.Status.TODOS.toInt()));
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCe_Identificador), SqlDbType.UniqueIdentifier, Guid.Empty));
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.CFeIdentificador), SqlDbType.UniqueIdentifier, Guid.Empty));
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Nota_Entrada), SqlDbType.Int, 0));
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Efetivado), SqlDbType.Bit, true));
            whereParam.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Desefetivado), SqlDbType.Bit, false));

            param.AddRange(whereParam);

            // Only a nonzero filial adds the branch filter and its parameter.
            if (filial.isNotZero())
            {
                movimentoDAL.where += @" AND " + SqlFilter.equal(() => movimentoDAL.tbl.FilialDR.Codigo);
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.FilialDR.Codigo), SqlDbType.Int, filial));
            }

            // Opens two parentheses: an outer group that stays open until the entry half closes
            // it, and an inner group for the output types. This gives "AND ((outputs AND date) OR
            // (entries AND date))".
            movimentoDAL.where += @" AND ((" + SqlFilter.inForString(() => movimentoDAL.tbl.Tipo, list_Tipo_Movimento_1) + @" ";

            // The output date rule depends on the user's setting: the movement date, the issue
            // date of the note, or, for any other value, the authorization date.
            if (Login.get.FiltroSaidasSpedSintegra == Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator.DATA_MOVIMENTO)
            {
                // The "Saida" suffixes keep these parameter names apart from the "Entrada" ones,
                // which also bound tbl.Data when the entry setting falls to its last branch.
                movimentoDAL.where += @" AND " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.Data, null, "SaidaIN", "SaidaFN") + @") ";

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Data, "SaidaIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Data, "SaidaFN"), SqlDbType.DateTime, dateRange.EndDate));
            }
            else if (Login.get.FiltroSaidasSpedSintegra == Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator.DATA_EMISSAO_NOTA)
            {
                // Opens one group and closes two, so only the outer group from the earlier line
                // stays open, as in the first branch.
                movimentoDAL.where += @" AND (" + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFeDR.Data_Emissao, "NFe", "IN", "FN") + @" OR
                                     " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFCeDR.Data_Emissao, "NFCe", "IN", "FN") + @" OR
                                     " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFCeDR.Data_Emissao, "CFe", "IN", "FN") + "))";

                // Each prefix and suffix pair must match the one given to betweenOnlyDate above,
                // or the placeholder has no parameter.
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Emissao, "NFeIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Emissao, "NFeFN"), SqlDbType.DateTime, dateRange.EndDate));

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Emissao, "NFCeIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Emissao, "NFCeFN"), SqlDbType.DateTime, dateRange.EndDate));

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Emissao, "CFeIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Emissao, "CFeFN"), SqlDbType.DateTime, dateRange.EndDate));
            }
            else
            {
                // Same shape as the issue-date branch, but it bounds Data_Autorizacao instead.
                movimentoDAL.where += @" AND (" + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFeDR.Data_Autorizacao, "NFe", "IN", "FN") + @" OR
                                     " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFCeDR.Data_Autorizacao, "NFCe", "IN", "FN") + @" OR
                                     " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFCeDR.Data_Autorizacao, "CFe", "IN", "FN") + "))";

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Autorizacao, "NFeIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Autorizacao, "NFeFN"), SqlDbType.DateTime, dateRange.EndDate));

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Autorizacao, "NFCeIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Autorizacao, "NFCeFN"), SqlDbType.DateTime, dateRange.EndDate));

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Autorizacao, "CFeIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFCeDR.Data_Autorizacao, "CFeFN"), SqlDbType.DateTime, dateRange.EndDate));
            }

            // Opens the entry group inside the outer group, which is still open.
            movimentoDAL.where += @" OR (" + SqlFilter.inForString(() => movimentoDAL.tbl.Tipo, list_Tipo_Movimento_2);
            // The entry date rule also depends on a setting: the entry note's issue date or the
            // NFe issue date, the receipt date or the NFe authorization date, or, for any other
            // value, the movement date.
            if (Login.get.FiltroEntradasSpedSintegra == Movimento.FiltroDataEntradaSpedSintegraEnumerator.DATA_ENTRADA)
            {
                // The closing ")))" ends this inner OR group, the entry group and the outer group,
                // so the clause ends balanced.
                movimentoDAL.where += @" AND (" + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.Nota_Entrada_Emissao, null, "IN", "FN") + @" OR 
                                     " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFeDR.Data_Emissao, "NFe", "EntradaIN", "EntradaFN") + @")))";

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Nota_Entrada_Emissao, "IN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Nota_Entrada_Emissao, "FN"), SqlDbType.DateTime, dateRange.EndDate));

                // The "NFe" prefix with "EntradaIN"/"EntradaFN" keeps these names distinct from
                // the "NFeIN"/"NFeFN" parameters that the output issue-date branch may already
                // have added.
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Emissao, "NFe", "EntradaIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Emissao, "NFe", "EntradaFN"), SqlDbType.DateTime, dateRange.EndDate));
            }
            else if (Login.get.FiltroEntradasSpedSintegra == Movimento.FiltroDataEntradaSpedSintegraEnumerator.DATA_RECEBIMENTO_PRODUTO)
            {
                movimentoDAL.where += @" AND (" + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NotaEntradaRecebimento, null, "IN", "FN") + @" OR
                                     " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.NFeDR.Data_Autorizacao, "NFe", "EntradaIN", "EntradaFN") + @")))";

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NotaEntradaRecebimento, "IN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NotaEntradaRecebimento, "FN"), SqlDbType.DateTime, dateRange.EndDate));

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Autorizacao, "NFe", "EntradaIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.NFeDR.Data_Autorizacao, "NFe", "EntradaFN"), SqlDbType.DateTime, dateRange.EndDate));
            }
            else
            {
                // Two closers suffice here because this branch opens no group of its own.
                movimentoDAL.where += @" AND " + SqlFilter.betweenOnlyDate(() => movimentoDAL.tbl.Data, null, "EntradaIN", "EntradaFN") + "))";

                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Data, "EntradaIN"), SqlDbType.DateTime, dateRange.StartDate));
                movimentoDAL.param.Add(SqlDbParameter.create(SqlFilter.get(() => movimentoDAL.tbl.Data, "EntradaFN"), SqlDbType.DateTime, dateRange.EndDate));
            }

            // Falls back to an empty string so orderby is never null.
            movimentoDAL.orderby = SqlOrderBy.ascending(() => movimentoDAL.tbl.Sequencia) ?? "";

            // Runs the assembled select, join, where, parameters and order, and builds each view
            // model with the Sped index and fill delegates.
            listDbReader = movimentoDAL.listJoinOrderBy(movimentoDAL.tbl.buildIndexJoinForSped, movimentoDAL.tbl.fillJoinForSped);

            // With no rows, none of the fill calls is made.
            if (listDbReader.Any())
            {
                // Works in slices of 500; 1,234 rows give slices starting at 0, 500 and 1000, of
                // sizes 500, 500 and 234.
                for (int i = 0; i < listDbReader.Count; i += 500)
                {
                    // Each call gets its own list of the same slice, built by Skip and Take.
                    Movimento_ProdutoBLL.fillMovimentoProdutoJoinInMovimentoForSped(listDbReader.Skip(i).Take(500).ToList(), onlyProdutoSt);
                    MovimentoDocumentoReferenciadoBLL.fillDocumentosReferenciadosInMovimentoForSped(listDbReader.Skip(i).Take(500).ToList());
                    // The payments, which C100's payment indicator (getIndPag) reads.
                    var financeiros = Movimento_FinanceiroBLL.listByMovimentoFinanceiroForSped(listDbReader.Skip(i).Take(500).Select(j => j.Ide).ToList());
                    // Each movement in the slice gets the payments whose Movimento__Ide equals its
                    // Ide, or an empty list when none match.
                    listDbReader.Skip(i).Take(500).ToList().ForEach(m => m.Financeiro = financeiros.Where(f => f.Movimento__Ide.Equals(m.Ide)).ToList());
                }
            }

            // Rows stay in Sequencia order, because the batches only fill rows in place and never
            // reorder them.
            return listDbReader;
        }
    }
}
