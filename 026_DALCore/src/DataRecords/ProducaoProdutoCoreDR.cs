/*
 * Maps ProducaoProduto rows between SQL Server and the entity. The int fields hold column
 * ordinals, not values: buildIndex fills them from a reader, and fill then uses them to read each
 * row. For writing, getParameters, allInsert, allInsertValues and allUpdateValues build parameter
 * arrays and SQL fragments over the same eleven columns. Id is left out of these, so it is only
 * read. fillJoin adds the row's Produto and that product's Unidade through the nested ProdutoDR,
 * which works only after buildIndexJoin has set the ordinals of all three records on the same
 * reader.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class ProducaoProdutoCoreDR : DataRecord<ProducaoProduto>
    {
        #region Fields
        /// <summary>
        /// Each field is an ordinal in the current reader, set by buildIndex. The lambdas such as
        /// () =&gt; Ide pass the member itself to SqlFilter, SqlField and SqlFunction, not its
        /// numeric value.
        /// </summary>
        public int Ide;
        public int Producao__Ide;
        public int Linha;
        public int ProducaoProduto__Codigo;
        public int Qtde;
        public int Tipo;
        /// <summary>
        /// Id is read by fill and listed in allFields, but it has no parameter and no place in the
        /// insert or update lists.
        /// </summary>
        public int Id;
        public int DataAlteracao;
        public int Status;
        public int Produto__Ide;
        public int CustoPercentual;
        public int SaveWeb;
        #endregion

        #region Props
        /// <summary>
        /// Key filter on Ide, in the same equality form that allUpdateValues uses for every column.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Built from DataAlteracao with the less form of SqlFilter instead of the equality form
        /// used by PK.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);
        public override SqlParameter[] getParameters(ProducaoProduto obj)
        {
            // Eleven parameters, each named through SqlFilter.get, the same call that writes the
            // placeholders in allInsertValues and allUpdateValues, so every placeholder has a
            // parameter of that name.
            var list = new[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Producao__Ide), SqlDbType.UniqueIdentifier, obj.Producao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Linha), SqlDbType.Int, obj.Linha),
                SqlDbParameter.create(SqlFilter.get(() => ProducaoProduto__Codigo), SqlDbType.VarChar, obj.ProducaoProduto__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Qtde), SqlDbType.Decimal, obj.Qtde),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.VarChar, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => CustoPercentual), SqlDbType.Decimal, obj.CustoPercentual),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return list;
        }
        /// <summary>
        /// Column list that pairs position by position with allInsertValues, so both must keep the
        /// same eleven columns in the same order.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Producao__Ide)},
                    {SqlField.onlyField(() => Linha)},
                    {SqlField.onlyField(() => ProducaoProduto__Codigo)},
                    {SqlField.onlyField(() => Qtde)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Produto__Ide)},                    
                    {SqlField.onlyField(() => CustoPercentual)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Producao__Ide)},
                    {SqlFilter.get(() => Linha)},
                    {SqlFilter.get(() => ProducaoProduto__Codigo)},
                    {SqlFilter.get(() => Qtde)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => CustoPercentual)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        /// <summary>
        /// Column-equals-placeholder list for an update. Ide is among the assigned columns, even
        /// though it is also the column PK filters on.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Producao__Ide)},
                    {SqlFilter.equalOnlyField(() => Linha)},
                    {SqlFilter.equalOnlyField(() => ProducaoProduto__Codigo)},
                    {SqlFilter.equalOnlyField(() => Qtde)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => CustoPercentual)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";

        /// <summary>
        /// Reads the current row by the ordinals stored in the fields, so buildIndex or
        /// buildIndexJoin must already have run on a reader with this column layout.
        /// </summary>
        public override ProducaoProduto fill(SqlDataReader dr)
        {
            var obj = new ProducaoProduto();
            obj.Ide = dr.toGuid(Ide);
            obj.Producao__Ide = dr.toGuid(Producao__Ide);
            obj.Linha = dr.toInt(Linha);
            obj.ProducaoProduto__Codigo = dr.toString(ProducaoProduto__Codigo);
            obj.Qtde = dr.toDecimal(Qtde);
            obj.Tipo = dr.toString(Tipo);
            obj.Id = dr.toInt(Id);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.CustoPercentual = dr.toDecimal(CustoPercentual);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// Builds the base row, then the product and its Unidade from that same reader row, using
        /// the ordinals that buildIndexJoin stored in ProdutoDR and its Unidade_VendaDR.
        /// </summary>
        public override ProducaoProduto fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            obj.Produto.Unidade = ProdutoDR.Unidade_VendaDR.fill(dr);
            return obj;
        }
        /// <summary>
        /// Looks up all twelve columns, Id included, and stores their ordinals. The alias should
        /// match the one given to allFields, so the lookup names agree with the select list.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(()=> Ide, dr, alias);
            Producao__Ide = SqlFunction.getIndex(()=> Producao__Ide, dr, alias);
            Linha = SqlFunction.getIndex(()=> Linha, dr, alias);
            ProducaoProduto__Codigo = SqlFunction.getIndex(()=> ProducaoProduto__Codigo, dr, alias);
            Qtde = SqlFunction.getIndex(()=> Qtde, dr, alias);
            Tipo = SqlFunction.getIndex(()=> Tipo, dr, alias);
            Id = SqlFunction.getIndex(()=> Id, dr, alias);
            DataAlteracao = SqlFunction.getIndex(()=> DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(()=> Status, dr, alias);
            Produto__Ide = SqlFunction.getIndex(()=> Produto__Ide, dr, alias);
            CustoPercentual = SqlFunction.getIndex(()=> CustoPercentual, dr, alias);
            SaveWeb = SqlFunction.getIndex(()=> SaveWeb, dr, alias);
        }
        /// <summary>
        /// Only this record receives alias; ProdutoDR and its Unidade_VendaDR look up their columns
        /// with the default.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
            ProdutoDR.Unidade_VendaDR.buildIndex(dr);
        }
        /// <summary>
        /// Select list of twelve columns, one more than the write lists because Id is included;
        /// alias is applied to each column through SqlField.get.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Producao__Ide, alias)},
                {SqlField.get(() => Linha, alias)},
                {SqlField.get(() => ProducaoProduto__Codigo, alias)},
                {SqlField.get(() => Qtde, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => CustoPercentual, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        #endregion

        #region Tables
        public override string TABLE_NAME { get; } = "ProducaoProduto";
        public override string TABLE_ALIAS { get; } = $"ProducaoProduto AS ProducaoProdutoCoreDR";
        /// <summary>
        /// Nested record for the joined product, created with each instance. buildIndexJoin stores
        /// its ordinals and fillJoin reads through it, and it carries its own Unidade_VendaDR.
        /// </summary>
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
        #endregion
    }
}
