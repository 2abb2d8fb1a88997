/*
 * Maps NfeInutilizada entities to and from the NfeInutilizada table, with nine columns: the shared
 * Ide, Status, DataAlteracao and SaveWeb plus Modelo, Serie, NotaInicial, NotaFinal and
 * Justificativa. The DataRecord base gets its INSERT and UPDATE column lists, parameter set, key
 * filter and select list from here, and reads rows back through fill. Each int field names one
 * column by its member and, after buildIndex runs against a reader, holds that column's ordinal.
 * Because fill reads only through those ordinals, buildIndex must be called on a reader before any
 * fill on it.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class NfeInutilizadaCoreDR : Databases.DataRecord<NfeInutilizada>
    {

    /// <summary>
    /// Ordinals of the nine columns in the current reader, not their values; they default to 0 and
    /// only buildIndex sets them.
    /// </summary>
    public int Ide;
    public int Status;
    public int DataAlteracao;
    public int SaveWeb;
    public int Modelo;
    public int Serie;
    public int NotaInicial;
    public int NotaFinal;
    public int Justificativa;

        /// <summary>
        /// The key filter uses Ide alone, so the other eight columns play no part in picking the
        /// row.
        /// </summary>
        public override string PK => Databases.SqlRecords.SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// A less-than condition on DataAlteracao that the base class uses when saving.
        /// </summary>
        public override string DataAlteracaoForSave => Databases.SqlRecords.SqlFilter.lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// Builds the nine parameters from the entity; Modelo, Serie, NotaInicial and NotaFinal go
        /// as Int, Justificativa as VarChar and Ide as UniqueIdentifier, with names from
        /// SqlFilter.get so they line up with the placeholders in allInsertValues and
        /// allUpdateValues.
        /// </summary>
        public override SqlParameter[] getParameters(NfeInutilizada obj){
            SqlParameter[] parameters = {
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Status),System.Data.SqlDbType.Bit, obj.Status),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => DataAlteracao),System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => SaveWeb),System.Data.SqlDbType.Bit, obj.SaveWeb),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Modelo),System.Data.SqlDbType.Int, obj.Modelo),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Serie),System.Data.SqlDbType.Int, obj.Serie),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => NotaInicial),System.Data.SqlDbType.Int, obj.NotaInicial),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => NotaFinal),System.Data.SqlDbType.Int, obj.NotaFinal),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Justificativa),System.Data.SqlDbType.VarChar, obj.Justificativa)
            };
            return parameters;
        }
  
        /// <summary>
        /// INSERT column list in the same order as allInsertValues; adding a column means adding it
        /// to both at the same position, or values land in the wrong columns.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Ide) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Status) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => DataAlteracao) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => SaveWeb) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Modelo) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Serie) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => NotaInicial) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => NotaFinal) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Justificativa) +@"
                    ";
        }

        /// <summary>
        /// Placeholders for the INSERT, one per column, produced by the same helper that names the
        /// parameters in getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    "+ Databases.SqlRecords.SqlFilter.get(() => Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Status) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => DataAlteracao) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => SaveWeb) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Modelo) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Serie) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => NotaInicial) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => NotaFinal) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Justificativa) +@"
                    ";
        }
        
        /// <summary>
        /// SET list for an UPDATE covering all nine columns, Ide among them; each entry is an
        /// equality between a column and its parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Status) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => DataAlteracao) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => SaveWeb) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Modelo) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Serie) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => NotaInicial) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => NotaFinal) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Justificativa) +@"
                    ";
        }

        /// <summary>
        /// Fills a new entity from the current row using the ordinals from buildIndex; the four
        /// note-range fields are read as int and Justificativa as a string.
        /// </summary>
        override public NfeInutilizada fill(SqlDataReader dr)
        {
            NfeInutilizada item = new NfeInutilizada();
            item.Ide = dr.toGuid(Ide);
            item.Status = dr.toInt(Status);
            item.DataAlteracao = dr.toDateTime(DataAlteracao);
            item.SaveWeb = dr.toBool(SaveWeb);
            item.Modelo = dr.toInt(Modelo);
            item.Serie = dr.toInt(Serie);
            item.NotaInicial = dr.toInt(NotaInicial);
            item.NotaFinal = dr.toInt(NotaFinal);
            item.Justificativa = dr.toString(Justificativa);
            return item;
        }

        /// <summary>
        /// No joined tables belong to this record, so join results are read the same way as plain
        /// ones.
        /// </summary>
        override public NfeInutilizada fillJoin(SqlDataReader dr)
        {
            NfeInutilizada item = fill(dr);
            return item;
        }

        /// <summary>
        /// Resolves the ordinal of each of the nine columns in this reader, optionally under an
        /// alias, and keeps them for fill; a reader with a different select list needs it run
        /// again.
        /// </summary>
        override public void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = Databases.SqlRecords.SqlFunction.getIndex(() => Ide, dr, alias);
            this.Status = Databases.SqlRecords.SqlFunction.getIndex(() => Status, dr, alias);
            this.DataAlteracao = Databases.SqlRecords.SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.SaveWeb = Databases.SqlRecords.SqlFunction.getIndex(() => SaveWeb, dr, alias);
            this.Modelo = Databases.SqlRecords.SqlFunction.getIndex(() => Modelo, dr, alias);
            this.Serie = Databases.SqlRecords.SqlFunction.getIndex(() => Serie, dr, alias);
            this.NotaInicial = Databases.SqlRecords.SqlFunction.getIndex(() => NotaInicial, dr, alias);
            this.NotaFinal = Databases.SqlRecords.SqlFunction.getIndex(() => NotaFinal, dr, alias);
            this.Justificativa = Databases.SqlRecords.SqlFunction.getIndex(() => Justificativa, dr, alias);
        }

        /// <summary>
        /// Joins add no columns here, so the join ordinals are just the plain ones under the given
        /// alias.
        /// </summary>
        override public void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr,alias);
        }

        /// <summary>
        /// Select list of all nine columns, optionally under an alias; buildIndex should get the
        /// same alias so it finds the names selected here.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                    "+ Databases.SqlRecords.SqlField.get(() => Ide, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => Status, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => DataAlteracao, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => SaveWeb, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => Modelo, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => Serie, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => NotaInicial, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => NotaFinal, alias) +@",
                    "+ Databases.SqlRecords.SqlField.get(() => Justificativa, alias) +@"
                    ";
        }

        /// <summary>
        /// Table name used for statements on this record.
        /// </summary>
        public override string TABLE_NAME { get; } = "NfeInutilizada";

        /// <summary>
        /// Built with nameof, so it reads "NfeInutilizada AS NfeInutilizadaCoreDR" and follows any
        /// rename of the class.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "NfeInutilizada"+" AS "+nameof(NfeInutilizadaCoreDR);

    }
}
