/*
 * Reads rows of a sales-by-weekday report into VendaDiaSemanaRelatorio objects with a date,
 * quantity and value. buildIndex must run on the same reader before fill. The join variants do
 * exactly what the plain ones do, and the key and write members throw NotImplementedException.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class RelVendasDiaSemanaDR : DataRecord<VendaDiaSemanaRelatorio>
    {
        /// <summary>
        /// These fields hold column ordinals, not report values.
        /// </summary>
        public int Data;
        public int Qtde;
        public int Valor;
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        public override string TABLE_NAME { get; } = "RelVendasDiaSemana";
        public override string TABLE_ALIAS { get; } = $"RelVendasDiaSemana AS {nameof(RelVendasDiaSemanaDR)}";

        /// <summary>
        /// Reading the key throws, so this record cannot be used where a key filter is built.
        /// </summary>
        public override string PK => throw new NotImplementedException();

        public override SqlParameter[] getParameters(VendaDiaSemanaRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();

        public override string allInsertValues() => throw new NotImplementedException();

        public override string allUpdateValues() => throw new NotImplementedException();

        public override string allFields(string alias = null)=> throw new NotImplementedException();

        public override VendaDiaSemanaRelatorio fill(SqlDataReader dr) 
        {
            var obj = new VendaDiaSemanaRelatorio();
            obj.Data = dr.toDateTime(Data);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }
        
        /// <summary>
        /// There is no joined data here, so this returns the same object fill builds.
        /// </summary>
        public override VendaDiaSemanaRelatorio fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The date ordinal is looked up by MovimentoDR's Data column name. Qtde and Valor are
            // looked up by this record's own field names.
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) 
        {
            buildIndex(dr, alias);
         }
    }
}
