/*
 * Maps the UnidadeMedida table to UnidadeMedida entities, both for writing rows and for reading
 * them. Each public int field stands for one column. Its name, given through a lambda, feeds the
 * SQL column lists and parameter names, and its value holds that column's ordinal in the current
 * reader. buildIndex must run on a reader before fill, because fill reads every column by the
 * ordinals stored there. The save methods (getParameters, allInsert, allInsertValues,
 * allUpdateValues) cover seven of the eight columns and leave out Id.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
	public class UnidadeMedidaCoreDR : Databases.DataRecord<UnidadeMedida>
    {
        override public string TABLE_NAME { get; } = "UnidadeMedida";
        override public string TABLE_ALIAS { get; } = "UnidadeMedida AS UnidadeMedidaCoreDR";

        /// <summary>
        /// These fields hold reader ordinals, not entity values; until buildIndex runs each one is
        /// 0, so calling fill first would read every property from column 0.
        /// </summary>
        public int 
            Ide,
            Codigo,
            Nome,
            QtdeFracionada,
            DataAlteracao,
            Id,
            Status,
			SaveWeb;



	    /// <summary>
	    /// Rows are keyed on Ide alone, so updates and deletes that use PK match by that
	    /// uniqueidentifier.
	    /// </summary>
	    override public string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Gives the save path a DataAlteracao condition built with lessOnlyField, separate from
        /// the equality used for PK.
        /// </summary>
        override public string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        override public SqlParameter[] getParameters(UnidadeMedida obj)
        {
            // The array length must match the seven entries below; Id gets no parameter, so it is
            // never written by insert or update.
            SqlParameter[] parametersOut = new SqlParameter[7]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier , obj.Ide),
				SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.VarChar , obj.Codigo),
				SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar , obj.Nome),
				SqlDbParameter.create(SqlFilter.get(() => QtdeFracionada), System.Data.SqlDbType.Bit , obj.QtdeFracionada),
				SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime , obj.DataAlteracao),
				SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int , obj.Status),
				SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit , obj.SaveWeb)
			};

            return parametersOut;
        }

       

        /// <summary>
        /// The column list here pairs by position with allInsertValues, so the two must keep the
        /// same fields in the same order; for example, the third column Nome takes the third value.
        /// </summary>
        override public string allInsert()
        {
			return $@"
                    {SqlField.onlyField(()=> Ide)},
                    {SqlField.onlyField(()=> Codigo)},
                    {SqlField.onlyField(()=> Nome)},
                    {SqlField.onlyField(()=> QtdeFracionada)},
                    {SqlField.onlyField(()=> DataAlteracao)},
                    {SqlField.onlyField(()=> Status)},
                    {SqlField.onlyField(()=> SaveWeb)}
                    ";
        }

        override public string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => QtdeFracionada)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        /// <summary>
        /// Ide itself appears in the SET list, so an update writes the key back with the same
        /// parameter value it is matched on.
        /// </summary>
        override public string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => QtdeFracionada)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }


        /// <summary>
        /// Reads one row into a new entity through the ordinals from the last buildIndex call, so
        /// it must not be called before buildIndex has run on the same reader.
        /// </summary>
        override public UnidadeMedida fill(SqlDataReader dr)
        {
            UnidadeMedida obj = new UnidadeMedida();
			  obj.Ide = dr.toGuid(Ide);
			  obj.Codigo = dr.toString(Codigo);
			  obj.Nome = dr.toString(Nome);
			  obj.QtdeFracionada = dr.toBool(QtdeFracionada);
			  obj.DataAlteracao = dr.toDateTime(DataAlteracao);
			  // Id is read here and selected by allFields, but it never appears in the save
			  // methods.
			  obj.Id = dr.toInt(Id);
			  obj.Status = dr.toInt(Status);
			  obj.SaveWeb = dr.toBool(SaveWeb);


			return obj;
        }

        /// <summary>
        /// This table has no joined record, so the join read is the same as fill.
        /// </summary>
        override public UnidadeMedida fillJoin(SqlDataReader dr)
        {
            UnidadeMedida obj = fill(dr);


            return obj;
        }

        /// <summary>
        /// Resolves each column ordinal by field name and optional alias; the order of these calls
        /// does not matter because each field is looked up on its own.
        /// </summary>
        override public void buildIndex(SqlDataReader dr, string alias = null)
        {
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
			Nome = SqlFunction.getIndex(() => Nome, dr, alias);
			QtdeFracionada = SqlFunction.getIndex(() => QtdeFracionada, dr, alias);
			DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
			Id = SqlFunction.getIndex(() => Id, dr, alias);
			SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        override public void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        public UnidadeMedidaCoreDR() {}

        override public string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => QtdeFracionada, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
    }
}
