/*
 * Maps the Post table to Entity.Post objects for a generic DataRecord layer. Its int fields hold
 * column ordinals, not values: buildIndex sets them from a reader, and fill then uses them to read
 * each column. The same fields, referenced through lambdas, also supply the column and parameter
 * names for the SQL fragments. getParameters, allInsert, allInsertValues and allUpdateValues
 * produce matching pieces of insert and update text. PK gives the Ide condition that picks out one
 * row. Against any reader, buildIndex must run before fill.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
namespace DALCore.DataRecords {
    public class PostCoreDR: DataRecord<Entity.Post> {
        /// <summary>
        /// Each int field is the ordinal of its column in the current reader, set by buildIndex;
        /// until then each is 0, so fill would read column 0 for every property.
        /// </summary>
        public int Codigo;
        public int Ide;
        public int Titulo;
        public int Conteudo;
        public int Tipo;
        public int Categoria;
        public int Data;
        public int Criado_Por__UserId;
        public int Resumo;
        public int Versao;
        public int LinkAlternativo;
        public int News;
        public PostCoreDR() {
        }

        /// <summary>
        /// The row-identity condition is built only from Ide, the UniqueIdentifier column; Codigo
        /// is not part of it.
        /// </summary>
        public override string PK {
            get { return SqlFilter.equalOnlyField(() => Ide); }
        }
        /// <summary>
        /// Builds one parameter per column, named through SqlFilter.get on the field, the same call
        /// allInsertValues uses for its placeholders, so each placeholder has a parameter; the
        /// SqlDbType of each is fixed here, e.g. Ide as UniqueIdentifier and News as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Post obj) {
            var dbParameter = new SqlParameter[] {
                    SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.Int, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Titulo), SqlDbType.VarChar, obj.Titulo),
                    SqlDbParameter.create(SqlFilter.get(() => Conteudo), SqlDbType.VarChar, obj.Conteudo),
                    SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
                    SqlDbParameter.create(SqlFilter.get(() => Categoria), SqlDbType.Int, obj.Categoria),
                    SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                    SqlDbParameter.create(SqlFilter.get(() => Criado_Por__UserId), SqlDbType.Int, obj.Criado_Por__UserId),
                    SqlDbParameter.create(SqlFilter.get(() => Resumo), SqlDbType.VarChar, obj.Resumo),
                    SqlDbParameter.create(SqlFilter.get(() => Versao), SqlDbType.VarChar, obj.Versao),
                    SqlDbParameter.create(SqlFilter.get(() => LinkAlternativo), SqlDbType.VarChar, obj.LinkAlternativo),
                    SqlDbParameter.create(SqlFilter.get(() => News), SqlDbType.Bit, obj.News)
                };
            return dbParameter;
        }

        /// <summary>
        /// Lists the columns for an insert in the same order as allInsertValues; the two lists must
        /// stay aligned, since reordering one alone would pair a column with another column's
        /// value.
        /// </summary>
        public override string allInsert() {
            return $@"
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Titulo)},
                    {SqlField.onlyField(() => Conteudo)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Categoria)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Criado_Por__UserId)},
                    {SqlField.onlyField(() => Resumo)},
                    {SqlField.onlyField(() => Versao)},
                    {SqlField.onlyField(() => LinkAlternativo)},
                    {SqlField.onlyField(() => News)}
                    ";
        }

        /// <summary>
        /// The placeholders come from SqlFilter.get, the call getParameters uses to name its
        /// parameters, so adding a column means adding it here, in allInsert and in getParameters
        /// together.
        /// </summary>
        public override string allInsertValues() {
            return $@"
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Titulo)},
                    {SqlFilter.get(() => Conteudo)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Categoria)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Criado_Por__UserId)},
                    {SqlFilter.get(() => Resumo)},
                    {SqlFilter.get(() => Versao)},
                    {SqlFilter.get(() => LinkAlternativo)},
                    {SqlFilter.get(() => News)}
                    ";
        }
        /// <summary>
        /// The assignment list covers eleven columns; Ide is left out, so it is not among the
        /// assigned columns and is used only through PK.
        /// </summary>
        public override string allUpdateValues() {
            return $@"
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Titulo)},
                    {SqlFilter.equalOnlyField(() => Conteudo)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Categoria)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Criado_Por__UserId)},
                    {SqlFilter.equalOnlyField(() => Resumo)},
                    {SqlFilter.equalOnlyField(() => Versao)},
                    {SqlFilter.equalOnlyField(() => LinkAlternativo)},
                    {SqlFilter.equalOnlyField(() => News)}
                    ";
        }
        /// <summary>
        /// Reads the current row into a new Entity.Post using the ordinals buildIndex stored, so
        /// buildIndex must have run against a reader with the same column layout.
        /// </summary>
        public override Entity.Post fill(SqlDataReader dr) {
            Entity.Post obj = new Entity.Post();
            obj.Codigo = dr.toInt(Codigo);
            obj.Ide = dr.toGuid(Ide);
            obj.Titulo = dr.toString(Titulo);
            obj.Conteudo = dr.toString(Conteudo);
            obj.Tipo = dr.toInt(Tipo);
            obj.Categoria = dr.toInt(Categoria);
            obj.Data = dr.toDateTime(Data);
            obj.Criado_Por__UserId = dr.toInt(Criado_Por__UserId);
            obj.Resumo = dr.toString(Resumo);
            obj.Versao = dr.toString(Versao);
            obj.LinkAlternativo = dr.toString(LinkAlternativo);
            obj.News = dr.toBool(News);
            return obj;
        }
        /// <summary>
        /// Post has no joined record, so the join variant returns what fill returns.
        /// </summary>
        public override Entity.Post fillJoin(SqlDataReader dr) {
            Entity.Post obj = this.fill(dr);
            return obj;
        }
        /// <summary>
        /// Resolves each field's column ordinal by name through SqlFunction.getIndex, passing the
        /// alias along; run it once per reader before fill, and again whenever the reader's column
        /// layout differs.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = default(string)) {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Titulo = SqlFunction.getIndex(() => Titulo, dr, alias);
            Conteudo = SqlFunction.getIndex(() => Conteudo, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Categoria = SqlFunction.getIndex(() => Categoria, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Criado_Por__UserId = SqlFunction.getIndex(() => Criado_Por__UserId, dr, alias);
            Resumo = SqlFunction.getIndex(() => Resumo, dr, alias);
            Versao = SqlFunction.getIndex(() => Versao, dr, alias);
            LinkAlternativo = SqlFunction.getIndex(() => LinkAlternativo, dr, alias);
            News = SqlFunction.getIndex(() => News, dr, alias);
        }
        /// <summary>
        /// Post has no joined records, so only this table's ordinals are resolved.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = default(string)) {
            this.buildIndex(dr, alias);
        }
        /// <summary>
        /// Returns a select list of all twelve columns, each given the optional alias; this is the
        /// same alias argument that buildIndex passes to getIndex.
        /// </summary>
        public override string allFields(string alias = default(string)) {
            return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Titulo, alias)},
                {SqlField.get(() => Conteudo, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Categoria, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Criado_Por__UserId, alias)},
                {SqlField.get(() => Resumo, alias)},
                {SqlField.get(() => Versao, alias)},
                {SqlField.get(() => LinkAlternativo, alias)},
                {SqlField.get(() => News, alias)}
                ";
        }
        public override string TABLE_NAME { get; } = "Post";
        /// <summary>
        /// Names the table and gives it the alias PostCoreDR, which matches the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Post AS PostCoreDR";
    }
}
