/*
 * Maps promotional campaign rows to CampanhaPromocional objects and back, supplying the column
 * lists, parameter array and reader ordinals that the generic DataRecord base works with. The int
 * fields serve two purposes: each is handed to the base helpers as a lambda to identify a column,
 * and buildIndex stores in it the ordinal that fill later reads. A caller must therefore run
 * buildIndex, or buildIndexJoin, on a reader before calling fill, or fillJoin, on its rows. The
 * join variants extend the same row with the columns of the linked Classe through the ClasseDR
 * instance.
 */
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlDbParameter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using Util.Extensions;
using System.Linq.Expressions;

namespace DALCore.DataRecords
{
    public class CampanhaPromocionalCoreDR : DataRecord<CampanhaPromocional>
    {
        public override string TABLE_NAME { get; } = "CampanhaPromocional";
        /// <summary>
        /// Same table as TABLE_NAME with an AS clause added, for queries that need to qualify its
        /// columns.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "CampanhaPromocional AS CampanhaPromocionalCoreDR";            

        /// <summary>
        /// Child record used only by the join methods. It keeps its own set of ordinals, apart from
        /// this record's, so both sets of columns can be read from one row.
        /// </summary>
        public ClasseCoreDR ClasseDR = new ClasseCoreDR();

        #region Indexs
        /// <summary>
        /// Each field holds the reader ordinal for its column once buildIndex has run. Until then
        /// every field is 0, so fill would read column 0 for every property.
        /// </summary>
        public int Ide;
        public int Id;
        public int Sequencia;
        public int Nome;
        public int TipoPromocao;
        public int Tipo;
        public int Classe__Ide;
        public int DataIn;
        public int DataFn;
        public int DataAlteracao;
        public int Status;
        public int Encerrado;       

        #endregion

        /* ***** PK ***** */
        public override string PK
        {
            get
            {
                // The key condition uses Ide alone, the uniqueidentifier column that getParameters
                // fills from obj.Ide.
                return equalOnlyField(() => Ide);
            }
        }
        /* *** DataAlteracao For Save *** */
        public override string DataAlteracaoForSave
        {
            get
            {
                // Condition on DataAlteracao built by lessOnlyField, exposed separately from PK so
                // the save path can combine it with the key.
                return lessOnlyField(() => DataAlteracao);
            }
        }

