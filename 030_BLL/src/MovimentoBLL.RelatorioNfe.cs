/*
 * Builds, without running it, a MovimentoDAL query for the NF-e report. It selects movement and
 * note columns, inner-joins the note table through a movement column chosen by the note model, and
 * filters by branch, movement type and model. The parameter then picks a bot path, filtered by
 * authorization date, or an interactive path. The interactive path applies a date window chosen by
 * TipoData only when no series is given, plus the series and an optional number range. A status
 * filter, paging in 100-row pages and an ordering are layered on top. The where text and the
 * parameter list grow together, branch by branch.
 */
using DAL;
using DALCore;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Returns the configured DAL. Throws ExceptionFP when ModeloDfe is none of NFe, NFCe, CFe
        /// or NFSe, before any filter is built.
        /// </summary>
        public static MovimentoDAL createDalForListNfeBySituacao(Entity.Parameters.Reports.Comercial.RelNfeParameter parameter)
        {
            var db = new MovimentoDAL();

            // Status values for which the AUTORIZADA date mode also accepts rows by emission date.
            // parameter.Status is compared against this list as an int, and the list is read only
            // in that case.
            List<int> listStatusDesconsider = new List<int> { 0, 2, 4, 5 };

            // Column list shared by every mode. Fields under NFeDR come from the joined note
            // table, so they depend on one of the joins set below.
            db.select = SqlField.get(() => db.tbl.Ide) + $@", 
                           {SqlField.get(() => db.tbl.Data)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Data_Autorizacao)}, 
                           {SqlField.get(() => db.tbl.Sequencia)},
                           {SqlField.get(() => db.tbl.NFeDR.Chave_Acesso)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Protocolo_Autorizacao)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Numero_Nota)}, 
                           {SqlField.get(() => db.tbl.Total_Final)},
                           {SqlField.get(() => db.tbl.NFeDR.Cancelado)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Inutilizada)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Encerrado)},
                           {SqlField.get(() => db.tbl.NFeDR.Codigo_Status)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Tipo_Emissao)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Modelo)},
                           {SqlField.get(() => db.tbl.NFeDR.XML_Documento)}, 
                           {SqlField.get(() => db.tbl.NFeDR.XML_Autorizacao)}, 
                           {SqlField.get(() => db.tbl.NFeDR.XML_Autorizacao)},
                           {SqlField.get(() => db.tbl.NFeDR.XML_Autorizacao)}, 
                           {SqlField.get(() => db.tbl.NFeDR.XML_Canc)}, 
                           {SqlField.get(() => db.tbl.NFeDR.XML_Retorno_Canc)},
                           {SqlField.get(() => db.tbl.NFeDR.XML_Inutilizada)},
                           {SqlField.get(() => db.tbl.NFeDR.XML_Retorno_Inutilizada)},
                           {SqlField.get(() => db.tbl.NFeDR.Serie)}, 
                           {SqlField.get(() => db.tbl.NFeDR.Data_Emissao)},
                           {SqlField.get(() => db.tbl.NFeDR.Ide)},
                           {SqlField.get(() => db.tbl.NFeDR.Exportada)},
                           {SqlField.get(() => db.tbl.NFeDR.Tipo_Ambiente)},
                           {SqlField.get(() => db.tbl.NFeDR.DadoIntegracao)}";

            // The note row is reached through a different movement column per model:
            // NFe_Identificador, NFCe_Identificador, CFeIdentificador or NFSeIdentificador, each
            // matched to the note's Ide. As a plain JOIN, movements with no note under the chosen
            // column are left out.
            if (parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.NFe))
            {
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFe_Identificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            }
            else if (parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.NFCe))
            {
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFCe_Identificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            }
            else if (parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.CFe))
            {
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.CFeIdentificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            }
            else if (parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.NFSe))
            {
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.JOIN, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.NFSeIdentificador, () => db.tbl.NFeDR.Ide, db.tbl.TABLE_ALIAS) ?? "";
            }
            else
            {
                // Any other model stops here, so the method never returns a DAL without a join.
                throw new Util.Exceptions.ExceptionFP("Não foi possível definir o modelo da nota");
            }

            // Base filter kept in every mode: branch code, movement type and note model. All later
            // conditions are appended to it with AND.
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.NFeDR.Modelo) + @" ";

            // Parameters for the three base placeholders. The movement type is sent as its
            // description text and the model as its int value, matching the Modelo column.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, parameter.TipoMovimento.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Modelo), SqlDbType.Int, parameter.ModeloDfe.toInt()),
            };

            // Bot mode filters only by authorization date. The series, number range and TipoData
            // choices in the else branch are not applied for it.
            if (parameter.ForBot)
            {
                db.where += " AND (" + SqlFilter.between(() => db.tbl.NFeDR.Data_Autorizacao, null, "IN", "FN") + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                // The end bound is EndDate passed through endOfDay, while the start bound is
                // StartDate as given. Every date window in this method uses the same pair.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
            }
            else
            {
                // Date windows apply only when no series was given, that is Serie below zero. With
                // a series of zero or more, for example Serie 1, the query filters by that series
                // instead and spans all dates.
                if (parameter.Serie.isLessThanZero()) 
                {
                    switch (parameter.TipoData)
                    {
                        // EMISSAO_NF filters on the movement's own Data column rather than on a
                        // note date.
                        case Entity.Movimento_NFe.TIPO_DATA_RELATORIO.EMISSAO_NF:

                            db.where += " AND (" + SqlFilter.between(() => db.tbl.Data, null, "IN", "FN") + ")";
                            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));

                            break;
                        case Entity.Movimento_NFe.TIPO_DATA_RELATORIO.AUTORIZADA:

                            // For statuses in listStatusDesconsider, the window also admits notes
                            // whose authorization date equals 1900-01-01 and whose emission date
                            // falls in the range. Such notes therefore still appear when listing
                            // by authorization date.
                            if (listStatusDesconsider.Contains(parameter.Status) && !parameter.ForBot)
                            {
                                db.where += $" AND ({SqlFilter.between(() => db.tbl.NFeDR.Data_Autorizacao, null, "IN", "FN")} " +
                                            $"OR ({SqlFilter.between(() => db.tbl.NFeDR.Data_Emissao, null, "IN", "FN")} " +
                                            $"AND {SqlFilter.equal(() => db.tbl.NFeDR.Data_Autorizacao)}))";
                                // Five parameters back this condition: the two authorization
                                // bounds, the two emission bounds, and the 1900-01-01 value used
                                // by the equality test on Data_Autorizacao.
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Emissao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Emissao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao), SqlDbType.DateTime, new DateTime(1900, 01, 01)));
                            }
                            else
                            {
                                // Other statuses use a plain authorization-date window.
                                db.where += " AND (" + SqlFilter.between(() => db.tbl.NFeDR.Data_Autorizacao, null, "IN", "FN") + ")";
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Autorizacao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));
                            }

                            break;
                        // EMISSAO_SEFAZ uses the note's own emission date. A TipoData matching
                        // none of the three cases adds no date filter.
                        case Entity.Movimento_NFe.TIPO_DATA_RELATORIO.EMISSAO_SEFAZ:

                            db.where += " AND (" + SqlFilter.between(() => db.tbl.NFeDR.Data_Emissao, null, "IN", "FN") + ")";
                            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Emissao, "IN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.StartDate));
                            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Data_Emissao, "FN"), SqlDbType.DateTime, parameter.ReportBase.DateRange.EndDate.endOfDay()));

                            break;
                    }
                }

                // In non-bot mode, exactly one of the date branch above and this series filter
                // applies, since Serie is either below zero or zero and above.
                if (parameter.Serie.isGreaterThanEqualToZero()) 
                {
                    db.where += " AND " + SqlFilter.equal(() => db.tbl.NFeDR.Serie);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Serie), SqlDbType.Int, parameter.Serie));
                }
                
                // Each number bound is optional, and a bound of zero or less is skipped. For
                // example, StartInt 10 with EndInt 0 gives Numero_Nota >= 10 with no upper limit.
                if (parameter.NumeroRange.StartInt.isGreaterThanZero()) 
                {
                    db.where += " AND " + SqlFilter.greaterEqual(() => db.tbl.NFeDR.Numero_Nota, null, "IN");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, null, "IN"), SqlDbType.Int, parameter.NumeroRange.StartInt));
                }
                
                if (parameter.NumeroRange.EndInt.isGreaterThanZero()) 
                {
                    db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.NFeDR.Numero_Nota, null, "FN");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota, null, "FN"), SqlDbType.Int, parameter.NumeroRange.EndInt));
                }
            }

            // Cancellation rule for the bot: keep notes that are not cancelled, plus cancelled
            // ones whose status code is in listStatusAutorizada. The "false" and "true" suffixes
            // keep the two Cancelado placeholders apart, and each is matched by the same suffix in
            // SqlFilter.get.
            if (parameter.ForBot)
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado, null, "false") + " OR\r\n" +
                                    "(" + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusAutorizada) + " AND " + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado, null, "true") + "))";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado, "false"), SqlDbType.Bit, "False"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado, "true"), SqlDbType.Bit, "True"));
            }
            else if (parameter.ForBotIntegracao)
            {
                // The integration bot keeps the same rows and also voided (Inutilizada) notes.
                // This branch is reached only when ForBot is false, so with both flags set the
                // ForBot rule wins. The integration bot's dates, series and number filters come
                // from the interactive branch above.
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado, null, "false") + " OR\r\n" +
                                    "(" + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusAutorizada) + " AND " + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado, null, "true") + ")\r\n" +
                                    "OR " + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada, null, "true") + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado, "false"), SqlDbType.Bit, false));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado, "true"), SqlDbType.Bit, true));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada, "true"), SqlDbType.Bit, true));
            }

            // Status filter, added on top of the mode filters. Status is an int compared with each
            // STATUS_NFE value, and a status matching none of them adds no condition.
            if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.CANCELADAS.toInt())) 
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado), SqlDbType.Bit, "True"));
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.INUTILIZADAS.toInt()))
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada), SqlDbType.Bit, "True"));
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.AUTORIZADAS.toInt())) 
            {
                // Authorized means a status code in listStatusAutorizada and Cancelado equal to
                // False.
                db.where += " AND ((" + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusAutorizada) + ") \r\n" +
                            "AND " + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado), SqlDbType.Bit, "False"));
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.ENCERRADA.toInt()))
            {
                // ENCERRADA: Tipo_Emissao equal to TIPO_EMISSAO.ENTRADA, status code outside the
                // authorized list, and the note not voided.
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Tipo_Emissao) + " \r\n" +
                            "AND " + SqlFilter.notInForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusAutorizada) + " \r\n" +
                            "AND " + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Tipo_Emissao), SqlDbType.Int, Entity.Movimento_NFe.TIPO_EMISSAO.ENTRADA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada), SqlDbType.Bit, "False"));
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.REJEITADA.toInt()))
            {
                // Rejected means status code 0, or a code in listStatusDenegada whose description
                // contains "Rejeicao". Tipo_Emissao must also differ from ENTRADA, and the note
                // must not be voided.
                db.where += " AND ((" + SqlFilter.equal(() => db.tbl.NFeDR.Codigo_Status) + " \r\n" +
                            "OR (" + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusDenegada) + " AND " + SqlFilter.like(() => db.tbl.NFeDR.Descricao_Status) + "))\r\n" +
                            "AND " + SqlFilter.notEqual(() => db.tbl.NFeDR.Tipo_Emissao) + " \r\n" +
                            "AND " + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada) + ")";
                // The LIKE value carries its own % wildcards, so the text may appear anywhere in
                // Descricao_Status.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Descricao_Status), SqlDbType.VarChar, "%Rejeicao%"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Codigo_Status), SqlDbType.Int, 0));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Tipo_Emissao), SqlDbType.Int, Entity.Movimento_NFe.TIPO_EMISSAO.ENTRADA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada), SqlDbType.Bit, "False"));

                // Non-NFSe notes also need Numero_Nota above zero, while NFSe notes are kept
                // whatever their number.
                if (!parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.NFSe))
                {
                    db.where += " AND " + SqlFilter.greater(() => db.tbl.NFeDR.Numero_Nota);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota), SqlDbType.Int, 0));
                }
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.DENEGADA.toInt()))
            {
                // Denied uses the same denied-code list as the rejected case, but with "Denegado"
                // in the description. The two statuses split that list by description text.
                db.where += " AND (" + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusDenegada) + " \r\n" +
                            "AND " + SqlFilter.like(() => db.tbl.NFeDR.Descricao_Status) + "\r\n" +
                            "AND " + SqlFilter.notEqual(() => db.tbl.NFeDR.Tipo_Emissao) + " \r\n" +
                            "AND " + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Descricao_Status), SqlDbType.VarChar, "%Denegado%"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Tipo_Emissao), SqlDbType.Int, Entity.Movimento_NFe.TIPO_EMISSAO.ENTRADA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada), SqlDbType.Bit, "False"));

                if (!parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.NFSe))
                {
                    db.where += " AND " + SqlFilter.greater(() => db.tbl.NFeDR.Numero_Nota);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota), SqlDbType.Int, 0));
                }
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.CONTINGENCIA.toInt()))
            {
                // Contingency as the reports take it: an offline contingency emission not yet
                // authorized and not voided.
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Tipo_Emissao) + " AND " + SqlFilter.notInForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusAutorizada) + " AND " + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada) + ")";
                // Tipo_Emissao is compared with ContingenciaOffLine, and Inutilizada with False.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Tipo_Emissao), SqlDbType.Int, Entity.Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada), SqlDbType.Bit, "False"));
            }
            else if (parameter.Status.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.STATUS_NFE.PENDENTE.toInt()))
            {
                // Pending as the note reads its situation (NFe_Situacao): an NFS-e neither cancelled
                // nor authorized; any other note numbered and not cancelled, voided, closed,
                // authorized, in contingency nor denied.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado), SqlDbType.Bit, "True"));
                // The Cancelado parameter is added once before the branch because both where texts
                // below use its placeholder with the value True.
                if (parameter.ModeloDfe.Equals(Entity.Movimento_NFe.MODELO.NFSe))
                {
                    // For NFSe, NOT (cancelled OR status code 100) keeps notes that are neither.
                    db.where += " AND NOT (" + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado) + " OR " + SqlFilter.equal(() => db.tbl.NFeDR.Codigo_Status) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Codigo_Status), SqlDbType.Int, 100));
                }
                else
                {
                    // The NOT group lists every excluded situation. Its Tipo_Emissao test is bound
                    // to ContingenciaOffLine and its LIKE to "%Denegado%". Numero_Nota > 0 sits
                    // outside the NOT, so notes numbered zero or below are dropped.
                    db.where += " AND NOT (" + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado) + " OR " + SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada) + " OR " + SqlFilter.equal(() => db.tbl.NFeDR.Encerrado) +
                                " OR " + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusAutorizada) + " OR " + SqlFilter.equal(() => db.tbl.NFeDR.Tipo_Emissao) +
                                " OR (" + SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Entity.Movimento_NFe.listStatusDenegada) + " AND " + SqlFilter.like(() => db.tbl.NFeDR.Descricao_Status) + ")) AND " + SqlFilter.greater(() => db.tbl.NFeDR.Numero_Nota);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada), SqlDbType.Bit, "True"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Encerrado), SqlDbType.Bit, "True"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Tipo_Emissao), SqlDbType.Int, Entity.Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt()));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Descricao_Status), SqlDbType.VarChar, "%Denegado%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Numero_Nota), SqlDbType.Int, 0));
                }
            }

            // Pages hold 100 rows and CurrentPage counts from 1, so page 3 gives skip 200 and take
            // 100. A page of zero or less leaves skip and take as the new DAL has them.
            if (parameter.CurrentPage.isGreaterThanZero())
            {
                db.skip = 100 * (parameter.CurrentPage - 1);
                db.take = 100;
            }

            // OrderBy is a string compared with the text of each ORDERBY option's int value.
            // Anything matching neither of the first two options falls back to authorization date.
            db.orderby = string.Empty;
            if (parameter.OrderBy.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.ORDERBY.DATA_MOVIMENTO.toInt().toString()))
            {
                db.orderby = SqlField.tableAndField(() => db.tbl.Data) ?? "";
            }
            else if (parameter.OrderBy.Equals(Entity.Parameters.Reports.Comercial.RelNfeParameter.ORDERBY.SERIE_NUMERO_NOTA.toInt().toString())) 
            {
                // Orders by series first, then by note number within each series.
                db.orderby = $@"{SqlField.tableAndField(() => db.tbl.NFeDR.Serie)},
                                {SqlField.tableAndField(() => db.tbl.NFeDR.Numero_Nota)}";
            }
            else
            {
                db.orderby = SqlField.tableAndField(() => db.tbl.NFeDR.Data_Autorizacao) ?? "";
            }
            
            // The caller runs the query; this method only fills the DAL's select, join, where,
            // param, paging and ordering.
            return db;
        }
    }
}
