/*
 * Maps ClasseImpostoOperacaoUf entities to and from the ClasseImpostoOperacaoUf table through the
 * DataRecord base. The int fields are shared state: buildIndex stores column positions found in a
 * reader, and fill later passes those positions to the reader's conversion calls. So buildIndex
 * must run on a reader before fill reads its rows. The write side builds parameters, a column
 * list, a value list and SET pairs from the same field expressions. Id is read back but never
 * written.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class ClasseImpostoOperacaoUfCoreDR : DataRecord<ClasseImpostoOperacaoUf>
    {
        /// <summary>
        /// Each field holds a column position, not a value. buildIndex assigns it and fill consumes
        /// it. The lambda naming the field also gives the SQL helpers the name they work with.
        /// </summary>
        public int ClasseImpostoOperacao__Ide;
        public int Uf;
        public int DataAlteracao;
        public int Status;
        public int Ide;
        public int Id;
        public int SaveWeb;

        /// <summary>
        /// The primary-key condition is built from Ide, not from the integer Id.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string TABLE_NAME => "ClasseImpostoOperacaoUf";
        public override string TABLE_ALIAS => "ClasseImpostoOperacaoUf AS ClasseImpostoOperacaoUfCoreDR";
        /// <summary>
        /// Builds a less-than condition on DataAlteracao with SqlFilter.lessOnlyField.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);
        /// <summary>
        /// Gives one typed parameter for each written column, six in all. Id has no parameter,
        /// which matches its absence from the insert and update lists.
        /// </summary>
        public override SqlParameter[] getParameters(ClasseImpostoOperacaoUf obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => ClasseImpostoOperacao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ClasseImpostoOperacao__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Uf), System.Data.SqlDbType.VarChar, obj.Uf),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
        };

        /// <summary>
        /// This list and allInsertValues are paired by position. The six entries must keep the same
        /// order in both, or a value goes into the wrong column.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => ClasseImpostoOperacao__Ide)},
                    {SqlField.onlyField(() => Uf)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => ClasseImpostoOperacao__Ide)},
                    {SqlFilter.get(() => Uf)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";

        /// <summary>
        /// Builds the SET pairs for all six written columns, Ide included. Id is left out.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => ClasseImpostoOperacao__Ide)},
                    {SqlFilter.equalOnlyField(() => Uf)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";

        /// <summary>
        /// If buildIndex has not run, every field is still 0, and each conversion call gets
        /// position 0.
        /// </summary>
        public override ClasseImpostoOperacaoUf fill(SqlDataReader dr) => new ClasseImpostoOperacaoUf()
        {
            ClasseImpostoOperacao__Ide = dr.toGuid(ClasseImpostoOperacao__Ide),
            Uf = dr.toString(Uf),
            DataAlteracao = dr.toDateTime(DataAlteracao),
            Status = dr.toInt(Status),
            Ide = dr.toGuid(Ide),
            Id = dr.toInt(Id),
            SaveWeb = dr.toBool(SaveWeb),
        };

        /// <summary>
        /// There is no joined record here, so the join path reads the same columns as fill.
        /// </summary>
        public override ClasseImpostoOperacaoUf fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// The alias is passed through so positions can be found for columns selected under an
        /// alias.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            ClasseImpostoOperacao__Ide = SqlFunction.getIndex(() => ClasseImpostoOperacao__Ide, dr, alias);
            Uf = SqlFunction.getIndex(() => Uf, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Lists seven columns, Id included, so selects return Id even though inserts and updates
        /// never set it.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => ClasseImpostoOperacao__Ide, alias)},
                {SqlField.get(() => Uf, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
    }
}
