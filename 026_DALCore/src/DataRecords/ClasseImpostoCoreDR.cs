/*
 * Maps rows of the ClasseImposto table to ClasseImposto entities and back, by handing SQL text
 * fragments and parameters to the DataRecord base. Each int field stands for a column and, once
 * buildIndex has run against a reader, holds that column's ordinal in it. The select list from
 * allFields, the ordinals from buildIndex and the reads in fill must share one alias to line up.
 * Writes combine allInsert, allInsertValues and allUpdateValues with getParameters, whose
 * parameter names come from the same SqlFilter.get calls that produce the value placeholders.
 */
namespace DALCore.DataRecords
{
    using System;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using static Util.Extensions.SqlDataReaderExtension;

    /// <summary>
    /// Estrutura da tabela [ClasseImposto].
    /// </summary>
    public class ClasseImpostoCoreDR : DataRecord<ClasseImposto>
    {
        /// <summary>
        /// Coluna UniqueIdentifier: Ide.
        /// </summary>
        public int Ide;

        /// <summary>
        /// Coluna Int: Id.
        /// </summary>
        public int Id;

        /// <summary>
        /// Coluna Int: Codigo.
        /// </summary>
        public int Codigo;

        /// <summary>
        /// Coluna VarChar: Nome.
        /// </summary>
        public int Nome;

        /// <summary>
        /// Coluna DateTime: DataAlteracao.
        /// </summary>
        public int DataAlteracao;

        /// <summary>
        /// Coluna Int: Status.
        /// </summary>
        public int Status;

        /// <summary>
        /// Coluna Bit: SaveWeb.
        /// </summary>
        public int SaveWeb;

        public override string TABLE_NAME => "ClasseImposto";

        public override string TABLE_ALIAS => "ClasseImposto AS ClasseImpostoCoreDR";

        public override string PK
        {
            get
            {
                 // The row key is Ide alone, rendered as an equality test on that column.
                 return SqlFilter.equalOnlyField(() => Ide);
            }
        }
            
        public override string DataAlteracaoForSave
        {
            get
            {
                 // Unlike the key, this renders a less-than comparison on DataAlteracao rather
                 // than an equality.
                 return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }

        /// <summary>
        /// Builds one parameter per written column. Id has none here: it is read by allFields and
        /// fill but is neither inserted nor updated. The SqlDbType given to each one must suit the
        /// entity value, for example a Guid for Ide.
        /// </summary>
        public override SqlParameter[] getParameters(ClasseImposto obj)
        {
           SqlParameter[] parameters = new SqlParameter[]
           {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
           };
           return parameters;
        }

        /// <summary>
        /// Column list for an INSERT. Its order must match allInsertValues position by position, or
        /// each value lands in the wrong column.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(()=> Ide)},
                    {SqlFilter.get(()=> Codigo)},
                    {SqlFilter.get(()=> Nome)},
                    {SqlFilter.get(()=> DataAlteracao)},
                    {SqlFilter.get(()=> Status)},
                    {SqlFilter.get(()=> SaveWeb)}
                    ";
        }

        /// <summary>
        /// SET list for an UPDATE. It includes Ide, so the key column is also assigned from its own
        /// parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        public override ClasseImposto fill(SqlDataReader dr)
        {
            // Each read uses the ordinal held in the matching field, so buildIndex must have run
            // on this reader first. Left at their default of zero, every field would point at the
            // first column.
            ClasseImposto obj = new ClasseImposto();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Codigo = dr.toInt(Codigo);
            obj.Codigo = dr.toInt(Codigo);
            obj.Nome = dr.toString(Nome);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        public override ClasseImposto fillJoin(SqlDataReader dr)
        {
            // The join path adds nothing: no related records are loaded, so the result equals that
            // of fill.
            ClasseImposto obj = fill(dr);
            return obj;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The alias must be the one given to allFields for the same query, so that each lookup
            // finds the column under the name it was selected with.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Id is included here for reading even though the write methods leave it out.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
