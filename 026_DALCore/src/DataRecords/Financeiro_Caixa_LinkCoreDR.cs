/*
 * Maps Financeiro_Caixa_Link rows to and from SQL Server for the DataRecord base. The int fields
 * do two jobs: their names, read through lambdas, give the column and parameter names in every SQL
 * fragment, and their values hold reader column ordinals. buildIndex must run on a reader before
 * fill, because fill reads each column by the ordinal stored in the matching field. Id is
 * selected, indexed and filled, but it is left out of the insert, update and parameter lists.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class Financeiro_Caixa_LinkCoreDR : DataRecord<Financeiro_Caixa_Link>
    {
        /// <summary>
        /// Each field's value is a column ordinal set by buildIndex; until then it is 0, so fill
        /// would read column 0 for every field.
        /// </summary>
        public int Ide, Ide_Filho, Ide_Pai, Id, DataAlteracao, Status, SaveWeb;

        #region dados do DataRecord

        /// <summary>
        /// Key filter on Ide, built from the Ide field's name by SqlFilter.equalOnlyField.
        /// </summary>
        public override string PK
        {
            get { return SqlFilter.equalOnlyField(() => Ide); }
        }

        /// <summary>
        /// Built with SqlFilter.lessOnlyField on DataAlteracao, the comparison the base class uses
        /// when saving.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get { return SqlFilter.lessOnlyField(() => DataAlteracao); }
        }

        /// <summary>
        /// Each parameter name comes from SqlFilter.get on the same field, so it lines up with the
        /// placeholders in allInsertValues. Guids go as UniqueIdentifier and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(Financeiro_Caixa_Link obj)
        {
            SqlParameter[] parameters = {
                SqlDbParameter.create(SqlFilter.get(()=>Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
SqlDbParameter.create(SqlFilter.get(()=>Ide_Filho), System.Data.SqlDbType.UniqueIdentifier, obj.Ide_Filho),
SqlDbParameter.create(SqlFilter.get(()=>Ide_Pai), System.Data.SqlDbType.UniqueIdentifier, obj.Ide_Pai),
SqlDbParameter.create(SqlFilter.get(()=>DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
SqlDbParameter.create(SqlFilter.get(()=>Status), System.Data.SqlDbType.Int, obj.Status),
SqlDbParameter.create(SqlFilter.get(()=>SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
            };

            return parameters;
        }

        public override string TABLE_NAME
        {
            get { return "Financeiro_Caixa_Link"; }
        }
        public override string TABLE_ALIAS
        {
            // Aliases the table with the class name, so column references can be qualified with
            // it.
            get { return "Financeiro_Caixa_Link AS Financeiro_Caixa_LinkCoreDR"; }
        }

        /// <summary>
        /// The order must match allInsertValues item for item, because INSERT pairs columns and
        /// values by position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Ide_Filho)},
                    {SqlField.onlyField(() => Ide_Pai)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Ide_Filho)},
                    {SqlFilter.get(() => Ide_Pai)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// The update also sets Ide, the column PK filters on, to its parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Ide_Filho)},
                    {SqlFilter.equalOnlyField(() => Ide_Pai)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Reads by ordinal, so a reader whose columns differ from the last buildIndex call yields
        /// values from the wrong columns.
        /// </summary>
        public override Financeiro_Caixa_Link fill(SqlDataReader dr)
        {
            Financeiro_Caixa_Link obj = new Financeiro_Caixa_Link();
            obj.Ide = dr.toGuid(Ide);
            obj.Ide_Filho = dr.toGuid(Ide_Filho);
            obj.Ide_Pai = dr.toGuid(Ide_Pai);
            obj.Id = dr.toInt(Id);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        /// <summary>
        /// No joined tables, so a join row is filled like a plain one.
        /// </summary>
        public override Financeiro_Caixa_Link fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Each field name is looked up in the reader's columns, with alias when one is given, and
        /// the ordinal is stored back in that field.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Ide_Filho = SqlFunction.getIndex(() => Ide_Filho, dr, alias);
            Ide_Pai = SqlFunction.getIndex(() => Ide_Pai, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Lists Id as well, so a select returns every column that fill reads.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Ide_Filho, alias)},
                {SqlField.get(() => Ide_Pai, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

        #endregion dados do DataRecord
    }
}
