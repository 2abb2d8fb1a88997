/*
 * Converts EnderecoPessoa rows into Entity.EnderecoPessoa objects, and objects back into SQL
 * column lists and parameters. A read selects allFields, runs buildIndex once to fix an ordinal
 * for each of the fifteen fields, and then calls fill per row. A write combines getParameters with
 * the matching insert or update list, and PK limits the statement by Ide. The country reference is
 * the one value that goes through a nested object, Pais, on both the read and the write side, so
 * that object must exist on every entity passed in or built here.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    /// <summary>
    /// Maps the EnderecoPessoa table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class EnderecoPessoaDR : DataRecord<Entity.EnderecoPessoa>
    {
        public int Ide;
        /// <summary>
        /// Pessoa__Ide is a Guid stored directly on the entity, not through a nested object the way
        /// Pais__Ide is.
        /// </summary>
        public int Pessoa__Ide;
        public int Descricao;
        public int Logradouro;
        /// <summary>
        /// Numero is handled as text in both directions, VarChar when written and toString when
        /// read, so street numbers are never converted to int.
        /// </summary>
        public int Numero;
        public int Complemento;
        public int Bairro;
        public int PontoReferencia;
        public int Cidade;
        public int Uf;
        /// <summary>
        /// Cep is also VarChar and read with toString, so its formatting is stored exactly as the
        /// entity holds it.
        /// </summary>
        public int Cep;
        /// <summary>
        /// Pais__Ide maps to obj.Pais.Ide and not to a flat property, unlike Pessoa__Ide.
        /// </summary>
        public int Pais__Ide;
        /// <summary>
        /// Inativo is written as Bit and read back with toBool.
        /// </summary>
        public int Inativo;
        public int DataAlteracao;
        public int Status;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds fifteen parameters, one per field, each named with SqlFilter.get to match
        /// allInsertValues. obj.Pais is dereferenced for the country key, so a null Pais raises a
        /// NullReferenceException before any SQL runs.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.EnderecoPessoa obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Pessoa__Ide), SqlDbType.UniqueIdentifier, obj.Pessoa__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
            SqlDbParameter.create(SqlFilter.get(() => Logradouro), SqlDbType.VarChar, obj.Logradouro),
            SqlDbParameter.create(SqlFilter.get(() => Numero), SqlDbType.VarChar, obj.Numero),
            SqlDbParameter.create(SqlFilter.get(() => Complemento), SqlDbType.VarChar, obj.Complemento),
            SqlDbParameter.create(SqlFilter.get(() => Bairro), SqlDbType.VarChar, obj.Bairro),
            SqlDbParameter.create(SqlFilter.get(() => PontoReferencia), SqlDbType.VarChar, obj.PontoReferencia),
            SqlDbParameter.create(SqlFilter.get(() => Cidade), SqlDbType.VarChar, obj.Cidade),
            SqlDbParameter.create(SqlFilter.get(() => Uf), SqlDbType.VarChar, obj.Uf),
            SqlDbParameter.create(SqlFilter.get(() => Cep), SqlDbType.VarChar, obj.Cep),
            SqlDbParameter.create(SqlFilter.get(() => Pais__Ide), SqlDbType.UniqueIdentifier, obj.Pais.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// Same fifteen columns, in the same order as allInsertValues; inserting or removing one in
        /// only one of the two lists shifts every value after it into the wrong column.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Pessoa__Ide)},
                    {SqlField.onlyField(() => Descricao)},
                    {SqlField.onlyField(() => Logradouro)},
                    {SqlField.onlyField(() => Numero)},
                    {SqlField.onlyField(() => Complemento)},
                    {SqlField.onlyField(() => Bairro)},
                    {SqlField.onlyField(() => PontoReferencia)},
                    {SqlField.onlyField(() => Cidade)},
                    {SqlField.onlyField(() => Uf)},
                    {SqlField.onlyField(() => Cep)},
                    {SqlField.onlyField(() => Pais__Ide)},
                    {SqlField.onlyField(() => Inativo)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Placeholder order must mirror allInsert exactly, and each name must exist in
        /// getParameters.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Pessoa__Ide)},
                    {SqlFilter.get(() => Descricao)},
                    {SqlFilter.get(() => Logradouro)},
                    {SqlFilter.get(() => Numero)},
                    {SqlFilter.get(() => Complemento)},
                    {SqlFilter.get(() => Bairro)},
                    {SqlFilter.get(() => PontoReferencia)},
                    {SqlFilter.get(() => Cidade)},
                    {SqlFilter.get(() => Uf)},
                    {SqlFilter.get(() => Cep)},
                    {SqlFilter.get(() => Pais__Ide)},
                    {SqlFilter.get(() => Inativo)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Ide and Pessoa__Ide are both assigned on update, so an update also rewrites the key and
        /// the owning person's id from the entity.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Pessoa__Ide)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => Logradouro)},
                    {SqlFilter.equalOnlyField(() => Numero)},
                    {SqlFilter.equalOnlyField(() => Complemento)},
                    {SqlFilter.equalOnlyField(() => Bairro)},
                    {SqlFilter.equalOnlyField(() => PontoReferencia)},
                    {SqlFilter.equalOnlyField(() => Cidade)},
                    {SqlFilter.equalOnlyField(() => Uf)},
                    {SqlFilter.equalOnlyField(() => Cep)},
                    {SqlFilter.equalOnlyField(() => Pais__Ide)},
                    {SqlFilter.equalOnlyField(() => Inativo)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        /// <summary>
        /// TABLE_NAME is the bare table name, while TABLE_ALIAS adds the alias named after this
        /// class for use in FROM and JOIN clauses.
        /// </summary>
        public override string TABLE_NAME { get; } = "EnderecoPessoa";
        public override string TABLE_ALIAS { get; } = "EnderecoPessoa AS EnderecoPessoaDR";

        /// <summary>
        /// Reads through ordinals set by buildIndex, so buildIndex must run first on the same
        /// reader. Fields left unset keep the default 0 and would all read column 0.
        /// </summary>
        public override Entity.EnderecoPessoa fill(SqlDataReader dr)
        {
            // The constructor must create Pais, because fill writes into Pais.Ide without creating
            // it.
            Entity.EnderecoPessoa __entity = new Entity.EnderecoPessoa();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Pessoa__Ide = dr.toGuid(Pessoa__Ide);
            __entity.Descricao = dr.toString(Descricao);
            __entity.Logradouro = dr.toString(Logradouro);
            __entity.Numero = dr.toString(Numero);
            __entity.Complemento = dr.toString(Complemento);
            __entity.Bairro = dr.toString(Bairro);
            __entity.PontoReferencia = dr.toString(PontoReferencia);
            __entity.Cidade = dr.toString(Cidade);
            __entity.Uf = dr.toString(Uf);
            __entity.Cep = dr.toString(Cep);
            // Assigns into the nested Pais object rather than replacing it, so any other Pais
            // properties set by the constructor are kept.
            __entity.Pais.Ide = dr.toGuid(Pais__Ide);
            // Inativo's Bit column is read as a bool.
            __entity.Inativo = dr.toBool(Inativo);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// fillJoin reads exactly the same columns as fill, because this record adds no joined
        /// readers.
        /// </summary>
        public override Entity.EnderecoPessoa fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Each ordinal is looked up with the same alias, so the alias must match the one used by
        /// allFields when the query was built.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Pessoa__Ide = SqlFunction.getIndex(() => this.Pessoa__Ide, dr, alias);
            this.Descricao = SqlFunction.getIndex(() => this.Descricao, dr, alias);
            this.Logradouro = SqlFunction.getIndex(() => this.Logradouro, dr, alias);
            this.Numero = SqlFunction.getIndex(() => this.Numero, dr, alias);
            this.Complemento = SqlFunction.getIndex(() => this.Complemento, dr, alias);
            this.Bairro = SqlFunction.getIndex(() => this.Bairro, dr, alias);
            this.PontoReferencia = SqlFunction.getIndex(() => this.PontoReferencia, dr, alias);
            this.Cidade = SqlFunction.getIndex(() => this.Cidade, dr, alias);
            this.Uf = SqlFunction.getIndex(() => this.Uf, dr, alias);
            this.Cep = SqlFunction.getIndex(() => this.Cep, dr, alias);
            // This resolves the country key's ordinal, which fill then copies into Pais.Ide.
            this.Pais__Ide = SqlFunction.getIndex(() => this.Pais__Ide, dr, alias);
            this.Inativo = SqlFunction.getIndex(() => this.Inativo, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        /// <summary>
        /// buildIndexJoin simply delegates, matching fillJoin's delegation to fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Selects all fifteen columns under the optional alias; buildIndex must be given the same
        /// alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Pessoa__Ide, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => Logradouro, alias)},
                {SqlField.get(() => Numero, alias)},
                {SqlField.get(() => Complemento, alias)},
                {SqlField.get(() => Bairro, alias)},
                {SqlField.get(() => PontoReferencia, alias)},
                {SqlField.get(() => Cidade, alias)},
                {SqlField.get(() => Uf, alias)},
                {SqlField.get(() => Cep, alias)},
                {SqlField.get(() => Pais__Ide, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
