/*
 * Four read-only report records map the rows of the price, promotion and transfer queries. Each
 * resolves its column ordinals once per reader in buildIndex, keeps them in int fields and reads
 * every row through them in fill, so buildIndex must run first on the same reader; the Join
 * variants forward to these. The promotion record builds on the price record: it lets that record
 * resolve and fill the shared columns, then adds its own, through the generic fill that writes
 * into an object the caller supplies.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity.Reports;
using System;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// Read-only report record of the price report: a product's price in a table, as the BLL
    /// selects it from the product, price and table records below. Insert, update and table
    /// members are not implemented.
    /// </summary>
    public class PrecoProdutoRelatorioDR : DataRecord<PrecoProdutoRelatorio>
    {
        /// <summary>
        /// Column ordinals, not values; each stays 0 until buildIndex runs.
        /// </summary>
        public int Produto__Codigo, Produto__Nome, NomeTabela, Preco, DataAlteracao;

        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
        public ProdutoPrecoCoreDR ProdutoPrecoDR = new ProdutoPrecoCoreDR();
        public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(PrecoProdutoRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The lambdas name the columns after the product, table and price core records'
            // members, while the ordinals land in this record's own fields; the core records
            // themselves are not changed.
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            NomeTabela = SqlFunction.getIndex(() => TabelaPrecoDR.Nome, dr, alias);
            Preco = SqlFunction.getIndex(() => ProdutoPrecoDR.Preco, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => ProdutoPrecoDR.DataAlteracao, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// The plain fill hands a new PrecoProdutoRelatorio to the generic overload, which does the
        /// reading.
        /// </summary>
        public override PrecoProdutoRelatorio fill(SqlDataReader dr) => fill(dr, new PrecoProdutoRelatorio());
        public override PrecoProdutoRelatorio fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Writing into a caller-supplied object lets a derived entity, such as
        /// ProdutoPromocaoRelatorio, get the price columns filled before its own are added;
        /// returning it as T lets the caller keep its derived type without a cast.
        /// </summary>
        public T fill<T>(SqlDataReader dr, T r) where T : PrecoProdutoRelatorio
        {
            r.Produto__Codigo = dr.toString(Produto__Codigo);
            r.Produto__Nome = dr.toString(Produto__Nome);
            r.NomeTabela = dr.toString(NomeTabela);
            // Price is read as decimal and the change date as DateTime.
            r.Preco = dr.toDecimal(Preco);
            r.DataAlteracao = dr.toDateTime(DataAlteracao);
            return r;
        }
    }

    /// <summary>
    /// Read-only report record of the product transfer statement: a product with the quantity and
    /// value the BLL sums under this record's Qtde and Valor_Total.
    /// </summary>
    public class RelTransferenciaExtratoProdutosDR : DataRecord<RelTransferenciaExtratoProdutos>
    {
        /// <summary>
        /// Qtde and Valor_Total are found under this record's own names, the product code and name
        /// under ProdutoCoreDR's.
        /// </summary>
        public int Produto__Codigo, Produto__Nome, Qtde, Valor_Total;

        public TransferenciaCoreDR TransferenciaDR = new TransferenciaCoreDR();
        public Transferencia_ProdutoCoreDR Transferencia_ProdutoDR = new Transferencia_ProdutoCoreDR();
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelTransferenciaExtratoProdutos obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Produto__Codigo = SqlFunction.getIndex(() => ProdutoDR.Codigo, dr, alias);
            Produto__Nome = SqlFunction.getIndex(() => ProdutoDR.Nome, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Valor_Total = SqlFunction.getIndex(() => Valor_Total, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// A new object per row: code and name as strings, quantity and value as decimal.
        /// </summary>
        public override RelTransferenciaExtratoProdutos fill(SqlDataReader dr) => new RelTransferenciaExtratoProdutos
        {
            Produto__Codigo = dr.toString(Produto__Codigo),
            Produto__Nome = dr.toString(Produto__Nome),
            Qtde = dr.toDecimal(Qtde),
            Valor_Total = dr.toDecimal(Valor_Total)
        };
        public override RelTransferenciaExtratoProdutos fillJoin(SqlDataReader dr) => fill(dr);
    }

    /// <summary>
    /// Read-only report record of the transfers summed by branch: the origin and destination with
    /// the count and value the BLL selects under this record's QtdeTransferencias and Valor_Total.
    /// </summary>
    public class RelTransferenciaPorFilialResumidoDR : DataRecord<RelTransferenciasPorFilialResumido>
    {
        /// <summary>
        /// The branches are looked up under TransferenciaCoreDR's member names, the count and value
        /// under this record's own.
        /// </summary>
        public int Filial_Origem, Filial_Destino, QtdeTransferencias, Valor_Total;

        public TransferenciaCoreDR TransferenciaDR = new TransferenciaCoreDR();
        public Transferencia_ProdutoCoreDR Transferencia_ProdutoDR = new Transferencia_ProdutoCoreDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(RelTransferenciasPorFilialResumido obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Filial_Origem = SqlFunction.getIndex(() => TransferenciaDR.Filial_Origem, dr, alias);
            Filial_Destino = SqlFunction.getIndex(() => TransferenciaDR.Filial_Destino, dr, alias);
            QtdeTransferencias = SqlFunction.getIndex(() => QtdeTransferencias, dr, alias);
            Valor_Total = SqlFunction.getIndex(() => Valor_Total, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Both branches and the transfer count are read as int, and only the value as decimal.
        /// </summary>
        public override RelTransferenciasPorFilialResumido fill(SqlDataReader dr) => new RelTransferenciasPorFilialResumido
        {
            Filial_Origem = dr.toInt(Filial_Origem),
            Filial_Destino = dr.toInt(Filial_Destino),
            QtdeTransferencias = dr.toInt(QtdeTransferencias),
            Valor_Total = dr.toDecimal(Valor_Total)
        };
        public override RelTransferenciasPorFilialResumido fillJoin(SqlDataReader dr) => fill(dr);
    }
}

namespace DAL.DataRecords.Reports
{
    /// <summary>
    /// Read-only report record of the promotions report: the price record's leaflet price and days
    /// beside the product's price in the table.
    /// </summary>
    public class ProdutoPromocaoRelatorioDR : DataRecord<ProdutoPromocaoRelatorio>
    {
        /// <summary>
        /// Ordinals of the leaflet price and its start and end, held beside the ones the nested
        /// price record keeps.
        /// </summary>
        public int PrecoPromocao, Inicio, Fim;
        /// <summary>
        /// The nested price record keeps the ordinals of the shared price columns, so the same
        /// instance must serve both buildIndex and fill.
        /// </summary>
        public PrecoProdutoRelatorioDR PrecoDR = new PrecoProdutoRelatorioDR();

        public override string TABLE_NAME => throw new NotImplementedException();
        public override string TABLE_ALIAS => throw new NotImplementedException();
        public override string PK => throw new NotImplementedException();
        public override SqlParameter[] getParameters(ProdutoPromocaoRelatorio obj) => throw new NotImplementedException();
        public override string allInsert() => throw new NotImplementedException();
        public override string allInsertValues() => throw new NotImplementedException();
        public override string allUpdateValues() => throw new NotImplementedException();
        public override string allFields(string alias = null) => throw new NotImplementedException();

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The price record resolves its columns first with the same alias; the leaflet columns
            // are then found under the names of that record's ProdutoPrecoDR members.
            PrecoDR.buildIndex(dr, alias);
            PrecoPromocao = SqlFunction.getIndex(() => PrecoDR.ProdutoPrecoDR.PrecoEncarte, dr, alias);
            Inicio = SqlFunction.getIndex(() => PrecoDR.ProdutoPrecoDR.EncarteInicio, dr, alias);
            Fim = SqlFunction.getIndex(() => PrecoDR.ProdutoPrecoDR.EncarteFim, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override ProdutoPromocaoRelatorio fill(SqlDataReader dr)
        {
            // The price record fills the shared columns straight into the new promotion object,
            // which its generic constraint allows because ProdutoPromocaoRelatorio is a
            // PrecoProdutoRelatorio; only the three leaflet values are read here.
            var r = PrecoDR.fill(dr, new ProdutoPromocaoRelatorio());
            r.PrecoPromocao = dr.toDecimal(PrecoPromocao);
            // Inicio and Fim are read as DateTime, while the leaflet price above is read as
            // decimal.
            r.Inicio = dr.toDateTime(Inicio);
            r.Fim = dr.toDateTime(Fim);
            return r;
        }
        public override ProdutoPromocaoRelatorio fillJoin(SqlDataReader dr) => fill(dr);
    }
}
