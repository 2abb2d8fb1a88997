/*
 * Maps NfeInutilizada... no, MovimentoSorteio entities to and from the MovimentoSorteio table,
 * giving the DataRecord base its column lists, parameters and filters and turning result rows back
 * into entities. Each public int field stands for one column and, once buildIndex has run against
 * a reader, holds that column's ordinal, which fill then reads through. Every helper is handed the
 * same member as a lambda, so one field drives the column name, the parameter name and the ordinal
 * lookup alike. buildIndex therefore has to run on a reader before fill is used on it.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class MovimentoSorteioCoreDR : Databases.DataRecord<MovimentoSorteio>
    {

    /// <summary>
    /// These hold column ordinals, not values; each stays 0 until buildIndex sets it, so calling
    /// fill first would read ordinal 0 for every column.
    /// </summary>
    public int Ide;
    public int Sorteio__Ide;
    public int Movimento__Ide;
    public int Status;
    public int DataAlteracao;
    public int SaveWeb;

        /// <summary>
        /// Identifies a row by Ide alone, through an equality filter on that column.
        /// </summary>
        public override string PK => Databases.SqlRecords.SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Exposed to the base class as a less-than condition on DataAlteracao, for use when
        /// saving.
        /// </summary>
        public override string DataAlteracaoForSave => Databases.SqlRecords.SqlFilter.lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// One parameter per column, named by the same SqlFilter.get helper that allInsertValues
        /// uses, so each placeholder there gets a value here; the three Ide columns go as
        /// UniqueIdentifier and SaveWeb as Bit.
        /// </summary>
        public override SqlParameter[] getParameters(MovimentoSorteio obj){
            SqlParameter[] parameters = {
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Sorteio__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Sorteio__Ide),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Movimento__Ide),System.Data.SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => Status),System.Data.SqlDbType.Int, obj.Status),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => DataAlteracao),System.Data.SqlDbType.DateTime, obj.DataAlteracao),
                    Databases.SqlRecords.SqlDbParameter.create(Databases.SqlRecords.SqlFilter.get(() => SaveWeb),System.Data.SqlDbType.Bit, obj.SaveWeb)
            };
            return parameters;
        }
  
        /// <summary>
        /// Column list for an INSERT; SQL pairs columns with values by position, so this order must
        /// match allInsertValues.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Ide) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Sorteio__Ide) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Movimento__Ide) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => Status) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => DataAlteracao) +@",
                    "+ Databases.SqlRecords.SqlField.onlyField(() => SaveWeb) +@"
                    ";
        }

        public override string allInsertValues()
        {
            return @"
                    "+ Databases.SqlRecords.SqlFilter.get(() => Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Sorteio__Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Movimento__Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => Status) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => DataAlteracao) +@",
                    "+ Databases.SqlRecords.SqlFilter.get(() => SaveWeb) +@"
                    ";
        }
        
        /// <summary>
        /// SET list for an UPDATE, pairing each of the six columns with its parameter; Ide is
        /// included as well.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Sorteio__Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Movimento__Ide) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => Status) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => DataAlteracao) +@",
                    "+ Databases.SqlRecords.SqlFilter.equalOnlyField(() => SaveWeb) +@"
                    ";
        }

        /// <summary>
        /// Builds a new entity from the current row through the ordinals set by buildIndex; the
        /// Util.Extensions readers convert each column to Guid, int, DateTime or bool.
        /// </summary>
        override public MovimentoSorteio fill(SqlDataReader dr)
        {
            MovimentoSorteio item = new MovimentoSorteio();
            item.Ide = dr.toGuid(Ide);
            item.Sorteio__Ide = dr.toGuid(Sorteio__Ide);
            item.Movimento__Ide = dr.toGuid(Movimento__Ide);
            item.Status = dr.toInt(Status);
            item.DataAlteracao = dr.toDateTime(DataAlteracao);
            item.SaveWeb = dr.toBool(SaveWeb);
            return item;
        }

        /// <summary>
        /// No joined tables are read for this record, so a join row is filled just like a plain
        /// one.
        /// </summary>
        override public MovimentoSorteio fillJoin(SqlDataReader dr)
        {
            MovimentoSorteio item = fill(dr);
            return item;
        }

        /// <summary>
        /// Looks up each column's ordinal in this reader, optionally under an alias, and stores it
        /// for fill; ordinals depend on the reader's select list, so run it for each new reader.
        /// </summary>
        override public void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = Databases.SqlRecords.SqlFunction.getIndex(() => Ide, dr, alias);
            this.Sorteio__Ide = Databases.SqlRecords.SqlFunction.getIndex(() => Sorteio__Ide, dr, alias);
            this.Movimento__Ide = Databases.SqlRecords.SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            this.Status = Databases.SqlRecords.SqlFunction.getIndex(() => Status, dr, alias);
            this.DataAlteracao = Databases.SqlRecords.SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            this.SaveWeb = Databases.SqlRecords.SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        override public void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr,alias);
        }

        /// <summary>
        /// Select list of all six columns; the alias passed here should be the one given to
        /// buildIndex, so the lookup finds the names selected.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                "+ Databases.SqlRecords.SqlField.get(() => Ide, alias) +@",
                "+ Databases.SqlRecords.SqlField.get(() => Sorteio__Ide, alias) +@",
                "+ Databases.SqlRecords.SqlField.get(() => Movimento__Ide, alias) +@",
                "+ Databases.SqlRecords.SqlField.get(() => Status, alias) +@",
                "+ Databases.SqlRecords.SqlField.get(() => DataAlteracao, alias) +@",
                "+ Databases.SqlRecords.SqlField.get(() => SaveWeb, alias) +@"
                ";
        }

        public override string TABLE_NAME { get; } = "MovimentoSorteio";

        /// <summary>
        /// Alias comes from the class name via nameof, giving "MovimentoSorteio AS
        /// MovimentoSorteioCoreDR"; renaming the class changes it in every query that uses it.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "MovimentoSorteio"+" AS "+nameof(MovimentoSorteioCoreDR);

    }
}
