/*
 * Builds and runs one grouped SQL query that sums the final value of movement product lines per
 * CFOP and per fiscal document, for one branch, one movement type and one document model. The
 * method fills the select, join, where, parameter and group-by parts of a MovimentoDAL in
 * sequence, and listRelVendasPorCfop then executes them. The where clause grows step by step, and
 * every placeholder it adds must get a matching entry in db.param under the same SqlFilter.get
 * name. The filter is the base keys, then either a date range or a series, then optional status
 * and note-number bounds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Extensions;
using Entity;
using DAL;
using System.Windows.Documents;
using DALCore.Databases.SqlRecords;
using DevExpress.Xpf.Core;
using DALCore.Databases;
using Util.Exceptions;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;


namespace BLL
{
    public partial class MovimentoBLL
    {

        public static List<Rel_Vendas_PorCFOP> listVendasByCfop( RelNfePorCfopParameter parameter )
        {
            // Each call builds its own DAL, so the select, join, where and param parts set below
            // are not shared with other calls.
            MovimentoDAL db = new MovimentoDAL();

            // The product data record is created before any SqlField or SqlFilter expression
            // refers to db.tbl.Movimento_ProdutoDR, since the select, join, where and group-by all
            // reach through it.
            db.tbl.Movimento_ProdutoDR = new DAL.DataRecords.Movimento_ProdutoDR();

            // The end date is replaced by endOfDay's result before any date filter reads it, and
            // the new value stays in the caller's parameter object after this method returns.
            parameter.ReportBase.DateRange.EndDate = parameter.ReportBase.DateRange.EndDate.endOfDay();

            // Statuses that, under authorization-date filtering, also accept documents with no
            // real authorization date. These are the "all", voided, contingency and rejected
            // selections.
            List<int> statusNaoConsideradosAutorizados = new List<int>() { (int) RelNfeParameter.STATUS_NFE.TODAS, (int) RelNfeParameter.STATUS_NFE.INUTILIZADAS, (int) RelNfeParameter.STATUS_NFE.CONTINGENCIA, (int) RelNfeParameter.STATUS_NFE.REJEITADAS };

            #region SELECT

            // Valor_Final is the only aggregated column. Every other column here has to appear in
            // the group-by built at the end, so a column added here needs a matching change there.
            db.select =
                        SqlField.get( () => db.tbl.Movimento_ProdutoDR.CFOP ) + @", 
                           " + SqlField.get( () => db.tbl.Movimento_ProdutoDR.Movimento__Ide ) + @", 
                           " + SqlField.get( () => db.tbl.Movimento_ProdutoDR.Tipo ) + @", 
                           " + SqlField.get( () => db.tbl.Data ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Data_Emissao ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Data_Autorizacao ) + @", 
                           " + SqlField.get( () => db.tbl.Sequencia ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Chave_Acesso ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Numero_Nota ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Protocolo_Autorizacao ) + @", 
                           " + SqlField.get( () => db.tbl.Filial__Codigo ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Modelo ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Cancelado ) + @",
                           " + SqlField.get( () => db.tbl.NFeDR.Inutilizada ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Codigo_Status ) + @", 
                           " + SqlField.get( () => db.tbl.NFeDR.Tipo_Emissao ) + @", 
                           " + SqlField.get( () => db.tbl.Movimento_ProdutoDR.ICMS_CST ) + @", 
                           " + SqlField.get( () => db.tbl.Movimento_ProdutoDR.CSOSN ) + @",
                           " + SqlField.get( () => db.tbl.FilialDR.RegimeTributario ) + @",
                           SUM(" + SqlField.tableAndField( () => db.tbl.Movimento_ProdutoDR.Valor_Final ) + @") AS " + SqlField.asTableAndField( () => db.tbl.Movimento_ProdutoDR.Valor_Final ) + @",
                           " + SqlField.get( () => db.tbl.NFeDR.Serie ) + @",
                           " + SqlField.get( () => db.tbl.NFeDR.Descricao_Status ) + @"";

            #endregion

            #region JOIN

            // The model picks which identifier column on the movement links to the document
            // table's Ide. Only the four listed models are handled, and any other model stops the
            // report with an ExceptionFP before a query is built.
            if ( parameter.ModeloDfe.Equals( Movimento_NFe.MODELO.NFe ) )

                db.join = SqlJoin.join( SqlJoin.TIPO_JOIN.INNER, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFe_Identificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS ) ?? "";

            else if ( parameter.ModeloDfe.Equals( Movimento_NFe.MODELO.NFCe ) )

                db.join = SqlJoin.join( SqlJoin.TIPO_JOIN.INNER, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFCe_Identificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS ) ?? "";

            else if ( parameter.ModeloDfe.Equals( Movimento_NFe.MODELO.CFe ) )

                db.join = SqlJoin.join( SqlJoin.TIPO_JOIN.INNER, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.CFeIdentificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS ) ?? "";

            else if ( parameter.ModeloDfe.Equals( Movimento_NFe.MODELO.NFSe ) )

                db.join = SqlJoin.join( SqlJoin.TIPO_JOIN.INNER, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFSeIdentificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS ) ?? "";

            else throw new ExceptionFP( "Não foi possível definir o modelo da nota" );

            // Appended after the model join, so that join must already be in db.join; the product
            // and branch joins are inner, so movements without product lines or a branch row drop
            // out.
            db.join +=
                          SqlJoin.join( SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, "" ) + @"
                          " + SqlJoin.join( SqlJoin.TIPO_JOIN.INNER, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial__Codigo, () => db.tbl.FilialDR.Codigo, "" );

            #endregion

            #region WHERE

            // Base filter that every run applies: branch code, product movement type and document
            // model, each bound to a parameter created just below.
            db.where = "(" +
                       SqlFilter.equal( () => db.tbl.Filial__Codigo ) + @"
                           AND " + SqlFilter.equal( () => db.tbl.Movimento_ProdutoDR.Tipo ) + @" 
                           AND " + SqlFilter.equal( () => db.tbl.NFeDR.Modelo ) + ") ";

            // The list starts with exactly the three base parameters; each later filter adds its
            // own entries to this same list.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),         
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Movimento_ProdutoDR.Tipo   ), SqlDbType.VarChar, parameter.TipoMovimento.toStringDescription() ),    
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Modelo               ), SqlDbType.Int , parameter.ModeloDfe.toInt()   )        
            };

            #region DATA

            // A date filter applies only when no series is chosen. For example, Serie = -1 filters
            // by date, while Serie = 1 skips dates and filters by series 1 in the SERIE region.
            if ( parameter.Serie.isLessThanZero() )
            {
                // The date column depends on TipoData. A value not covered by the cases adds no
                // date filter at all.
                switch ( parameter.TipoData )
                {
                    // Filters on the movement's own Data column.
                    case Movimento_NFe.TIPO_DATA_RELATORIO.RELATORIO:

                        // The between filter uses two parameters whose names carry the IN and FN
                        // suffixes added next.
                        db.where += " AND (" + SqlFilter.between( () => db.tbl.Data) + ")";

                        db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Data, "IN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate ) );
                        db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Data, "FN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate ) );

                        break;

                    case Movimento_NFe.TIPO_DATA_RELATORIO.AUTORIZACAO:
                        // For the statuses in the list above, a document also qualifies when its
                        // emission date is in range and its authorization date equals
                        // Tool.getDefaultDateTime(). This keeps documents that were never
                        // authorized.
                        if ( statusNaoConsideradosAutorizados.Contains( parameter.Status ) )
                        {
                            db.where += " AND (" + SqlFilter.between( () => db.tbl.NFeDR.Data_Autorizacao) + @" 
                                OR (" + SqlFilter.between( () => db.tbl.NFeDR.Data_Emissao) + @" AND " + SqlFilter.equal( () => db.tbl.NFeDR.Data_Autorizacao ) + @"))";

                            // Five parameters are needed here: the two authorization bounds, the
                            // two emission bounds and the default-date value for the equality
                            // test.
                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Autorizacao, "IN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate ) );
                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Autorizacao, "FN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate   ) );

                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Emissao      , "IN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate ) );
                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Emissao      , "FN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate   ) );

                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Autorizacao   ), SqlDbType.DateTime, Tool.getDefaultDateTime() ) );
                        }
                        else
                        {
                            // Any other status matches only on the authorization date, so
                            // documents never authorized are left out.
                            db.where += " AND (" + SqlFilter.between( () => db.tbl.NFeDR.Data_Autorizacao) + ")";

                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Autorizacao, "IN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate ) );
                            db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Autorizacao, "FN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate   ) );
                        }
                        break;

                    // Filters by the document's emission date.
                    case Movimento_NFe.TIPO_DATA_RELATORIO.SISTEMA: 
                        db.where += " AND (" + SqlFilter.between( () => db.tbl.NFeDR.Data_Emissao) + ")";

                        db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Emissao, "IN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate ) );
                        db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Data_Emissao, "FN" ), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate   ) );
                        break;
                }
            }

            #endregion _ DATA

            #region STATUS

            // Status filters are exclusive: at most one branch runs. A status that matches none of
            // them, such as the "all" value, adds no status restriction.
            if ( parameter.Status.Equals( RelNfeParameter.STATUS_NFE.CANCELADAS.toInt() ) )
            {
                db.where += " AND (" + SqlFilter.equal( () => db.tbl.NFeDR.Cancelado ) + ")";

                // The Bit parameter gets the string "True", so its conversion to a bit happens
                // when the command runs.
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Cancelado ), SqlDbType.Bit, ( "True" ) ) );
            }

            else if ( parameter.Status.Equals( RelNfeParameter.STATUS_NFE.INUTILIZADAS.toInt() ) )
            {
                db.where += " AND (" + SqlFilter.equal( () => db.tbl.NFeDR.Inutilizada ) + ")";

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Inutilizada ), SqlDbType.Bit, ( "True" ) ) );
            }

            else if ( parameter.Status.Equals( RelNfeParameter.STATUS_NFE.ACEITAS.toInt() ) )
            {
                // Accepted means the status code is in Movimento_NFe.listStatusAutorizada and the
                // document is not cancelled. The in-list adds no entry to db.param here; only
                // Cancelado does.
                db.where += @" AND ((" + SqlFilter.inForInt( () => db.tbl.NFeDR.Codigo_Status, Movimento_NFe.listStatusAutorizada ) + @") 
                                        AND " + SqlFilter.equal( () => db.tbl.NFeDR.Cancelado ) + ")";

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Cancelado ), SqlDbType.Bit, ( "False" ) ) );
            }

            else if ( parameter.Status.Equals( RelNfeParameter.STATUS_NFE.CONTINGENCIA.toInt() ) )
            {
                // Contingency means offline contingency emission, a status code outside the
                // authorized list, and not voided.
                db.where += @" AND (" + SqlFilter.equal( () => db.tbl.NFeDR.Tipo_Emissao ) + @" 
                                AND " + SqlFilter.notInForInt( () => db.tbl.NFeDR.Codigo_Status, Movimento_NFe.listStatusAutorizada ) + @" 
                                AND " + SqlFilter.equal( () => db.tbl.NFeDR.Inutilizada ) + ")";

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Tipo_Emissao ), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.CONTIGENCIA_OFFLINE.toInt() ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Inutilizada  ), SqlDbType.Bit, ( "False" ) ) );
            }

            else if ( parameter.Status.Equals( RelNfeParameter.STATUS_NFE.REJEITADAS.toInt() ) )
            {
                // Rejected means status code 0, or a denied-list code whose description contains
                // "Rejeicao". The document must also have a number above 0, not be offline
                // contingency, and not be voided.
                db.where += @" AND ((" + SqlFilter.equal( () => db.tbl.NFeDR.Codigo_Status ) + @" 
                                OR (" + SqlFilter.inForInt( () => db.tbl.NFeDR.Codigo_Status, Movimento_NFe.listStatusDenegada ) + " AND " + SqlFilter.like( () => db.tbl.NFeDR.Descricao_Status ) + @"))
                                AND " + SqlFilter.greater( () => db.tbl.NFeDR.Numero_Nota ) + @" 
                                AND " + SqlFilter.notEqual( () => db.tbl.NFeDR.Tipo_Emissao ) + @" 
                                AND " + SqlFilter.equal( () => db.tbl.NFeDR.Inutilizada ) + ")";

                // Five parameters fill the five placeholders above. The like pattern wraps the
                // text in % so it may appear anywhere in the description.
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Descricao_Status  ), SqlDbType.VarChar, "%Rejeicao%" ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Codigo_Status     ), SqlDbType.Int, 0 ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Numero_Nota       ), SqlDbType.Int, 0 ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Tipo_Emissao      ), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.CONTIGENCIA_OFFLINE.toInt() ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Inutilizada       ), SqlDbType.Bit, ( "False" ) ) );
            }

            else if ( parameter.Status.Equals( RelNfeParameter.STATUS_NFE.DENEGADAS.toInt() ) )
            {
                // Denied uses the same number, emission-type and voided checks as rejected. It
                // requires a denied-list code whose description contains "Denegado" and has no
                // code-0 case.
                db.where += @" AND (" + SqlFilter.inForInt( () => db.tbl.NFeDR.Codigo_Status, Movimento_NFe.listStatusDenegada ) + @"
                                AND " + SqlFilter.like( () => db.tbl.NFeDR.Descricao_Status ) + @"
                                AND " + SqlFilter.greater( () => db.tbl.NFeDR.Numero_Nota ) + @" 
                                AND " + SqlFilter.notEqual( () => db.tbl.NFeDR.Tipo_Emissao ) + @" 
                                AND " + SqlFilter.equal( () => db.tbl.NFeDR.Inutilizada ) + ")";

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Descricao_Status ), SqlDbType.VarChar , "%Denegado%" ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Numero_Nota     ), SqlDbType.Int       , 0 ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Tipo_Emissao    ), SqlDbType.Int       , Movimento_NFe.TIPO_EMISSAO.CONTIGENCIA_OFFLINE.toInt() ) );
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Inutilizada     ), SqlDbType.Bit       , ( "False" ) ) );
            }
            

            #endregion _ STATUS

            #region SERIE
      
            // Exact complement of the date check: a series of 0 or above replaces the date range
            // as the filter.
            if ( parameter.Serie.isGreaterThanEqualToZero() )
            {
                db.where += " AND " + SqlFilter.equal( () => db.tbl.NFeDR.Serie );

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Serie ), SqlDbType.Int, parameter.Serie ) );
            }

            #endregion _ SERIE

            #region RANGE

            // Each number bound applies only when above zero, so 0 leaves that side open. StartInt
            // 100 with EndInt 0 returns notes numbered 100 and up.
            if ( parameter.NumeroRange.StartInt.isGreaterThanZero() )
            {
                // The IN and FN suffixes keep the two Numero_Nota bounds apart in the parameter
                // names, and from the plain Numero_Nota parameter used by the rejected and denied
                // filters.
                db.where += " AND " + SqlFilter.greaterEqual( () => db.tbl.NFeDR.Numero_Nota, "IN" );

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Numero_Nota, "IN" ), SqlDbType.Int, parameter.NumeroRange.StartInt ) );
            }

            if ( parameter.NumeroRange.EndInt.isGreaterThanZero() )
            {
                db.where += " AND " + SqlFilter.lessEqual( () => db.tbl.NFeDR.Numero_Nota, "FN" );

                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.NFeDR.Numero_Nota, "FN" ), SqlDbType.Int, parameter.NumeroRange.EndInt ) );
            }

            #endregion _ RANGE

            #endregion

            #region GROUP

            // Supplies the grouping list for the summed Valor_Final. If the helper returns null,
            // an empty string is used in its place.
            db.groupby = db.tbl.allFieldsTableAndFieldRelVendasPorCfop() ?? ""; 

            #endregion 

            // The rows are sorted by Data in memory after the query runs. OrderBy is stable, so
            // rows with the same Data keep the order the database returned.
            return db.listRelVendasPorCfop().OrderBy( i => i.Data ).ToList();
        }
    }
}
