/*
 * Builds and runs movement searches. listMovimentos sets the select list, joins, WHERE text and
 * SQL parameters on one MovimentoDAL, then reads the rows through it. Each optional filter adds
 * its AND clause and its named parameter together, so the two stay in step. The NF-e listings
 * share one DAL setup helper and differ only in how rows are read and mapped. The positional NF-e
 * overload packs its arguments into a RelNfeParameter and forwards to the parameter-based method.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Entity.Enumerators;
using Util;
using Util.Enumerators;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.Extensions;
using Entity.Models.Input.PedidoInputModels;
using Entity.Models.View.BotXmlViewModels;
using Entity.Parameters;
using Entity.Parameters.Reports.Comercial;
using ISerializable = System.Runtime.Serialization.ISerializable;
using System;
using Entity.Enumerators.EstoqueEnumerators.TransporteEnumerators;
using System.Data.Entity;


namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// A zero number, an empty Guid or an empty string means "no filter" for that argument.
        /// With every optional argument left at its default, only the status filter and paging
        /// apply.
        /// </summary>
        public static List<BuscaMovimentoViewModel> listMovimentos(string orderby, int skip, int take, DateRangeVr dateRange, int filial, string tipoEntradaSaida, Guid fornecedor = new Guid(), int sequencia = 0, string tipoOperacao = "", Guid vendedor = new Guid(), string cidade = "", int opcaoEfetivacao = 0, int opcaoRomaneio = 0)
        {
            #region SELECT

            var db = new MovimentoDAL();
            // The client and salesperson columns here come from the joined tables, so they depend
            // on the two joins set next.
            db.select = $@" {SqlField.get(() => db.tbl.Ide)}, 
                           {SqlField.get(() => db.tbl.Tipo_Operacao)},
                           {SqlField.get(() => db.tbl.Sequencia)}, 
                           {SqlField.get(() => db.tbl.Filial__Codigo)},
                           {SqlField.get(() => db.tbl.Total_Final)}, 
                           {SqlField.get(() => db.tbl.Data)}, 
                           {SqlField.get(() => db.tbl.Cli_ForDR.Ide)}, 
                           {SqlField.get(() => db.tbl.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Cidade)},
                           {SqlField.get(() => db.tbl.VendedorDR.Nome)}";

            // Both joins are inner joins, so a movement without a matching client or salesperson
            // row is not returned at all.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, "")}";

            // The base filter leaves out rows whose status is EXCLUIDO. Every later clause begins
            // with " AND ", so this assignment must come first.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            // The parameter list is created here with the status value, and each later filter adds
            // its own parameter to this same list.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt()) };

            if (filial.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            }

            if (fornecedor.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, fornecedor));
            }

            if (sequencia.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, sequencia));
            }

            // With both dates set, the range is inclusive on both ends under parameter names
            // suffixed IN and FN, which must match the between clause. With only one date set, an
            // open-ended bound is used instead. A default date on both sides adds no date filter.
            if (dateRange.StartDate.isNotDefaultDate() && dateRange.EndDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.between(() => db.tbl.Data);
                // Taking .Date drops the time, so a start of 10:30 on a day still matches rows
                // from midnight of that day.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, dateRange.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, dateRange.EndDate.endOfDay()));
            }
            else if (dateRange.StartDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, dateRange.StartDate.Date));
            }
            else if (dateRange.EndDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.Data) + " ";
                // The end bound passes through endOfDay, so rows later on the end date than its
                // own time part can still match.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), SqlDbType.DateTime, dateRange.EndDate.endOfDay()));

            }

            if (tipoOperacao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo_Operacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, tipoOperacao));
            }

            if (tipoEntradaSaida.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipoEntradaSaida));
            }

            if (vendedor.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Vendedor__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor__Ide), SqlDbType.UniqueIdentifier, vendedor));
            }

            if (cidade.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.Cli_ForDR.Cidade);
                // The trailing % turns the LIKE into a prefix match, so "Cam" matches "Campinas"
                // and "Campo Grande".
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_ForDR.Cidade), SqlDbType.VarChar, cidade + "%"));
            }

            // Any option other than NONE filters on Desefetivado. DESEFETIVADO asks for
            // Desefetivado = true. EFETIVADO asks for Efetivado = true and Desefetivado = false.
            // Any other option asks for Efetivado = false and Desefetivado = false.
            if (opcaoEfetivacao.isNotEquals(Movimento.TIPO_BUSCA_MOVIMENTO.NONE.toInt()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Desefetivado);

                if (opcaoEfetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.DESEFETIVADO.toInt()))
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, true));
                else
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.Efetivado);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, opcaoEfetivacao.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.EFETIVADO.toInt()) ? true : false));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false));
                }
            }

            // ROMANEADO keeps rows whose Romaneio__Ide differs from the empty Guid, and
            // NAO_ROMANEADO keeps rows equal to it. Any other value adds no romaneio filter.
            if (opcaoRomaneio.Equals(TipoRomaneioEnumerator.ROMANEADO.toInt()))
            {
                db.where += " AND " + SqlFilter.notEqual(() => db.tbl.Romaneio__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Romaneio__Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            }
            else if (opcaoRomaneio.Equals(TipoRomaneioEnumerator.NAO_ROMANEADO.toInt()))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Romaneio__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Romaneio__Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            }


            // A non-empty orderby from the caller is used verbatim. Otherwise results come newest
            // sequence first.
            db.orderby = orderby.isNotEmpty() ? orderby : SqlOrderBy.descending(() => db.tbl.Sequencia) ?? "";
            db.skip = skip;
            db.take = take;

            #endregion
            return db.listJoinBuscarMovimento();
        }

        /// <summary>
        /// Positional arguments become a RelNfeParameter. A null numeroRange is replaced with a new
        /// IntRangeVr, and the default page of 0 leads to the unpaginated read.
        /// </summary>
        public static List<Movimento> listNFe_BySituacao(Filial filial, Movimento.TIPO_MOVIMENTO tipo, int status, DateTime datain, DateTime datafn, Movimento_NFe.MODELO modelo, Movimento_NFe.TIPO_DATA_RELATORIO tipoData, bool forBot = false, IntRangeVr numeroRange = null, int serie = -1, bool forBotIntegracao = false, int page = 0)
        {
            RelNfeParameter parameter = new RelNfeParameter(filial: filial, dateRange: new DateRangeVr(datain, datafn), tipo: tipo, modelo: modelo, status: status, tipoData: tipoData)
            {
                ForBot = forBot,
                NumeroRange = numeroRange ?? new IntRangeVr(),
                Serie = serie,
                ForBotIntegracao = forBotIntegracao,
                CurrentPage = page
            };
            return listNFeBySituacao(parameter);
        }

        public static List<Movimento> listNFeBySituacao(RelNfeParameter parameter)
        {
            var db = createDalForListNfeBySituacao(parameter);
            // A CurrentPage above zero reads one page through the RelatNF index and fill
            // callbacks. Zero or a negative page reads every matching row with listJoinNf.
            return parameter.CurrentPage.isGreaterThanZero() ? db.listJoinOrderByPagination<Movimento>(db.tbl.buildIndexJoinRelatNF, db.tbl.fillJoinRelatNF) : db.listJoinNf();
        }

        public static List<MovimentoNfeForIntegracaoViewModel> listNfeBySituacaoForIntegracao(RelNfeParameter parameter)
        {
            var db = createDalForListNfeBySituacao(parameter);
            // Unlike listNFeBySituacao, this read is paginated whatever CurrentPage holds, and
            // rows are mapped into the integration view model.
            return db.listJoinOrderByPagination<MovimentoNfeForIntegracaoViewModel>(db.tbl.buildIndexForIntegracao, db.tbl.fillForIntegracao);
        }
    }
}