        /* *** Parameters All***************************************************************************************** */
        public override SqlParameter[] getParameters(CampanhaPromocional obj)
        {
            // One parameter per mapped column, in the same order as the column lists. DataIn and
            // DataFn take their values from the two ends of obj.Periodo rather than from separate
            // properties, and Ide and Classe__Ide are sent as uniqueidentifier.
            return new SqlParameter[]
            {
                create(get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                create(get(() => Sequencia), SqlDbType.Int, obj.Sequencia),
                create(get(() => Nome), SqlDbType.VarChar, obj.Nome),
                create(get(() => TipoPromocao), SqlDbType.Int, obj.TipoPromocao),
                create(get(() => Tipo), SqlDbType.Int, obj.Tipo),
                create(get(() => Classe__Ide), SqlDbType.UniqueIdentifier, obj.Classe__Ide),
                create(get(() => DataIn), SqlDbType.DateTime, obj.Periodo.StartDate),
                create(get(() => DataFn), SqlDbType.DateTime, obj.Periodo.EndDate),
                create(get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                create(get(() => Status), SqlDbType.Int, obj.Status),
                create(get(() => Encerrado), SqlDbType.Bit, obj.Encerrado)
               
            };
        }

        /* *** allInsert***************************************************************************************** */
        public override string allInsert()
        {
            // Column list for insertion. Its order matches allInsertValues entry by entry, so a
            // new column must go at the same position here, in allInsertValues, getParameters,
            // allUpdateValues and allFields.
            return $@"
                    {onlyField(() => Ide)},
                    {onlyField(() => Sequencia)},
                    {onlyField(() => Nome)},
                    {onlyField(() => TipoPromocao)},
                    {onlyField(() => Tipo)},
                    {onlyField(() => Classe__Ide)},
                    {onlyField(() => DataIn)},
                    {onlyField(() => DataFn)},
                    {onlyField(() => DataAlteracao)},
                    {onlyField(() => Status)},
                    {onlyField(() => Encerrado)}
                    ";
        }

        /* *** allInsertValues ***************************************************************************************** */
        public override string allInsertValues()
        {
            // Uses the same get call that names the parameters in getParameters, so each entry
            // here lines up with one parameter there.
            return $@"
                    {get(() => Ide)},
                    {get(() => Sequencia)},
                    {get(() => Nome)},
                    {get(() => TipoPromocao)},
                    {get(() => Tipo)},
                    {get(() => Classe__Ide)},
                    {get(() => DataIn)},
                    {get(() => DataFn)},
                    {get(() => DataAlteracao)},
                    {get(() => Status)},
                    {get(() => Encerrado)}
                    ";
        }

        /* *** allUpdateValues ***************************************************************************************** */
        public override string allUpdateValues()
        {
            // Includes Ide along with the other ten columns, so a column added to the mapping must
            // be added here as well.
            return $@"
                    {equalOnlyField(() => Ide)},
                    {equalOnlyField(() => Sequencia)},
                    {equalOnlyField(() => Nome)},
                    {equalOnlyField(() => TipoPromocao)},
                    {equalOnlyField(() => Tipo)},
                    {equalOnlyField(() => Classe__Ide)},
                    {equalOnlyField(() => DataIn)},
                    {equalOnlyField(() => DataFn)},
                    {equalOnlyField(() => DataAlteracao)},
                    {equalOnlyField(() => Status)},
                    {equalOnlyField(() => Encerrado)}
                    ";
        }

        /* ********** Fill ***************************************************** */
        public override CampanhaPromocional fill(SqlDataReader dr)
        {
            // Builds a fresh object from the current row, using the ordinals that buildIndex
            // stored.
            var obj = new CampanhaPromocional();
            obj.Ide = dr.toGuid(this.Ide);
            obj.Sequencia = dr.toInt(this.Sequencia);
            obj.Nome = dr.toString(this.Nome);
            obj.TipoPromocao = dr.toInt(this.TipoPromocao);
            obj.Tipo = dr.toInt(this.Tipo);
            obj.Classe__Ide = dr.toGuid(this.Classe__Ide);
            // Writes into obj.Periodo, so the CampanhaPromocional constructor must already have
            // created Periodo. DataIn becomes its start and DataFn its end.
            obj.Periodo.StartDate = dr.toDateTime(this.DataIn);
            obj.Periodo.EndDate = dr.toDateTime(this.DataFn);
            obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            obj.Status = dr.toInt(this.Status);
            obj.Encerrado = dr.toBool(this.Encerrado);
            return obj;
        }
        /// <summary>
        /// Reads this record's columns first, then the Classe columns from the same row. That
        /// second step needs the ClasseDR ordinals, which buildIndexJoin sets beforehand.
        /// </summary>
        public override CampanhaPromocional fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
         
            obj.Classe = ClasseDR.fill(dr);
         
            return obj;
        }

        /* ********** buildIndex ***************************************************** */
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The alias is passed unchanged to every lookup. It should be the same alias given to
            // allFields, so the ordinals match the selected columns.
            Ide = getIndex(() => Ide, dr, alias);
            Sequencia = getIndex(() => Sequencia, dr, alias);
            Nome = getIndex(() => Nome, dr, alias);
            TipoPromocao = getIndex(() => TipoPromocao, dr, alias);
            Tipo = getIndex(() => Tipo, dr, alias);
            Classe__Ide = getIndex(() => Classe__Ide, dr, alias);
            DataIn = getIndex(() => DataIn, dr, alias);
            DataFn = getIndex(() => DataFn, dr, alias);
            DataAlteracao = getIndex(() => DataAlteracao, dr, alias);
            Status = getIndex(() => Status, dr, alias);
            Encerrado = getIndex(() => Encerrado, dr, alias);
        }
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            // ClasseDR receives the same alias, so both records look up their columns under one
            // alias.
            ClasseDR.buildIndex(dr, alias);
        }

        /* ********** allFields ***************************************************** */
        public override string allFields(string alias = null)
        {
            // Select list in the same order as the other lists. The optional alias goes to every
            // get call.
            return
                $@"
                {get(() => Ide, alias)},
                {get(() => Sequencia, alias)},
                {get(() => Nome, alias)},
                {get(() => TipoPromocao, alias)},
                {get(() => Tipo, alias)},
                {get(() => Classe__Ide, alias)},
                {get(() => DataIn, alias)},
                {get(() => DataFn, alias)},
                {get(() => DataAlteracao, alias)},
                {get(() => Status, alias)},
                {get(() => Encerrado, alias)}
                ";
        }


    }
}
