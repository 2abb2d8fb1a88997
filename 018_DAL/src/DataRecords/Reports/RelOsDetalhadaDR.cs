/*
 * Reads each row of the detailed OS report into a RelOsDetalhada: the OS code and dates, the
 * customer, the OS type and status names, the equipment and problem texts, and the final total.
 * buildIndex resolves one column ordinal per report field from member expressions on the five
 * nested records. fill, called per row afterwards, converts each value at its ordinal and sets it
 * in a new entity. No value is derived here; every field comes straight from the query.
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
    /// Read-only report record of the detailed OS report: the columns the BLL selects from the records below
    /// and the ones it computes under this record's names. Insert, update and table members are
    /// not implemented.
    /// </summary>
    public class RelOsDetalhadaDR : DataRecord<RelOsDetalhada>
    {
        /// <summary>
        /// Each int field shares its name with the entity property it fills and holds that
        /// property's column ordinal; at its default of zero it would point at the first column.
        /// </summary>
        public int Codigo_OS;
        public int Sequencia;
        public int Cadastro_Data;
        public int Data_Conclusao;
        public int Cliente__Codigo;
        public int Cliente__Nome;
        public int OS_Tipo__Nome;
        public int OS_Situacao__Nome;
        public int Descricao_Equip;
        public int Problema_Relatado;
        public int Problema_Encontrado;
        public int Total_Final;

        /// <summary>
        /// The nested records are referenced only inside buildIndex's expressions, where each names
        /// the source entity and member of one column.
        /// </summary>
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_OSDR Movimento_OSDR = new Movimento_OSDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public OS_TipoDR OS_TipoDR = new OS_TipoDR();
        public OS_SituacaoDR OS_SituacaoDR = new OS_SituacaoDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelOsDetalhada obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        /// <summary>
        /// Sequencia and Total_Final are located through MovimentoDR, the OS-specific fields
        /// through Movimento_OSDR, and the names through the customer, type and status records. The
        /// alias is passed unchanged to each lookup.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Codigo_OS = SqlFunction.getIndex(() => Movimento_OSDR.Codigo_OS, dr, alias);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            Cadastro_Data = SqlFunction.getIndex(() => Movimento_OSDR.Cadastro_Data, dr, alias);
            Data_Conclusao = SqlFunction.getIndex(() => Movimento_OSDR.Data_Conclusao, dr, alias);
            Cliente__Codigo = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            OS_Tipo__Nome = SqlFunction.getIndex(() => OS_TipoDR.Nome, dr, alias);
            OS_Situacao__Nome = SqlFunction.getIndex(() => OS_SituacaoDR.Nome, dr, alias);
            Descricao_Equip = SqlFunction.getIndex(() => Movimento_OSDR.Descricao_Equip, dr, alias);
            Problema_Relatado = SqlFunction.getIndex(() => Movimento_OSDR.Problema_Relatado, dr, alias);
            Problema_Encontrado = SqlFunction.getIndex(() => Movimento_OSDR.Problema_Encontrado, dr, alias);
            Total_Final = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// The codes are read at different widths: the OS code and sequence as int, the customer
        /// code as long, and the total as decimal.
        /// </summary>
        public override RelOsDetalhada fill(SqlDataReader dr)
        {
            return new RelOsDetalhada
            {
                Codigo_OS = dr.toInt(Codigo_OS),
                Sequencia = dr.toInt(Sequencia),
                Cadastro_Data = dr.toDateTime(Cadastro_Data),
                Data_Conclusao = dr.toDateTime(Data_Conclusao),
                Cliente__Codigo = dr.toLong(Cliente__Codigo),
                Cliente__Nome = dr.toString(Cliente__Nome),
                OS_Tipo__Nome = dr.toString(OS_Tipo__Nome),
                OS_Situacao__Nome = dr.toString(OS_Situacao__Nome),
                Descricao_Equip = dr.toString(Descricao_Equip),
                Problema_Relatado = dr.toString(Problema_Relatado),
                Problema_Encontrado = dr.toString(Problema_Encontrado),
                Total_Final = dr.toDecimal(Total_Final)
            };
        }
        /// <summary>
        /// fillJoin and buildIndexJoin forward to the plain methods, so a join read needs the same
        /// columns in the same call order.
        /// </summary>
        public override RelOsDetalhada fillJoin(SqlDataReader dr) => fill(dr);
    }
}
