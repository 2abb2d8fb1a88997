/*
 * Maps each row of the romaneio query onto RelVendasRomaneioCompra. buildIndex resolves once per
 * reader the ordinals of the customer's name, codes and address and of the sale's sequence and
 * final total, keeping them in the int fields. fill reads each row through them, so buildIndex
 * must run first on the same reader. buildIndexJoin and fillJoin forward to these two.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// The romaneio de compra report: a sale with its customer and the customer's address, as the BLL
    /// selects them from Movimento and Cli_For under those records' column names.
    /// </summary>
    public class RelVendasRomaneioCompraDR : DataRecord<RelVendasRomaneioCompra>
    {
        /// <summary>
        /// Column ordinals, not values: the names are this record's, but the columns they point at
        /// are named after Cli_ForDR and MovimentoDR members.
        /// </summary>
        public int NomeCliente;
        public int CodigoCliente;
        public int FantasiaCliente;
        public int Sequencia;
        public int Total;
        public int Endereco;
        public int Numero;
        public int Complemento;
        public int Bairro;
        public int Cidade;
        public int Uf;
        public int Cep;

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Cli_ForDR Cli_ForDR = new Cli_ForDR();

        // A report record: it only reads what the BLL selects, and nothing is written through it.
        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelVendasRomaneioCompra obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Only the ordinal is written to this record's field; Cli_ForDR and MovimentoDR serve
            // for the column names and are left unchanged.
            NomeCliente = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr, alias);
            CodigoCliente = SqlFunction.getIndex(() => Cli_ForDR.Codigo, dr, alias);
            FantasiaCliente = SqlFunction.getIndex(() => Cli_ForDR.Fantasia, dr, alias);
            Endereco = SqlFunction.getIndex(() => Cli_ForDR.Endereco, dr, alias);
            Numero = SqlFunction.getIndex(() => Cli_ForDR.Numero, dr, alias);
            Complemento = SqlFunction.getIndex(() => Cli_ForDR.Complemento, dr, alias);
            Bairro = SqlFunction.getIndex(() => Cli_ForDR.Bairro, dr, alias);
            Cidade = SqlFunction.getIndex(() => Cli_ForDR.Cidade, dr, alias);
            Uf = SqlFunction.getIndex(() => Cli_ForDR.UF, dr, alias);
            Cep = SqlFunction.getIndex(() => Cli_ForDR.CEP, dr, alias);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            // Total is looked up under MovimentoDR's Total_Final name, not under its own.
            Total = SqlFunction.getIndex(() => MovimentoDR.Total_Final, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override RelVendasRomaneioCompra fill(SqlDataReader dr)
        {
            var obj = new RelVendasRomaneioCompra();
            obj.NomeCliente = dr.toString(NomeCliente);
            // The customer code is read as long and Sequencia as int; Numero and Cep are read as
            // strings, not numbers.
            obj.CodigoCliente = dr.toLong(CodigoCliente);
            obj.FantasiaCliente = dr.toString(FantasiaCliente);
            obj.Endereco = dr.toString(Endereco);
            obj.Numero = dr.toString(Numero);
            obj.Complemento = dr.toString(Complemento);
            obj.Bairro = dr.toString(Bairro);
            obj.Cidade = dr.toString(Cidade);
            obj.Uf = dr.toString(Uf);
            obj.Cep = dr.toString(Cep);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Total = dr.toDecimal(Total);
            return obj;
        }

        public override RelVendasRomaneioCompra fillJoin(SqlDataReader dr) => fill(dr);
    }
}
