/*
 * Maps rows of the Log table to Entity.Log objects and writes them back. The int fields are column
 * ordinals, not data. buildIndex fills them from a SqlDataReader's column layout, and fill reads
 * one row through them, so the order of calls is buildIndex on a reader, then fill for each row of
 * that reader. The write side pairs getParameters with allInsert, allInsertValues and
 * allUpdateValues, which must list the same fifteen columns in the same order. Id is the only
 * mapped column that is read but never written.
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
    /// Maps the Log table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class LogCoreDR : DataRecord<Entity.Log>
    {
        /// <summary>
        /// Ordinal of Ide, the column PK filters on. Like every ordinal here it stays 0 until
        /// buildIndex sets it.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Read-only column: it has no entry in getParameters or in any insert or update list.
        /// </summary>
        public int Id;
        public int Filial;
        /// <summary>
        /// Data and Hora are separate columns. Data is sent as DateTime and read with toDateTime,
        /// while Hora is sent as VarChar and read with toString.
        /// </summary>
        public int Data;
        public int Hora;
        public int Tipo;
        public int Tela;
        public int Descricao;
        public int Computador;
        /// <summary>
        /// Identificador is a UniqueIdentifier column, read back with toGuid like Ide.
        /// </summary>
        public int Identificador;
        public int Versao;
        public int Status;
        public int DataAlteracao;
        /// <summary>
        /// Funcionario and Funcionario__Ide are two independent columns, an Int and a
        /// UniqueIdentifier. Each is written and read on its own, and neither is derived from the
        /// other here.
        /// </summary>
        public int Funcionario;
        public int Funcionario__Ide;
        public int Tela_Codigo;

        /// <summary>
        /// Equality filter on Ide, built from the member named in the lambda rather than from the
        /// ordinal it holds.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Fifteen parameters, one for each mapped column except Id. Parameter names come from
        /// SqlFilter.get, the same call that writes the placeholders in allInsertValues, so the
        /// names line up only while both sides use it. The SqlDbType chosen here must suit the
        /// entity's value: Guid fields go as UniqueIdentifier, and text fields such as Hora and
        /// Versao go as VarChar.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Log obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Filial), SqlDbType.Int, obj.Filial),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => Hora), SqlDbType.VarChar, obj.Hora),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.VarChar, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => Tela), SqlDbType.VarChar, obj.Tela),
            SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
            SqlDbParameter.create(SqlFilter.get(() => Computador), SqlDbType.VarChar, obj.Computador),
            SqlDbParameter.create(SqlFilter.get(() => Identificador), SqlDbType.UniqueIdentifier, obj.Identificador),
            SqlDbParameter.create(SqlFilter.get(() => Versao), SqlDbType.VarChar, obj.Versao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Funcionario), SqlDbType.Int, obj.Funcionario),
            SqlDbParameter.create(SqlFilter.get(() => Funcionario__Ide), SqlDbType.UniqueIdentifier, obj.Funcionario__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Tela_Codigo), SqlDbType.Int, obj.Tela_Codigo),
        };

        /// <summary>
        /// INSERT column list. Position n here pairs with position n in allInsertValues, so
        /// reordering one list without the other would put values in the wrong columns.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Filial)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Hora)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Tela)},
                    {SqlField.onlyField(() => Descricao)},
                    {SqlField.onlyField(() => Computador)},
                    {SqlField.onlyField(() => Identificador)},
                    {SqlField.onlyField(() => Versao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Funcionario)},
                    {SqlField.onlyField(() => Funcionario__Ide)},
                    {SqlField.onlyField(() => Tela_Codigo)}
                    ";

        /// <summary>
        /// INSERT placeholder list, one per parameter built in getParameters, in allInsert's order.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Filial)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Hora)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Tela)},
                    {SqlFilter.get(() => Descricao)},
                    {SqlFilter.get(() => Computador)},
                    {SqlFilter.get(() => Identificador)},
                    {SqlFilter.get(() => Versao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Funcionario)},
                    {SqlFilter.get(() => Funcionario__Ide)},
                    {SqlFilter.get(() => Tela_Codigo)}
                    ";

        /// <summary>
        /// UPDATE assignment list over the same fifteen written columns. Ide is included and uses
        /// the same equalOnlyField text as PK.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Filial)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Hora)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Tela)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => Computador)},
                    {SqlFilter.equalOnlyField(() => Identificador)},
                    {SqlFilter.equalOnlyField(() => Versao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Funcionario)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Ide)},
                    {SqlFilter.equalOnlyField(() => Tela_Codigo)}
                    ";

        public override string TABLE_NAME { get; } = "Log";
        /// <summary>
        /// Table name followed by an AS alias that repeats this class's name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Log AS LogCoreDR";

        /// <summary>
        /// Builds a new entity from the reader's current row. Each value comes from the ordinal
        /// cached by buildIndex, so these reads are only correct for a reader with the indexed
        /// column layout.
        /// </summary>
        public override Entity.Log fill(SqlDataReader dr)
        {
            Entity.Log __entity = new Entity.Log();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Filial = dr.toInt(Filial);
            __entity.Data = dr.toDateTime(Data);
            __entity.Hora = dr.toString(Hora);
            __entity.Tipo = dr.toString(Tipo);
            __entity.Tela = dr.toString(Tela);
            __entity.Descricao = dr.toString(Descricao);
            __entity.Computador = dr.toString(Computador);
            __entity.Identificador = dr.toGuid(Identificador);
            __entity.Versao = dr.toString(Versao);
            __entity.Status = dr.toInt(Status);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Funcionario = dr.toInt(Funcionario);
            __entity.Funcionario__Ide = dr.toGuid(Funcionario__Ide);
            __entity.Tela_Codigo = dr.toInt(Tela_Codigo);
            return __entity;
        }

        /// <summary>
        /// Log maps no joined tables, so the join path reuses fill unchanged.
        /// </summary>
        public override Entity.Log fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Looks up all sixteen ordinals, including Id, in this reader. The alias is passed
        /// unchanged to getIndex and should be the same alias given to allFields for the query.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.Filial, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Hora = SqlFunction.getIndex(() => this.Hora, dr, alias);
            this.Tipo = SqlFunction.getIndex(() => this.Tipo, dr, alias);
            this.Tela = SqlFunction.getIndex(() => this.Tela, dr, alias);
            this.Descricao = SqlFunction.getIndex(() => this.Descricao, dr, alias);
            this.Computador = SqlFunction.getIndex(() => this.Computador, dr, alias);
            this.Identificador = SqlFunction.getIndex(() => this.Identificador, dr, alias);
            this.Versao = SqlFunction.getIndex(() => this.Versao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Funcionario = SqlFunction.getIndex(() => this.Funcionario, dr, alias);
            this.Funcionario__Ide = SqlFunction.getIndex(() => this.Funcionario__Ide, dr, alias);
            this.Tela_Codigo = SqlFunction.getIndex(() => this.Tela_Codigo, dr, alias);
        }

        /// <summary>
        /// Join indexing is the same as plain indexing, matching fillJoin.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Read column list of sixteen entries, Id included, each built with the optional alias.
        /// buildIndex later searches the reader for these same columns.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Filial, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Hora, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Tela, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => Computador, alias)},
                {SqlField.get(() => Identificador, alias)},
                {SqlField.get(() => Versao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Funcionario, alias)},
                {SqlField.get(() => Funcionario__Ide, alias)},
                {SqlField.get(() => Tela_Codigo, alias)}
                ";
    }
}
