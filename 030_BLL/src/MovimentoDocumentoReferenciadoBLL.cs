/*
 * Validates, saves and reads the documents a movement references (access keys, fiscal coupons,
 * model 1A and rural notes) through MovimentoDocumentoReferenciadoDAL. Each query method fills
 * where, param and sometimes select, orderby, skip and take on a new DAL instance, then calls
 * list, count, notExists or listOrderByPagination. save validates, stamps change data unless the
 * login is the sync bridge, then inserts or updates by Ide. The create overloads build objects
 * with a new Ide and check them with isValidAdd only. The bridge methods read rows whose
 * DataAlteracao lies in BridgeBLL.DateRangeToSync.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Entity.Sped.ViewModel;

namespace BLL
{
    public class MovimentoDocumentoReferenciadoBLL
    {
        /// <summary>
        /// Full check before saving: the isValidAdd rules plus a required Movimento__Ide, which the
        /// create methods never set, so they call only isValidAdd.
        /// </summary>
        public static void isValid(MovimentoDocumentoReferenciado obj)
        {
            isValidAdd(obj);

            if (obj.Movimento__Ide.isEmpty()) throw new ExceptionFP("O movimento à receber a nota referenciada não foi informado.");
        }

        /// <summary>
        /// The kind of document picks the rules: model 1A and rural notes need UF, AnoMes, CNPJ,
        /// Serie and Numero, and rural notes also Inscricao; fiscal coupons need OrdemECF and COO;
        /// any other model needs only ChaveAcesso. The first failed check throws ExceptionFP.
        /// </summary>
        public static void isValidAdd(MovimentoDocumentoReferenciado obj)
        {
            if (obj.Modelo.isEmpty()) throw new ExceptionFP("O modelo da nota referenciada não foi informado.");

            if (obj.isModelo1A() || obj.isNotaRural())
            {
                if (obj.UF.isEmpty()) throw new ExceptionFP("A UF não foi informada.");
                // The month is the last two characters of AnoMes, so "24/00" and "24/13" are
                // rejected and "24/05" passes; an empty AnoMes stops at the first test before
                // right(2) runs.
                if (obj.AnoMes.isEmpty() || obj.AnoMes.right(2).toInt().isLessThanEqualToZero() || obj.AnoMes.right(2).toInt() > 12) throw new ExceptionFP("O Ano/Mês é inválido.");
                if (obj.CNPJ.isEmpty()) throw new ExceptionFP("O CPF/CNPJ não foi informado.");
                if (Tool.isNotValidCpfCnpj(obj.CNPJ)) throw new ExceptionFP("O CPF/CNPJ é inválido.");
                if (obj.Serie.isZero()) throw new ExceptionFP("A Série não foi informada."); 
                if (obj.Numero.isZero()) throw new ExceptionFP("O número da NF não foi informado.");
                if (obj.isNotaRural()) {
                    if (obj.Inscricao.isEmpty()) throw new ExceptionFP("A Inscrição Estadual não foi informada.");
                } 
            }
            else if (obj.isCupomFiscal())
            {
                if (obj.OrdemECF.isZero()) throw new ExceptionFP("A ordem do ECF não foi informada.");
                if (obj.COO.isZero()) throw new ExceptionFP("O COO do cupom não foi informado.");
            }
            else if (obj.ChaveAcesso.isEmpty()) throw new ExceptionFP("A chave da nota referenciada não foi informada.");
        }

        /// <summary>
        /// Filters on Ide alone, not on Status, so a row already marked deleted still counts as
        /// existing and makes save update it.
        /// </summary>
        public static bool valNotExists(MovimentoDocumentoReferenciado obj)
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.notExists();
        }

        public static void save(MovimentoDocumentoReferenciado obj)
        {
            isValid(obj); // Validação
            // Outside the bridge the change time is renewed and SaveWeb cleared; bridge saves keep
            // the DataAlteracao and SaveWeb they arrived with, which decides whether listByBridge
            // picks them up again.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // Só um movimento pode ter estas notas
            // Por isso este ID é enviado no objeto, gerar um novo só atrapalharia.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            // An object whose Ide was empty has just received a new Guid, so it finds no row and
            // is inserted.
            if (valNotExists(obj))
            {
                db.insert(obj);
            }
            else
            {
                db.update(obj);
            }
        }

        public static List<MovimentoDocumentoReferenciado> list(Guid ideMovimento)
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            // Rows with Status EXCLUIDO are soft-deleted and are left out by the not-equal filter.
            db.where += " " + SqlFilter.equal(() => db.tbl.Movimento__Ide) + @" AND
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Returns one page of records changed within the sync range, ordered by Id
        /// so skip/take paging stays stable between calls.
        /// </summary>
        public static List<MovimentoDocumentoReferenciado> listByBridge()
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Preenche em cada movimento da listMovimentos seus documentos referenciados.
        /// Preenche na propriedade DocumentosReferenciados de cada movimento.
        /// </summary>
        public static List<MovimentoSpedViewModel> fillDocumentosReferenciadosInMovimentoForSped(List<MovimentoSpedViewModel> listMovimentos)
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            // One query with an IN list of all movement Ides loads the references for every
            // movement, instead of one query per movement.
            db.select = db.tbl.selectForSped() ?? "";
            db.where = SqlFilter.inForGuid(() => db.tbl.Movimento__Ide, listMovimentos.Select(i => i.Ide).ToList()) + @"
                        AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
                };
            // Uses the Sped index and fill delegates so only the columns chosen by selectForSped
            // are read into the view models.
            List<MovimentoDocumentoReferenciadoSpedViewModel> listReferenciados = db.list(db.tbl.buildIndexForSped, db.tbl.fillForSped);
            foreach (MovimentoSpedViewModel obj in listMovimentos)
            {
                // Matches references to movements in memory; a movement with no references gets an
                // empty list rather than null.
                obj.DocumentosReferenciados = listReferenciados.Where(j => j.Movimento__Ide.Equals(obj.Ide)).ToList();
            }
            return listMovimentos;
        }

        #region Bridge - Functions

        /// <summary>
        /// Conta a quantidade total de registros na DataAlteração
        /// </summary>
        /// <returns></returns>
        public static int countMovimentoDocumentoReferenciado()
        {
            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            // Same DataAlteracao range as listByBridge, so this count is the total that the
            // SKIP/TAKE pages of listByBridge walk through.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN") + ")";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            return db.count();
        }

        #endregion

        #region  Métodos que criam referência à um documento.

        /// <summary>
        /// Builds an unsaved reference from loose values; uf is cast to the UF enum and stored as
        /// its description.
        /// </summary>
        public static MovimentoDocumentoReferenciado createDocumentoReferenciado(int tipo, string chaveAcesso, int uf, string anoMes, string cnpj, string inscricao, string modelo, int serie, int numero, decimal funrural, int ordemEcf, int coo)
        {
            MovimentoDocumentoReferenciado obj = new MovimentoDocumentoReferenciado
            {
                Ide = Guid.NewGuid(),
                Tipo = tipo,
                ChaveAcesso = chaveAcesso,
                UF = ((UF)uf).toStringDescription(),
                AnoMes = anoMes,
                CNPJ = cnpj,
                Inscricao = inscricao,
                Modelo = modelo,
                Serie = serie,
                Numero = numero,
                FunRural = funrural,
                OrdemECF = ordemEcf,
                COO = coo
            };
            // With a 44-character key and no model given, the model is taken from the key
            // characters at index 20 and 21, which isValidAdd then uses to choose its rules.
            if (chaveAcesso.Length.Equals(44) && modelo.isEmpty()) obj.Modelo = chaveAcesso.Substring(20, 2);
            isValidAdd(obj);
            return obj;
        }

        /// <summary>
        /// Starts as an NFe reference; for a 44-character key the other fields are read from fixed
        /// positions in the key, and any other length keeps only the key and the NFe model.
        /// </summary>
        public static MovimentoDocumentoReferenciado createDocumentoReferenciado(string chaveAcesso)
        {
            MovimentoDocumentoReferenciado obj = new MovimentoDocumentoReferenciado
            {
                Ide = Guid.NewGuid(),
                Tipo = MovimentoDocumentoReferenciado.TIPO_MODELO_REFERENCIADO.NFE.toInt(),
                ChaveAcesso = chaveAcesso,
                Modelo = Movimento_NFe.MODELO.NFe.toInt().ToString()
            };
            if (chaveAcesso.Length.Equals(44))
            {
                // The UF code comes from the key's start through formatMaxLenght(2) and is cast to
                // UF.
                obj.UF = ((UF)chaveAcesso.formatMaxLenght(2).toInt()).toStringDescription();
                // Characters 2-3 and 4-5 become "YY/MM"; a key whose characters 2 to 5 are "2405"
                // gives "24/05", and isValidAdd reads month 5 from it.
                obj.AnoMes = chaveAcesso.Substring(2, 2) + "/" + chaveAcesso.Substring(4, 2);
                // Characters 6 to 19 are the 14 CNPJ digits, characters 22 to 24 the series and 25
                // to 33 the number.
                obj.CNPJ = Cli_ForBLL.setFormatCNPJ(chaveAcesso.Substring(6, 14));
                obj.Modelo = chaveAcesso.Substring(20, 2);
                obj.Serie = chaveAcesso.Substring(22, 3).toInt();
                obj.Numero = chaveAcesso.Substring(25, 9).toInt();
            }
            isValidAdd(obj);
            return obj;
        }

        public static List<MovimentoDocumentoReferenciado> listDocReferenciadoByIdes(List<Guid> listIdesDocReferenciado)
        {
            // An empty input returns a new empty list without querying, so no IN clause is built
            // with no values.
            if (listIdesDocReferenciado.isEmpty()) return new List<MovimentoDocumentoReferenciado>();

            MovimentoDocumentoReferenciadoDAL db = new MovimentoDocumentoReferenciadoDAL();
            // Only rows not marked EXCLUIDO are returned, so a requested Ide may be absent from
            // the result.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIdesDocReferenciado.ToList()) +  @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };
            return db.list();
        }
        #endregion
    }
}
