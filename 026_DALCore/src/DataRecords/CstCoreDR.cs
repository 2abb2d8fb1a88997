/*
 * Maps Cst entities to and from the Cst SQL table by building column lists, parameter arrays and
 * row readers from one set of fields. Each int field names a column through the lambdas passed to
 * the Sql helpers. After buildIndex runs on a reader, each field also holds that column's ordinal
 * in the result set. fill then reads every value of a row at those stored ordinals, so buildIndex
 * or buildIndexJoin must run on the same reader before fill. The insert, update, select and
 * parameter lists all cover the same nine columns.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class CstCoreDR : DataRecord<Cst>
    {
        /// <summary>
        /// Holds the reader ordinal of the Ide column. Like the other int fields, it is 0 until
        /// buildIndex sets it, so filling before indexing would read every property from the first
        /// column.
        /// </summary>
        public int Ide;
        public int Codigo;
        public int Descricao;
        public int Tipo;
        public int ClasseImposto__Ide;
        public int DataAlteracao;
        public int Status;
        public int CstMov;
        public int SaveWeb;


        /// <summary>
        /// The primary key condition is an equality test on the Ide column alone.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Uses a less-than condition on DataAlteracao rather than the equality used for the key.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        public override string TABLE_NAME => "Cst";
        /// <summary>
        /// The table is aliased with the class name, CstCoreDR.
        /// </summary>
        public override string TABLE_ALIAS => "Cst AS CstCoreDR";

        public ClasseImpostoCoreDR ClasseImpostoDR = new ClasseImpostoCoreDR();

        

        /// <summary>
        /// Builds one parameter per column, in the same order as allInsert. The two id columns are
        /// typed UniqueIdentifier to match the toGuid reads in fill, and SaveWeb is typed Bit to
        /// match toBool.
        /// </summary>
        public override SqlParameter[] getParameters(Cst obj) =>
            new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), SqlDbType.VarChar, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), SqlDbType.VarChar, obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => ClasseImposto__Ide), SqlDbType.UniqueIdentifier, obj.ClasseImposto__Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => CstMov), SqlDbType.VarChar, obj.CstMov),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
            };

        /// <summary>
        /// This is the column list of an INSERT, which SQL pairs by position with allInsertValues,
        /// so both must keep the same nine-column order.
        /// </summary>
        public override string allInsert() =>
            $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Descricao)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => ClasseImposto__Ide)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => CstMov)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";

        public override string allInsertValues() =>
            $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Descricao)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => ClasseImposto__Ide)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => CstMov)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";

        /// <summary>
        /// The SET list of an UPDATE also assigns Ide, together with the eight data columns.
        /// </summary>
        public override string allUpdateValues() =>
            $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => ClasseImposto__Ide)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => CstMov)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";

        /// <summary>
        /// Builds a new Cst from the current row, converting each column at the ordinal its field
        /// holds.
        /// </summary>
        public override Cst fill(SqlDataReader dr)
        {
            Cst Cst = new Cst();

            Cst.Ide = dr.toGuid(Ide);
            Cst.Codigo = dr.toString(Codigo);
            Cst.Descricao = dr.toString(Descricao);
            Cst.Tipo = dr.toInt(Tipo);
            Cst.ClasseImposto__Ide = dr.toGuid(ClasseImposto__Ide);
            Cst.DataAlteracao = dr.toDateTime(DataAlteracao);
            Cst.Status = dr.toInt(Status);
            Cst.CstMov = dr.toString(CstMov);
            Cst.SaveWeb = dr.toBool(SaveWeb);

            return Cst;
        }

        /// <summary>
        /// A Cst row is read with no joined columns, so the join fill returns the same result as
        /// the plain fill.
        /// </summary>
        public override Cst fillJoin(SqlDataReader dr)
        {
            Cst Cst = fill(dr);

            return Cst;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            ClasseImposto__Ide = SqlFunction.getIndex(() => ClasseImposto__Ide, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            CstMov = SqlFunction.getIndex(() => CstMov, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        /// <summary>
        /// A joined read indexes the same nine columns as a plain read, under the given alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Builds the SELECT list with the optional alias. buildIndex later looks up these same
        /// columns on the resulting reader.
        /// </summary>
        public override string allFields(string alias = null) =>
            $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => ClasseImposto__Ide, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => CstMov, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
    }
}
