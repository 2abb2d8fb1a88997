/*
 * Maps MovimentoNuvemShopStatus rows to objects and back for the base DataRecord class. The int
 * fields named after the columns hold column ordinals, not data: buildIndex sets them from a
 * reader, and fill then reads each value at those ordinals. So buildIndex must run on a reader
 * before fill is used with it. The insert, update and parameter builders cover every column except
 * Id, while allFields, buildIndex and fill also include Id. The join variants reuse the
 * single-table methods unchanged.
 */
using System;
using Entity;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class MovimentoNuvemShopStatusCoreDR : DALCore.Databases.DataRecord<MovimentoNuvemShopStatus>
    {
        /// <summary>
        /// Column ordinals set by buildIndex; until it runs each is 0, so fill would read column 0
        /// for every value.
        /// </summary>
        public int Ide;
        public int Id;
        public int NuvemShopOrderId;
        public int MovimentoIde;
        public int OrderStatus;
        public int DataAlteracao;


        /// <summary>
        /// Primary-key filter: a record is identified by Ide alone.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField<int>(() => Ide);

        /// <summary>
        /// Parameter SQL types match the readers used in fill: Ide and MovimentoIde are
        /// UniqueIdentifier and read with toGuid, and NuvemShopOrderId is BigInt and read with
        /// toLong. Id gets no parameter, so it is never written.
        /// </summary>
        public override SqlParameter[] getParameters(MovimentoNuvemShopStatus obj)
        {
            SqlParameter[] arrSqlParameter = {
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => NuvemShopOrderId), SqlDbType.BigInt, obj.NuvemShopOrderId),
                SqlDbParameter.create(SqlFilter.get<int>(() => MovimentoIde), SqlDbType.UniqueIdentifier, obj.MovimentoIde),
                SqlDbParameter.create(SqlFilter.get<int>(() => OrderStatus), SqlDbType.Int, obj.OrderStatus),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao)
            };
            return arrSqlParameter;
        }

        /// <summary>
        /// Listed in the same order as allInsertValues, since an INSERT pairs columns with values
        /// by position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField<int>(() => Ide)},
                    {SqlField.onlyField<int>(() => NuvemShopOrderId)},
                    {SqlField.onlyField<int>(() => MovimentoIde)},
                    {SqlField.onlyField<int>(() => OrderStatus)},
                    {SqlField.onlyField<int>(() => DataAlteracao)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get<int>(() => Ide)},
                    {SqlFilter.get<int>(() => NuvemShopOrderId)},
                    {SqlFilter.get<int>(() => MovimentoIde)},
                    {SqlFilter.get<int>(() => OrderStatus)},
                    {SqlFilter.get<int>(() => DataAlteracao)}
                    ";
        }

        /// <summary>
        /// One entry per written column, built with the same helper as PK; Id is absent here as
        /// well.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField<int>(() => Ide)},
                    {SqlFilter.equalOnlyField<int>(() => NuvemShopOrderId)},
                    {SqlFilter.equalOnlyField<int>(() => MovimentoIde)},
                    {SqlFilter.equalOnlyField<int>(() => OrderStatus)},
                    {SqlFilter.equalOnlyField<int>(() => DataAlteracao)}
                    ";
        }

        public override MovimentoNuvemShopStatus fill(SqlDataReader dr)
        {
            MovimentoNuvemShopStatus obj = new MovimentoNuvemShopStatus();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.NuvemShopOrderId = dr.toLong(NuvemShopOrderId);
            obj.MovimentoIde = dr.toGuid(MovimentoIde);
            obj.OrderStatus = dr.toInt(OrderStatus);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            return obj;
        }

        /// <summary>
        /// Delegates to fill because this record reads no columns from joined tables.
        /// </summary>
        public override MovimentoNuvemShopStatus fillJoin(SqlDataReader dr)
        {
            MovimentoNuvemShopStatus obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Ordinals are looked up with the given alias, matching an aliased select list. Every call
        /// overwrites the fields, so one instance reflects only the reader it was last indexed
        /// against.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Id = SqlFunction.getIndex<int>(() => Id, dr, alias);
            NuvemShopOrderId = SqlFunction.getIndex<int>(() => NuvemShopOrderId, dr, alias);
            MovimentoIde = SqlFunction.getIndex<int>(() => MovimentoIde, dr, alias);
            OrderStatus = SqlFunction.getIndex<int>(() => OrderStatus, dr, alias);
            DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list including Id, optionally qualified by alias; these are the columns
        /// buildIndex looks up.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get<int>(() => Ide, alias)},
                {SqlField.get<int>(() => Id, alias)},
                {SqlField.get<int>(() => NuvemShopOrderId, alias)},
                {SqlField.get<int>(() => MovimentoIde, alias)},
                {SqlField.get<int>(() => OrderStatus, alias)},
                {SqlField.get<int>(() => DataAlteracao, alias)}
                ";
        }

        public override string TABLE_NAME { get; } = "MovimentoNuvemShopStatus";
        /// <summary>
        /// Table name followed by the class name as its SQL alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "MovimentoNuvemShopStatus AS MovimentoNuvemShopStatusCoreDR";
    }
}
