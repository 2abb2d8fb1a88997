/*
 * Reads each row of the services-by-technician report into RelOsServicoTecnico: a technician, an
 * OS, its customer, and one product line with its quantity and final value. buildIndex resolves
 * the ordinal of every column once for the result set, using member expressions on the nested
 * records. fill then reads the current row through those ordinals; calling fill first would read
 * column zero for every field.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// Read-only report record of the services by technician report: the columns the BLL selects from the records below
    /// and the ones it computes under this record's names. Insert, update and table members are
    /// not implemented.
    /// </summary>
    public class RelOsServicoTecnicoDR : DataRecord<RelOsServicoTecnico>
    {
        public int Tecnico__Nome;
        public int Codigo_OS;
        public int Cliente__Codigo;
        public int Cliente__Nome;
        public int Produto__Nome;
        public int Qtde;
        public int Valor_Final;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_OSDR Movimento_OSDR = new Movimento_OSDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        /// <summary>
        /// The technician is held as a FuncionarioDR under the name TecnicoDR, and its Nome is
        /// looked up apart from the customer's and the product's Nome.
        /// </summary>
        public FuncionarioDR TecnicoDR = new FuncionarioDR();
        public ProdutoDR ProdutoDR = new ProdutoDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelOsServicoTecnico obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Quantity and final value are located through the product line record,
            // Movimento_ProdutoDR, not through the OS record.
            Tecnico__Nome = SqlFunction.getIndex(() => TecnicoDR.Nome, dr, alias);
            Codigo_OS = SqlFunction.getIndex(() => Movimento_OSDR.Codigo_OS, dr, alias);
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            Qtde = SqlFunction.getIndex(() => Movimento_ProdutoDR.Qtde, dr, alias);
            Valor_Final = SqlFunction.getIndex(() => Movimento_ProdutoDR.Valor_Final, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelOsServicoTecnico fill(SqlDataReader dr)
        {
            // Codigo_OS is read as int and the customer code as long; quantity and final value are
            // read as decimals.
            return new RelOsServicoTecnico
            {
                Tecnico__Nome = dr.toString(Tecnico__Nome),
                Codigo_OS = dr.toInt(Codigo_OS),
                Cliente__Codigo = dr.toLong(Cliente__Codigo),
                Cliente__Nome = dr.toString(Cliente__Nome),
                Produto__Nome = dr.toString(Produto__Nome),
                Qtde = dr.toDecimal(Qtde),
                Valor_Final = dr.toDecimal(Valor_Final)
            };
        }
        /// <summary>
        /// Both join members forward to the plain methods, so a join read expects the same columns
        /// and the same order of calls.
        /// </summary>
        public override RelOsServicoTecnico fillJoin(SqlDataReader dr) => fill(dr);
    }
}
