/*
 * Maps rows of the daily per-seller commission report onto
 * ComissoesVendaDiariaPorVendedorRelatorio objects. buildIndex runs once per reader: it looks up
 * each needed column through SqlFunction.getIndex and stores the result in the matching int field.
 * fill then reads each row by those stored indexes and converts the values with the reader
 * extensions. fillJoin and buildIndexJoin delegate to fill and buildIndex, so joined and plain
 * reads share one column layout. The nested record objects are used only inside the lambdas that
 * buildIndex passes to getIndex.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Reports.ComercialRelatorio.ComissaoRelatorio;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.ComissaoRelatorioDR
{
    public class RelComissoesVendaDiariaPorVendedorDR : DataRecord<ComissoesVendaDiariaPorVendedorRelatorio>
    {
        /// <summary>
        /// Each int field holds the column index that buildIndex found for one report value, not
        /// the value itself. Until buildIndex runs, every field keeps the default 0.
        /// </summary>
        public int Data;
        public int Vendedor_Codigo;
        public int Vendedor_Nome;
        public int Cliente_Nome;
        public int Valor_Final;
        public int Comissao_Final;
        public int Cli_For__Codigo;
        public int ClientesAtendidos;

        public FuncionarioDR VendedorDR = new FuncionarioDR();
        public MovimentoDR MovimentoDR = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR = new Movimento_ProdutoDR();
        public Cli_ForDR ClienteDR = new Cli_ForDR();

        public override string TABLE_NAME => throw new System.NotImplementedException();

        public override string TABLE_ALIAS => throw new System.NotImplementedException();

        public override string PK => throw new System.NotImplementedException();

        public override SqlParameter[] getParameters(ComissoesVendaDiariaPorVendedorRelatorio obj)
        {
            throw new System.NotImplementedException();
        }
        public override string allInsert()
        {
            throw new System.NotImplementedException();
        }

        public override string allInsertValues()
        {
            throw new System.NotImplementedException();
        }

        public override string allUpdateValues()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Needs buildIndex to have run on the same reader, because every read goes through the
        /// index fields. Data becomes a DateTime, the two amounts become decimals, the client code
        /// becomes a long, and the remaining values become int or string.
        /// </summary>
        public override ComissoesVendaDiariaPorVendedorRelatorio fill(SqlDataReader dr)
        {
            var entity = new ComissoesVendaDiariaPorVendedorRelatorio();
            entity.Data = dr.toDateTime(this.Data);
            entity.Vendedor_Codigo = dr.toInt(this.Vendedor_Codigo);
            entity.Vendedor_Nome = dr.toString(this.Vendedor_Nome);
            entity.Cliente_Nome = dr.toString(this.Cliente_Nome);
            entity.Valor_Final = dr.toDecimal(this.Valor_Final);
            entity.Comissao_Final = dr.toDecimal(this.Comissao_Final);
            entity.Cli_For__Codigo = dr.toLong(this.Cli_For__Codigo);
            entity.ClientesAtendidos = dr.toInt(this.ClientesAtendidos);

            return entity;
        }

        public override ComissoesVendaDiariaPorVendedorRelatorio fillJoin(SqlDataReader dr)
        {
            var entity = this.fill(dr);

            return entity;
        }

        /// <summary>
        /// Data is looked up through MovimentoDR, the seller code and name through VendedorDR, and
        /// the client name and code through ClienteDR. Valor_Final, Comissao_Final and
        /// ClientesAtendidos are looked up through this record's own fields. The same alias is
        /// passed to all eight lookups.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Data = SqlFunction.getIndex<int>(() => this.MovimentoDR.Data, dr, alias);
            this.Vendedor_Codigo = SqlFunction.getIndex<int>(() => this.VendedorDR.Codigo, dr, alias);
            this.Vendedor_Nome = SqlFunction.getIndex<int>(() => this.VendedorDR.Nome, dr, alias);
            this.Cliente_Nome = SqlFunction.getIndex<int>(() => this.ClienteDR.Nome, dr, alias);
            this.Valor_Final = SqlFunction.getIndex<int>(() => this.Valor_Final, dr, alias);
            this.Comissao_Final = SqlFunction.getIndex<int>(() => this.Comissao_Final, dr, alias);
            this.Cli_For__Codigo = SqlFunction.getIndex<int>(() => this.ClienteDR.Codigo, dr, alias);
            this.ClientesAtendidos = SqlFunction.getIndex<int>(() => this.ClientesAtendidos, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        public override string allFields(string alias = null)
        {
            throw new System.NotImplementedException();
        }
    }
}
