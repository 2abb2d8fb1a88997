/*
 * Maps the Area_Impressao entity to and from its SQL table, following the same pattern as
 * AreaEntregaCoreDR. It supplies column, placeholder and assignment text plus typed parameters for
 * writing, and reads rows through ordinals that buildIndex caches in the int fields before fill
 * uses them. Here all six selected columns are also written, because no field is read-only. The
 * two date-filter properties also differ between the two classes.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class Area_ImpressaoCoreDR : DataRecord<Area_Impressao>
    {           
        /// <summary>
        /// Each int holds a column ordinal once buildIndex has run and is 0 before that. The
        /// lambdas elsewhere use the field only to name the column.
        /// </summary>
        public int Ide;
        public int Codigo;
        public int Nome;
        public int Status;
        public int Data_Alteracao;
        public int SaveWeb;

        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// Less-or-equal variant on Data_Alteracao, where AreaEntregaCoreDR uses the strict less
        /// variant on DataAlteracao.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessEqualOnlyField(() => Data_Alteracao); }

        /// <summary>
        /// The six parameters line up one to one with allInsert, allInsertValues and
        /// allUpdateValues. Codigo and Status are sent as Int, Nome as VarChar and Ide as
        /// UniqueIdentifier.
        /// </summary>
        public override SqlParameter[] getParameters(Area_Impressao obj)
        {
            var parametros = new[] {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar, obj.Nome),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
            };
            return parametros;
        }

        public override string allInsert()
        {
            // Keep this order identical to allInsertValues, since the two lists are paired
            // position by position in one insert.
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Data_Alteracao is assigned before Status, the reverse of the select list. This has no
        /// effect because each value is fetched by its cached ordinal, not by its position in the
        /// list. buildIndex must still run first on this reader.
        /// </summary>
        public override Area_Impressao fill(System.Data.SqlClient.SqlDataReader dr)
        {
            var entity = new Area_Impressao();
            entity.Ide = dr.toGuid(this.Ide);
            entity.Codigo = dr.toInt(this.Codigo);
            entity.Nome = dr.toString(this.Nome);
            entity.Data_Alteracao = dr.toDateTime(this.Data_Alteracao);
            entity.Status = dr.toInt(this.Status);
            entity.SaveWeb = dr.toBool(this.SaveWeb);
            return entity;
        }

        /// <summary>
        /// No joined table, so a join read gives the same six values as a plain read.
        /// </summary>
        public override Area_Impressao fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            var entity = this.fill(dr);
            return entity;
        }

        public override string TABLE_NAME { get; } = @"Area_Impressao";
        public override string TABLE_ALIAS { get; } = @"Area_Impressao AS Area_ImpressaoCoreDR";

        /// <summary>
        /// The cached ordinals reflect this reader's column layout only, so the instance must not
        /// be used to fill from a reader it was not indexed against.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            this.Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            this.Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => Status, dr, alias);
            this.SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        /// <summary>
        /// The alias reaches every column here and should equal the one passed to buildIndex for
        /// the same query.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
