using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    /// <summary>
    /// Read side of the SPED adjustments: the codes found on the incoming movements' products
    /// (selected as From), each mapped to a FromToCollection whose To the user fills in. The
    /// updates go through Movimento_ProdutoDR, so this record writes nothing itself.
    /// </summary>
    public class AjusteSpedDR : DataRecord<FromToCollection>
    {
        public int From;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(FromToCollection obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override FromToCollection fill(SqlDataReader dr) => new FromToCollection { From = dr.toString(From), To = string.Empty };
        public override FromToCollection fillJoin(SqlDataReader dr) => fill(dr);

        public override void buildIndex(SqlDataReader dr, string alias = null) => From = SqlFunction.getIndex(() => From, dr, alias);
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);
    }
}
