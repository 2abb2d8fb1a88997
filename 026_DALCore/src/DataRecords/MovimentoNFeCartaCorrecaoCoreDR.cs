/*
 * Maps MovimentoNFeCartaCorrecao rows to and from Entity.MovimentoNFeCartaCorrecao: a Guid key
 * Ide, the Guid MovimentoNFe__Ide, the int SequenciaCartaCorrecao, two dates, the Texto and Xml
 * strings, and Status. allFields, buildIndex and fill make up the read path, and fill depends on
 * the ordinals buildIndex stores in the int fields. getParameters, allInsert, allInsertValues and
 * allUpdateValues make up the write path, all built from the same field lambdas so names and
 * positions line up.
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
    /// Maps the MovimentoNFeCartaCorrecao table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class MovimentoNFeCartaCorrecaoCoreDR : DataRecord<Entity.MovimentoNFeCartaCorrecao>
    {
        /// <summary>
        /// This record has no Id ordinal, so unlike the other records here every column it reads is
        /// also written.
        /// </summary>
        public int Ide;
        public int MovimentoNFe__Ide;
        public int SequenciaCartaCorrecao;
        /// <summary>
        /// Data and DataAlteracao are separate DateTime columns, and both are written and read.
        /// </summary>
        public int Data;
        public int Texto;
        /// <summary>
        /// Texto and Xml are both VarChar parameters read back with toString.
        /// </summary>
        public int Xml;
        public int DataAlteracao;
        public int Status;

        /// <summary>
        /// The key condition uses Ide alone, in the equalOnlyField form that allUpdateValues also
        /// uses.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Eight parameters, one per column, named with SqlFilter.get to match the placeholders in
        /// allInsertValues. SequenciaCartaCorrecao and Status are Int, Ide and MovimentoNFe__Ide
        /// are UniqueIdentifier.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MovimentoNFeCartaCorrecao obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => MovimentoNFe__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoNFe__Ide),
            SqlDbParameter.create(SqlFilter.get(() => SequenciaCartaCorrecao), SqlDbType.Int, obj.SequenciaCartaCorrecao),
            SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
            SqlDbParameter.create(SqlFilter.get(() => Texto), SqlDbType.VarChar, obj.Texto),
            SqlDbParameter.create(SqlFilter.get(() => Xml), SqlDbType.VarChar, obj.Xml),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// SQL pairs this column list by position with allInsertValues, so both must list the eight
        /// fields in the same order.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => MovimentoNFe__Ide)},
                    {SqlField.onlyField(() => SequenciaCartaCorrecao)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Texto)},
                    {SqlField.onlyField(() => Xml)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => MovimentoNFe__Ide)},
                    {SqlFilter.get(() => SequenciaCartaCorrecao)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Texto)},
                    {SqlFilter.get(() => Xml)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// The SET list includes Ide itself alongside the other seven columns.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => MovimentoNFe__Ide)},
                    {SqlFilter.equalOnlyField(() => SequenciaCartaCorrecao)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Texto)},
                    {SqlFilter.equalOnlyField(() => Xml)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        public override string TABLE_NAME { get; } = "MovimentoNFeCartaCorrecao";
        public override string TABLE_ALIAS { get; } = "MovimentoNFeCartaCorrecao AS MovimentoNFeCartaCorrecaoCoreDR";

        /// <summary>
        /// Builds a new entity from the reader's current row through the ordinals set by
        /// buildIndex. With no buildIndex call every field is still 0 and would read the first
        /// column.
        /// </summary>
        public override Entity.MovimentoNFeCartaCorrecao fill(SqlDataReader dr)
        {
            Entity.MovimentoNFeCartaCorrecao __entity = new Entity.MovimentoNFeCartaCorrecao();
            __entity.Ide = dr.toGuid(Ide);
            __entity.MovimentoNFe__Ide = dr.toGuid(MovimentoNFe__Ide);
            __entity.SequenciaCartaCorrecao = dr.toInt(SequenciaCartaCorrecao);
            __entity.Data = dr.toDateTime(Data);
            __entity.Texto = dr.toString(Texto);
            __entity.Xml = dr.toString(Xml);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        public override Entity.MovimentoNFeCartaCorrecao fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Replaces all eight ordinals, passing the alias on to getIndex as allFields passes it to
        /// SqlField.get.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.MovimentoNFe__Ide = SqlFunction.getIndex(() => this.MovimentoNFe__Ide, dr, alias);
            this.SequenciaCartaCorrecao = SqlFunction.getIndex(() => this.SequenciaCartaCorrecao, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Texto = SqlFunction.getIndex(() => this.Texto, dr, alias);
            this.Xml = SqlFunction.getIndex(() => this.Xml, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// SELECT list of the same eight columns the write lists use, since this table has no extra
        /// read-only column.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => MovimentoNFe__Ide, alias)},
                {SqlField.get(() => SequenciaCartaCorrecao, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Texto, alias)},
                {SqlField.get(() => Xml, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
