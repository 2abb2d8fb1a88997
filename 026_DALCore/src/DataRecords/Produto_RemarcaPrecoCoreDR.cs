/*
 * Maps one price-change row between Entity.Produto_RemarcaPreco and SQL Server. PK and the
 * SQL-text members build their text from the same ordinal fields through SqlField and SqlFilter,
 * and getParameters supplies the values that text refers to by name. Reading takes two steps:
 * buildIndex resolves each column's ordinal in the current reader and stores it in the matching
 * int field, then fill reads each row through those ordinals. The five nested records are created
 * with the record, but its own methods do not use them.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Maps the Produto_RemarcaPreco table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class Produto_RemarcaPrecoCoreDR : DataRecord<Entity.Produto_RemarcaPreco>
    {
        /// <summary>
        /// Ordinals default to 0, so if fill runs before buildIndex, every field reads column 0 of
        /// the row. buildIndex has to run on a reader before fill does.
        /// </summary>
        public int Ide;
        public int Movimento__Ide;
        public int Data;
        public int Produto__Codigo;
        public int Produto__Ide;
        public int Tabela_Preco__Ide;
        public int Produto_Preco__Ide;
        public int Preco_Novo;
        public int Margem_Novo;
        public int Funcionario__Ide;

        // The records a price change is listed with: its movement, the product (and the product
        // it is related to), the price table and the product's price in it.
        public MovimentoCoreDR MovimentoDR = new MovimentoCoreDR();
        /// <summary>
        /// ProdutoDR and ProdutoRelacionadoDR are separate instances of one record type, so each
        /// stores its own ordinals when buildIndex is called on it.
        /// </summary>
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
        public ProdutoCoreDR ProdutoRelacionadoDR = new ProdutoCoreDR();
        public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();
        public ProdutoPrecoCoreDR ProdutoPrecoDR = new ProdutoPrecoCoreDR();

        /// <summary>
        /// The row key is Ide alone, in the same equalOnlyField form that each entry of
        /// allUpdateValues uses.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Each parameter is named by SqlFilter.get on its field, the same call allInsertValues
        /// makes, so every value name in the insert text has a parameter here. Tabela_Preco__Ide
        /// and Produto_Preco__Ide are read from obj.Tabela_Preco.Ide and obj.Produto_Preco.Ide, so
        /// both nested objects must be non-null or this throws NullReferenceException.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Produto_RemarcaPreco obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Tabela_Preco__Ide), SqlDbType.UniqueIdentifier, obj.Tabela_Preco.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Produto_Preco__Ide), SqlDbType.UniqueIdentifier, obj.Produto_Preco.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Preco_Novo), SqlDbType.Decimal, obj.Preco_Novo),
            SqlDbParameter.create(SqlFilter.get(() => Margem_Novo), SqlDbType.Decimal, obj.Margem_Novo),
            SqlDbParameter.create(SqlFilter.get(() => Funcionario__Ide), SqlDbType.UniqueIdentifier, obj.Funcionario__Ide),
        };

        /// <summary>
        /// Keep this in the same order as allInsertValues, since an INSERT column list and its
        /// value list pair up by position.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Produto__Codigo)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => Tabela_Preco__Ide)},
                    {SqlField.onlyField(() => Produto_Preco__Ide)},
                    {SqlField.onlyField(() => Preco_Novo)},
                    {SqlField.onlyField(() => Margem_Novo)},
                    {SqlField.onlyField(() => Funcionario__Ide)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Produto__Codigo)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => Tabela_Preco__Ide)},
                    {SqlFilter.get(() => Produto_Preco__Ide)},
                    {SqlFilter.get(() => Preco_Novo)},
                    {SqlFilter.get(() => Margem_Novo)},
                    {SqlFilter.get(() => Funcionario__Ide)}
                    ";

        /// <summary>
        /// Ide is listed here as well as in the key condition PK.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => Tabela_Preco__Ide)},
                    {SqlFilter.equalOnlyField(() => Produto_Preco__Ide)},
                    {SqlFilter.equalOnlyField(() => Preco_Novo)},
                    {SqlFilter.equalOnlyField(() => Margem_Novo)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Ide)}
                    ";

        public override string TABLE_NAME { get; } = "Produto_RemarcaPreco";
        /// <summary>
        /// The table name followed by an alias equal to the class name, the form used in a FROM or
        /// JOIN clause.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Produto_RemarcaPreco AS Produto_RemarcaPrecoCoreDR";

        /// <summary>
        /// Builds a new entity and copies each column through the ordinal that buildIndex stored.
        /// Tabela_Preco and Produto_Preco are written in place, so the entity's constructor must
        /// already have created them.
        /// </summary>
        public override Entity.Produto_RemarcaPreco fill(SqlDataReader dr)
        {
            Entity.Produto_RemarcaPreco __entity = new Entity.Produto_RemarcaPreco();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Movimento__Ide = dr.toGuid(Movimento__Ide);
            __entity.Data = dr.toDateTime(Data);
            __entity.Produto__Codigo = dr.toString(Produto__Codigo);
            __entity.Produto__Ide = dr.toGuid(Produto__Ide);
            __entity.Tabela_Preco.Ide = dr.toGuid(Tabela_Preco__Ide);
            __entity.Produto_Preco.Ide = dr.toGuid(Produto_Preco__Ide);
            __entity.Preco_Novo = dr.toDecimal(Preco_Novo);
            __entity.Margem_Novo = dr.toDecimal(Margem_Novo);
            __entity.Funcionario__Ide = dr.toGuid(Funcionario__Ide);
            return __entity;
        }

        /// <summary>
        /// A joined row is read with the same ordinals, and none of the nested records is filled
        /// here.
        /// </summary>
        public override Entity.Produto_RemarcaPreco fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Each field's ordinal comes from SqlFunction.getIndex on dr with alias and overwrites the
        /// stored one, so the most recent call decides which columns fill reads.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Produto__Codigo = SqlFunction.getIndex(() => this.Produto__Codigo, dr, alias);
            this.Produto__Ide = SqlFunction.getIndex(() => this.Produto__Ide, dr, alias);
            this.Tabela_Preco__Ide = SqlFunction.getIndex(() => this.Tabela_Preco__Ide, dr, alias);
            this.Produto_Preco__Ide = SqlFunction.getIndex(() => this.Produto_Preco__Ide, dr, alias);
            this.Preco_Novo = SqlFunction.getIndex(() => this.Preco_Novo, dr, alias);
            this.Margem_Novo = SqlFunction.getIndex(() => this.Margem_Novo, dr, alias);
            this.Funcionario__Ide = SqlFunction.getIndex(() => this.Funcionario__Ide, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Select list of all ten fields, each formatted by SqlField.get with the same alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Produto__Codigo, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => Tabela_Preco__Ide, alias)},
                {SqlField.get(() => Produto_Preco__Ide, alias)},
                {SqlField.get(() => Preco_Novo, alias)},
                {SqlField.get(() => Margem_Novo, alias)},
                {SqlField.get(() => Funcionario__Ide, alias)}
                ";
    }
}
