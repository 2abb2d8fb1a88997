/*
 * Business rules for the instalments of a payment method: validation, saving, listing and
 * rebuilding the instalment set. save stamps change tracking unless the sync bridge is running,
 * then inserts or updates depending on whether valNotExists finds the Ide. Each query sets where,
 * param and orderby on a new DAL instance before it calls a list or update method. Every list
 * except listAllBridge skips rows with status EXCLUIDO, and deletion only marks rows EXCLUIDO.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class FormaPagamentoParcelaBLL
    {
        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP, so only one message is
        /// reported.
        /// </summary>
        public static void isValid(FormaPagamentoParcela obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP(@"Ide é obrigatório.");
            if (obj.FormaPagamento__Ide.isEmpty()) throw new ExceptionFP(@"Parcela sem forma de pagamento relacionada.");
            if (obj.Parcela.isLessThanEqualToZero()) throw new ExceptionFP(@"Número de parcela inválido.");
            // If either the interest value or the percentage is positive, a type other than
            // NAO_UTILIZAR is required; for example, JurosPerc 2 with NAO_UTILIZAR is rejected.
            if ((obj.JurosValor.isGreaterThanZero() || obj.JurosPerc.isGreaterThanZero()) && obj.JurosTipo.Equals(FormaPagamentoParcela.JUROS_TIPO.NAO_UTILIZAR.toInt())) throw new ExceptionFP(@"Tipo de desc/juros obrigatório na parcela.");
        }

        public static void save(FormaPagamentoParcela obj)
        {
            var db = new FormaPagamentoParcelaDAL();
            // The Ide is generated before validation, so a new instalment passes the Ide check,
            // and that Ide is the key valNotExists looks up.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // During a sync-bridge save, the incoming DataAlteracao and SaveWeb are kept; a local
            // save gets the current time and SaveWeb false.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static void saveByFormaPagamento(FormaPagamento obj)
        {
            foreach (var parcela in obj.Parcela)
            {
                // The parent Ide is assigned before each save so the FormaPagamento__Ide check in
                // isValid passes.
                parcela.FormaPagamento__Ide = obj.Ide;
                save(parcela);
            }
        }

        public static Boolean valNotExists(FormaPagamentoParcela obj)
        {
            var db = new FormaPagamentoParcelaDAL();
            // SqlFilter.equal and SqlFilter.get use the same column expression, so the placeholder
            // and the parameter name match.
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static List<FormaPagamentoParcela> listByFormaPagamento(Guid ideFormaPagamento)
        {
            var db = new FormaPagamentoParcelaDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.FormaPagamento__Ide) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.FormaPagamento__Ide), SqlDbType.UniqueIdentifier, ideFormaPagamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.EXCLUIDO)
            };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Parcela);

            return db.listOrderBy();
        }

        public static List<FormaPagamentoParcela> listByFormaPagamento(List<Guid> ideFormaPagamento)
        {
            // An empty id list returns an empty result without querying.
            if (!ideFormaPagamento.Any()) return new List<FormaPagamentoParcela>();
            var db = new FormaPagamentoParcelaDAL();
            // The ids go straight into inForGuid, so only the status needs a parameter.
            db.where = "(" + SqlFilter.inForGuid<int>(() => db.tbl.FormaPagamento__Ide, ideFormaPagamento) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.EXCLUIDO)
            };
            // Ordered by payment method, then by instalment number within each method.
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.FormaPagamento__Ide) + ", " + SqlOrderBy.ascending<int>(() => db.tbl.Parcela);

            return db.listOrderBy();
        }

        public static List<FormaPagamentoParcela> listAllBridge()
        {
            var db = new FormaPagamentoParcelaDAL();
            // The IN and FN suffixes give the two bounds of the sync window separate parameter
            // names on the same column. No status filter is applied, so rows marked EXCLUIDO are
            // returned too.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") + "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        public static List<FormaPagamentoParcela> listFormaPagamentoParcelaByIdes(List<Guid> listIdesFormaPagamentoParcela)
        {
            if (listIdesFormaPagamentoParcela.isEmpty()) return new List<FormaPagamentoParcela>();

            var db = new FormaPagamentoParcelaDAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, listIdesFormaPagamentoParcela) + @" AND 
                            " + SqlFilter.notEqual<int>(() => db.tbl.Status);

            #region Parametros
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.EXCLUIDO)
            };
            #endregion

            return db.list();
        }

        public static List<FormaPagamentoParcela> createParcelas(FormaPagamento formaPagamento, Int32 comportamento, Int32 dividirEm, Int32 qtdeMaxima)
        {
            // All existing instalments are marked EXCLUIDO first, and only those renumbered below
            // get their status back, so any outside the new range stay excluded in the returned
            // list.
            foreach (var obj in formaPagamento.Parcela) obj.Status = Registro.Status.EXCLUIDO.toInt();

            if (formaPagamento.isAllowParcelas())
            {
                var inicio = 1;
                // FIXA produces one instalment numbered dividirEm: dividirEm 3 sets inicio and
                // qtdeMaxima to 3, so the loop runs once, for instalment 3.
                if (comportamento.Equals(FormaPagamento.COMPORTAMENTO.FIXA.toInt()))
                {
                    inicio = qtdeMaxima = dividirEm;
                }

                // A zero value falls back to 1, so qtdeMaxima 0 still yields instalment 1; a
                // negative qtdeMaxima is not reset and yields none.
                if (qtdeMaxima.isZero()) qtdeMaxima = 1;
                if (inicio.isZero()) inicio = 1;
                for (int i = inicio; i <= qtdeMaxima; i++)
                {
                    // An existing instalment with the same number is reused and keeps its Ide, so
                    // a later save updates it; otherwise a new one is appended.
                    var item = formaPagamento.Parcela.FirstOrDefault(i2 => i2.Parcela.Equals(i)) ?? new FormaPagamentoParcela();
                    item.Ide = item.Ide.genGuidIfEmpty();
                    item.FormaPagamento__Ide = formaPagamento.Ide;
                    item.Parcela = i;
                    item.Status = Registro.Status.NAO_INFORMADO.toInt();

                    if (!formaPagamento.Parcela.Any(i2 => i2.Parcela.Equals(i))) formaPagamento.Parcela.Add(item);
                }

            }
            else
            {
                // When instalments are not allowed, only instalment 1 is kept or created.
                var item = formaPagamento.Parcela.FirstOrDefault(i => i.Parcela.Equals(1)) ?? new FormaPagamentoParcela();
                item.Ide = item.Ide.genGuidIfEmpty();
                item.FormaPagamento__Ide = formaPagamento.Ide;
                item.Parcela = 1;
                item.Status = Registro.Status.NAO_INFORMADO.toInt();

                if (!formaPagamento.Parcela.Any(i2 => i2.Parcela.Equals(1))) formaPagamento.Parcela.Add(item);
            }

            // The payment method's own list is returned after being changed in place.
            return formaPagamento.Parcela;
        }

        public static void delByIdeFormaPagamento(Guid ideFormaPagamento)
        {
            var db = new FormaPagamentoParcelaDAL();
            // All instalments of the payment method are marked EXCLUIDO, stamped with the current
            // time and given SaveWeb false, whatever the sync-bridge flag that save checks.
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Status) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.DataAlteracao) + @",
                          " + SqlFilter.equalOnlyField<int>(() => db.tbl.SaveWeb);
            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.FormaPagamento__Ide) + "";
            #region Parametros
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.FormaPagamento__Ide), SqlDbType.UniqueIdentifier, ideFormaPagamento),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), SqlDbType.Int, (int)Registro.Status.EXCLUIDO),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), SqlDbType.Bit, false)
            };
            #endregion
            db.updateField();
        }
    }
}
