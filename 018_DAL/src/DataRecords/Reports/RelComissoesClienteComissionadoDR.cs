/*
 * Maps each row of the commissions-by-commissioned-customer query into a
 * RelComissoesClienteComissionado in two steps. First, buildIndex calls SqlFunction.getIndex once
 * per column and keeps the int it returns in the field of the same name. Then fill passes those
 * ints to the reader's toX extensions to read each row. The nested DR instances are used only as
 * the members that the lookup lambdas point to. Because fill reads fields that only buildIndex
 * sets, buildIndex or buildIndexJoin must run on the same reader first; until then every index
 * field is 0.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// Read-only report record of the commissions by commissioned customer report: the
    /// commissioned customer's columns (Cli_For joined under the alias ALIAS_COMISSIONADO), the
    /// sale's and its customer's, and the sums the BLL selects under this record's Valor and
    /// Comissao. Insert, update and table members are not implemented.
    /// </summary>
    public class RelComissoesClienteComissionadoDR : DataRecord<RelComissoesClienteComissionado>
    {
        /// <summary>
        /// Passed as the lookup alias for the commissioned customer's Codigo and Nome. This keeps
        /// them apart from the sale customer's Cli_For columns, which are looked up with the
        /// caller's alias instead.
        /// </summary>
        public const string ALIAS_COMISSIONADO = "Comissionado";

        public int Comissionado__Codigo;
        public int Comissionado__Nome;
        public int Data;
        public int Sequencia;
        public int Cliente__Nome;
        public int Valor;
        public int Comissao;

        /// <summary>
        /// These are two separate Cli_ForDR instances: ComissionadoDR names the columns found under
        /// ALIAS_COMISSIONADO, and Cli_ForDR names the sale customer's Nome.
        /// </summary>
        public Cli_ForDR ComissionadoDR = new Cli_ForDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();

        /// <summary>
        /// Each of these members throws NotImplementedException when called, so this record cannot
        /// supply a table name, key, parameters, insert or update text, or a field list.
        /// </summary>
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelComissoesClienteComissionado obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Comissionado__Codigo = SqlFunction.getIndex(() => ComissionadoDR.Codigo, dr, ALIAS_COMISSIONADO);
            Comissionado__Nome = SqlFunction.getIndex(() => ComissionadoDR.Nome, dr, ALIAS_COMISSIONADO);
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            Cliente__Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            // Valor and Comissao are looked up through this record's own fields because the sums
            // belong to no table record.
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Comissao = SqlFunction.getIndex(() => Comissao, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelComissoesClienteComissionado fill(SqlDataReader dr)
        {
            // The commissioned customer's code is read with toLong and Sequencia with toInt. If
            // the entity's property types change, these getters have to change with them.
            return new RelComissoesClienteComissionado
            {
                Comissionado__Codigo = dr.toLong(Comissionado__Codigo),
                Comissionado__Nome = dr.toString(Comissionado__Nome),
                Data = dr.toDateTime(Data),
                Sequencia = dr.toInt(Sequencia),
                Cliente__Nome = dr.toString(Cliente__Nome),
                Valor = dr.toDecimal(Valor),
                Comissao = dr.toDecimal(Comissao)
            };
        }
        /// <summary>
        /// Join reads reuse buildIndex and fill, so both paths produce the same object.
        /// </summary>
        public override RelComissoesClienteComissionado fillJoin(SqlDataReader dr) => fill(dr);
    }
}
