using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.Sync {
    internal class FinanceiroContaContratoSyncBLL {
        public static List<FinanceiroContaContrato> listRegistrosToSync(DateRangeVr periodo, int take, int skip, bool apenasAlteracaoLocal = false) {

            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.select = db.tbl.selectForWeb() ?? "";

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroContaDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.FinanceiroContaDR.GeradoDoContrato__Ide, db.tbl.TABLE_ALIAS) ?? "";

            db.where = $@"{SqlFilter.between<int>(() => db.tbl.DataAlteracao)} AND
                          {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaDR.TokenBridge)}";

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, periodo.EndDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.FinanceiroContaDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier,Entity.Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            if (apenasAlteracaoLocal) {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            db.orderby = (SqlOrderBy.ascending<int>(() => db.tbl.DataAlteracao) ?? "") + ", " + (SqlOrderBy.ascending<int>(() => db.tbl.Ide) ?? "");

            db.take = take;
            db.skip = skip;

            return db.listJoinOrderByPagination<FinanceiroContaContrato>(db.tbl.buildIndexForWeb,
                                                                            db.tbl.fillForWeb);
        }

        public static int getCountRegistrosToSync(DateRangeVr periodo, bool apenasAlteracaoLocal = false) {

            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FinanceiroContaDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.FinanceiroContaDR.GeradoDoContrato__Ide, db.tbl.TABLE_ALIAS) ?? "";

            db.where = $@"{SqlFilter.between<int>(() => db.tbl.DataAlteracao)} AND
                          {SqlFilter.equal<int>(() => db.tbl.FinanceiroContaDR.TokenBridge)}";

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"),System.Data.SqlDbType.DateTime, periodo.EndDate),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.FinanceiroContaDR.TokenBridge), System.Data.SqlDbType.UniqueIdentifier,Entity.Login.get.Bridge.BridgeConfigGalnoVia.PrivateTokenBridgeGalnoVia)
            };

            if (apenasAlteracaoLocal) {
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.SaveWeb)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false));
            }

            return db.countJoin();
        }

        public static List<GenericDataForUpdateTableWeb> getListValuesUpdateTable(ApiGalnoVia.Model.UpdateTableWebInputModel updateTable, int take, int skip) {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();
            return db.getListGenericValuesUpdateTable(updateTable.TableLocal,
                                                                    updateTable.FieldLocal,
                                                                    updateTable.PkLocal,
                                                                    take,
                                                                    skip);
        }
        public static List<FinanceiroContaContrato> existListSequenciaDuplicadoForWeb(List<FinanceiroContaContrato> obj) {

            if (obj.isEmpty())
                return new List<FinanceiroContaContrato>();

            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();
            int count = 0;

            foreach (FinanceiroContaContrato objSync in obj) {
                if (count.isGreaterThanZero())
                    db.where += " OR ";

                count += 1;

                db.where += $@"{SqlFilter.notEqual<int>(() => db.tbl.Ide, aliasParameter: string.Format("financeiroContaContrato{0}", count))} AND
                               {SqlFilter.equal<int>(() => db.tbl.Sequencia, aliasParameter: string.Format("financeiroContaContrato{0}", count))} AND
                               {SqlFilter.notEqual<int>(() => db.tbl.Status, aliasParameter: string.Format("financeiroContaContrato{0}", count))}";

                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide, aliasParameter: string.Format("financeiroContaContrato{0}", count)), System.Data.SqlDbType.UniqueIdentifier, objSync.Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Sequencia, aliasParameter: string.Format("financeiroContaContrato{0}", count)), System.Data.SqlDbType.Int, objSync.Sequencia));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status, aliasParameter: string.Format("financeiroContaContrato{0}", count)), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Deletado.toInt()));
            }

            return db.list();
        }

    }
}
