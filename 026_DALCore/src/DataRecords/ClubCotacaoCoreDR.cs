/*
 * Maps ClubCotacao entities to and from the ClubCotacao table by overriding the DataRecord members
 * for select lists, insert and update fragments, parameters and row reading. Each int field holds
 * no entity data. Its lambda in each Sql helper call refers to one column, and after buildIndex
 * the field stores that column's ordinal in the current reader. A read therefore needs buildIndex
 * or buildIndexJoin on a reader before fill turns rows into ClubCotacao objects. Writes pair
 * getParameters with allInsert, allInsertValues or allUpdateValues, which list the same ten
 * columns in the same order.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class ClubCotacaoCoreDR : DataRecord<ClubCotacao>
    {
        /// <summary>
        /// Column ordinals. They are all 0 until buildIndex runs, and fill reads each column
        /// through its field, so ordinals left from another reader would read the wrong columns.
        /// </summary>
        public int Ide;
        public int Filial__Codigo;
        public int TermoPagamento;
        public int CotacaoPublica;
        public int IdClub;
        public int Movimento__Ide;
        public int DataAlteracao;
        public int Status;
        public int StatusClub;
        public int SaveWeb;

        /// <summary>
        /// Key condition on Ide, built the same way as each entry of allUpdateValues.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        public override string TABLE_NAME { get; } = "ClubCotacao";
        /// <summary>
        /// Unlike TABLE_NAME, names the table with the class name as its alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ClubCotacao AS ClubCotacaoCoreDR";


        public override SqlParameter[] getParameters(ClubCotacao obj)
        {
            // One parameter per column, in the same order as allInsert. Each name comes from the
            // same SqlFilter.get call that allInsertValues emits, so placeholders and parameters
            // match by name. SQL types follow the entity values rather than these int fields: Ide
            // goes as UniqueIdentifier and TermoPagamento as VarChar.
            SqlParameter[] pars = {
                SqlDbParameter.create(SqlFilter.get(()=>Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Ide), 
                SqlDbParameter.create(SqlFilter.get(()=>Filial__Codigo),System.Data.SqlDbType.Int, obj.Filial__Codigo), 
                SqlDbParameter.create(SqlFilter.get(()=>TermoPagamento),System.Data.SqlDbType.VarChar, obj.TermoPagamento), 
                SqlDbParameter.create(SqlFilter.get(()=>CotacaoPublica),System.Data.SqlDbType.Bit, obj.CotacaoPublica), 
                SqlDbParameter.create(SqlFilter.get(()=>IdClub),System.Data.SqlDbType.Int, obj.IdClub), 
                SqlDbParameter.create(SqlFilter.get(()=>Movimento__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Movimento__Ide), 
                SqlDbParameter.create(SqlFilter.get(()=>DataAlteracao),System.Data.SqlDbType.DateTime, obj.DataAlteracao), 
                SqlDbParameter.create(SqlFilter.get(()=>Status),System.Data.SqlDbType.Int, obj.Status), 
                SqlDbParameter.create(SqlFilter.get(()=>StatusClub),System.Data.SqlDbType.Int, obj.StatusClub), 
                SqlDbParameter.create(SqlFilter.get(()=>SaveWeb),System.Data.SqlDbType.Bit, obj.SaveWeb) 
            };
            return pars;
        }
        /// <summary>
        /// Column list for an INSERT. Its order must match allInsertValues because columns and
        /// placeholders pair by position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => TermoPagamento)},
                    {SqlField.onlyField(() => CotacaoPublica)},
                    {SqlField.onlyField(() => IdClub)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => StatusClub)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => TermoPagamento)},
                    {SqlFilter.get(() => CotacaoPublica)},
                    {SqlFilter.get(() => IdClub)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => StatusClub)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// SET list for an UPDATE, with one column-equals-placeholder entry for every column, Ide
        /// included. The values come from getParameters.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => TermoPagamento)},
                    {SqlFilter.equalOnlyField(() => CotacaoPublica)},
                    {SqlFilter.equalOnlyField(() => IdClub)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => StatusClub)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Builds one entity from the current row, reading each column at the ordinal buildIndex
        /// stored. For example, if buildIndex found Status at ordinal 7, dr.toInt(Status) reads
        /// column 7.
        /// </summary>
        public override ClubCotacao fill(SqlDataReader dr)
        {
            var obj = new ClubCotacao();
            obj.Ide = dr.toGuid(Ide);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.TermoPagamento = dr.toString(TermoPagamento);
            obj.CotacaoPublica = dr.toBool(CotacaoPublica);
            obj.IdClub = dr.toInt(IdClub);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.StatusClub = dr.toInt(StatusClub);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// No other tables are mapped, so a join row is read exactly like a plain row.
        /// </summary>
        public override ClubCotacao fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }
        /// <summary>
        /// Looks up each column's position in dr, passing alias to every lookup, and overwrites the
        /// ordinal fields. Call it once per reader before fill, because every row shares these
        /// fields.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            TermoPagamento = SqlFunction.getIndex(() => TermoPagamento, dr, alias);
            CotacaoPublica = SqlFunction.getIndex(() => CotacaoPublica, dr, alias);
            IdClub = SqlFunction.getIndex(() => IdClub, dr, alias);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            StatusClub = SqlFunction.getIndex(() => StatusClub, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// Same as buildIndex, since there are no joined records to index.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of all ten columns, with alias passed to each. For a read, buildIndex looks
        /// up these same columns in the reader, with the same alias argument.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => TermoPagamento, alias)},
                {SqlField.get(() => CotacaoPublica, alias)},
                {SqlField.get(() => IdClub, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => StatusClub, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

    }
}
