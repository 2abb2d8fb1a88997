/*
 * Converts between Entity.Jazigo objects and rows of the Jazigo table. For writing, getParameters
 * supplies the values and allInsert, allInsertValues and allUpdateValues supply column text, all
 * naming the same ten columns in the same order. For reading, buildIndex must run on a reader
 * before fill is called on its rows, because fill looks up each value at the ordinal that
 * buildIndex stored. Id is read back but never written, and the join variants reuse the plain
 * ones.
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
    /// Maps the Jazigo table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class JazigoCoreDR : DataRecord<Entity.Jazigo>
    {
        /// <summary>
        /// PK builds its condition from Ide alone, and Ide comes first in every column list,
        /// parameter set and fill step.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id appears only in buildIndex, fill and allFields. This class reads it but never sends a
        /// value for it on insert or update.
        /// </summary>
        public int Id;
        public int Jardim__Ide;
        /// <summary>
        /// In this table Codigo goes out as VarChar and comes back through toString, unlike
        /// JornadaTrabalhoCoreDR, where Codigo is an Int column.
        /// </summary>
        public int Codigo;
        public int Data_Construcao;
        public int Data_Alteracao;
        public int Valor;
        public int Ocupantes;
        /// <summary>
        /// Construcao_Concluida and Liberado_Para_Venda are the two Bit columns, and fill reads
        /// both of them with toBool.
        /// </summary>
        public int Construcao_Concluida;
        public int Liberado_Para_Venda;
        public int Status;

        /// <summary>
        /// Uses the same equalOnlyField helper as each entry of allUpdateValues, so the key
        /// condition has the same form as the update entry for Ide.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Builds one parameter for each written column, ten in all, with Id left out. Each
        /// parameter name comes from SqlFilter.get on the same field that allInsertValues uses, so
        /// every name in that text has a parameter.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Jazigo obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Jardim__Ide), SqlDbType.UniqueIdentifier, obj.Jardim__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.VarChar, obj.Codigo),
            SqlDbParameter.create(SqlFilter.get(() => Data_Construcao), SqlDbType.DateTime, obj.Data_Construcao),
            SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
            SqlDbParameter.create(SqlFilter.get(() => Valor), SqlDbType.Decimal, obj.Valor),
            SqlDbParameter.create(SqlFilter.get(() => Ocupantes), SqlDbType.Int, obj.Ocupantes),
            SqlDbParameter.create(SqlFilter.get(() => Construcao_Concluida), SqlDbType.Bit, obj.Construcao_Concluida),
            SqlDbParameter.create(SqlFilter.get(() => Liberado_Para_Venda), SqlDbType.Bit, obj.Liberado_Para_Venda),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Jardim__Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Data_Construcao)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Valor)},
                    {SqlField.onlyField(() => Ocupantes)},
                    {SqlField.onlyField(() => Construcao_Concluida)},
                    {SqlField.onlyField(() => Liberado_Para_Venda)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// Must stay entry for entry in the same order as allInsert, because the two strings are
        /// produced separately and nothing here matches them up by name.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Jardim__Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Data_Construcao)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Valor)},
                    {SqlFilter.get(() => Ocupantes)},
                    {SqlFilter.get(() => Construcao_Concluida)},
                    {SqlFilter.get(() => Liberado_Para_Venda)},
                    {SqlFilter.get(() => Status)}
                    ";

        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Jardim__Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Data_Construcao)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Valor)},
                    {SqlFilter.equalOnlyField(() => Ocupantes)},
                    {SqlFilter.equalOnlyField(() => Construcao_Concluida)},
                    {SqlFilter.equalOnlyField(() => Liberado_Para_Venda)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "Jazigo";
        public override string TABLE_ALIAS { get; } = "Jazigo AS JazigoCoreDR";

        /// <summary>
        /// Reads the current row into a new entity at the ordinals stored by buildIndex. If
        /// buildIndex never ran on this instance, every field is still 0, so each conversion reads
        /// column 0.
        /// </summary>
        public override Entity.Jazigo fill(SqlDataReader dr)
        {
            Entity.Jazigo __entity = new Entity.Jazigo();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Jardim__Ide = dr.toGuid(Jardim__Ide);
            __entity.Codigo = dr.toString(Codigo);
            __entity.Data_Construcao = dr.toDateTime(Data_Construcao);
            __entity.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            __entity.Valor = dr.toDecimal(Valor);
            __entity.Ocupantes = dr.toInt(Ocupantes);
            __entity.Construcao_Concluida = dr.toBool(Construcao_Concluida);
            __entity.Liberado_Para_Venda = dr.toBool(Liberado_Para_Venda);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// A joined read yields exactly what a plain read yields, with no related records filled
        /// in.
        /// </summary>
        public override Entity.Jazigo fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Overwrites all eleven ordinals for the given reader and passes alias unchanged to each
        /// getIndex call. It must run again before fill whenever the columns sit in other
        /// positions.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Jardim__Ide = SqlFunction.getIndex(() => this.Jardim__Ide, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => this.Codigo, dr, alias);
            this.Data_Construcao = SqlFunction.getIndex(() => this.Data_Construcao, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.Valor = SqlFunction.getIndex(() => this.Valor, dr, alias);
            this.Ocupantes = SqlFunction.getIndex(() => this.Ocupantes, dr, alias);
            this.Construcao_Concluida = SqlFunction.getIndex(() => this.Construcao_Concluida, dr, alias);
            this.Liberado_Para_Venda = SqlFunction.getIndex(() => this.Liberado_Para_Venda, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Jardim__Ide, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Data_Construcao, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Valor, alias)},
                {SqlField.get(() => Ocupantes, alias)},
                {SqlField.get(() => Construcao_Concluida, alias)},
                {SqlField.get(() => Liberado_Para_Venda, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
