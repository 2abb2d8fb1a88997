/*
 * Maps rows of a daily-sales chart query into VendaDiariaGraficoRelatorio objects.
 * buildIndexForGrafico must run once per reader before fillForGrafico is called for any row,
 * because it stores the column positions that fillForGrafico hands to the reader extensions. Most
 * of those positions are kept on the embedded MovimentoDR: the branch code, date and the two
 * status flags. The total has its own index field on this class.
 */
using System;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.GraficoRelatorioDR
{
    public class VendaDiariaGraficoRelatorioDR : DataRecord<VendaDiariaGraficoRelatorio>
    {
        /// <summary>
        /// Holds the index fields for the movement columns. Positions are stored on this instance,
        /// so it matches the column layout of whichever reader was last passed to
        /// buildIndexForGrafico.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();

        public override string TABLE_NAME => throw new NotImplementedException();

        public override string TABLE_ALIAS => throw new NotImplementedException();

        public int Filial;
        /// <summary>
        /// Column position of the total, set by buildIndexForGrafico. Like every int field, it is 0
        /// until then.
        /// </summary>
        public int Total;
        public int Data;
        public int Efetivado;
        public int Desefetivado;

        public override string PK => throw new NotImplementedException();

        public VendaDiariaGraficoRelatorio fillForGrafico(SqlDataReader dr)
        {
            VendaDiariaGraficoRelatorio vendaDiariaGraficoRelatorio = new VendaDiariaGraficoRelatorio();

            vendaDiariaGraficoRelatorio.Filial = dr.toInt(MovimentoDR.Filial__Codigo);
            // Total is the only value read through an index field of this class itself. The other
            // four values go through MovimentoDR.
            vendaDiariaGraficoRelatorio.Total = dr.toDecimal(Total);
            vendaDiariaGraficoRelatorio.Data = dr.toDateTime(MovimentoDR.Data);
            vendaDiariaGraficoRelatorio.Efetivado = dr.toBool(MovimentoDR.Efetivado);
            vendaDiariaGraficoRelatorio.Desefetivado = dr.toBool(MovimentoDR.Desefetivado);

            return vendaDiariaGraficoRelatorio;
        }

        /// <summary>
        /// Each getIndex call takes a lambda naming an index field plus the reader, and its int
        /// result is written back into an index field. Calling this again with a reader that has
        /// another column order overwrites every earlier position.
        /// </summary>
        public void buildIndexForGrafico(SqlDataReader dr)
        {
            MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            Total = SqlFunction.getIndex(() => Total, dr);
            // The lambda names this class's Data field, while the result is stored in
            // MovimentoDR.Data, the field fillForGrafico reads for the date.
            MovimentoDR.Data = SqlFunction.getIndex(() => Data, dr);
            MovimentoDR.Efetivado = SqlFunction.getIndex(() => MovimentoDR.Efetivado, dr);
            MovimentoDR.Desefetivado = SqlFunction.getIndex(() => MovimentoDR.Desefetivado, dr);
        }

        public override SqlParameter[] getParameters(VendaDiariaGraficoRelatorio obj)
        {
            throw new NotImplementedException();
        }

        public override string allFields(string alias = null)
        {
            throw new NotImplementedException();
        }

        public override string allInsert()
        {
            throw new NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new NotImplementedException();
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            throw new NotImplementedException();
        }

        public override VendaDiariaGraficoRelatorio fill(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }

        public override VendaDiariaGraficoRelatorio fillJoin(SqlDataReader dr)
        {
            throw new NotImplementedException();
        }
    }
}
