/*
 * Maps rows of the Variacao table to Variacao entities. Six int fields identify the columns
 * through the helper lambdas and, after buildIndex, hold the reader ordinals. The class owns a
 * TipoVariacaoCoreDR instance, so a join read can also fill the related TipoVariacao from the same
 * row. The join path runs in order: buildIndexJoin indexes this record and the nested one, then
 * fillJoin fills this entity and attaches the nested one.
 */
using DALCore.Databases;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    public class VariacaoCoreDR : DataRecord<Variacao>
    {
        // Change the TABLE_NAME value to the name if the table mapped in the database
        public override string TABLE_NAME { get; } = "Variacao";
        // Change the TABLE_ALIAS value to the alias and its name if the table needs an alias for the select (usually query just for select, like this myName AS myAlias).
        public override string TABLE_ALIAS { get; } = "Variacao AS VariacaoCoreDR";

        // ================================

        #region get primary key and/or any other unique filter block
        public override string PK => SqlFilter.
              equalOnlyField(() => Ide);

        #endregion

        // ================================

        #region SQL query block for update and insert and all tags block

        public override SqlParameter[] getParameters(Variacao obj)
        {
            // Parameter names come from SqlFilter.get and match allInsertValues. TipoVariacao__Ide
            // is a UniqueIdentifier like Ide, so fill reads both with toGuid.
            var parameters = new SqlParameter[]{       
                    SqlDbParameter.create(SqlFilter.get( () => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get( () => Codigo), SqlDbType.Int, obj.Codigo),
                    SqlDbParameter.create(SqlFilter.get( () => TipoVariacao__Ide), SqlDbType.UniqueIdentifier, obj.TipoVariacao__Ide),
                    SqlDbParameter.create(SqlFilter.get( () => Nome), SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get( () => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get( () => Status), SqlDbType.Int, obj.Status),
                    };

            return parameters;
        }
        /// <summary>
        /// These six columns pair by position with allInsertValues, so both lists must keep the
        /// same order.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide )},
                    {SqlField.onlyField(() => Codigo )},
                    {SqlField.onlyField(() => TipoVariacao__Ide )},
                    {SqlField.onlyField(() => Nome )},
                    {SqlField.onlyField(() => DataAlteracao )},
                    {SqlField.onlyField(() => Status )}
                    ";
        }
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get( () => Ide )},
                    {SqlFilter.get( () => Codigo )},
                    {SqlFilter.get( () => TipoVariacao__Ide )},
                    {SqlFilter.get( () => Nome )},
                    {SqlFilter.get( () => DataAlteracao )},
                    {SqlFilter.get( () => Status )}
                    ";
        }
        /// <summary>
        /// The UPDATE assignments cover every column, including Ide and TipoVariacao__Ide.
        /// </summary>
        public override string allUpdateValues()
        {

            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => TipoVariacao__Ide)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";
        }
        /// <summary>
        /// These are reader ordinals set by buildIndex, and all stay 0 until it runs.
        /// </summary>
        public int Ide;
        public int Codigo;
        public int TipoVariacao__Ide;
        public int Nome;
        public int DataAlteracao;
        public int Status;


        /// <summary>
        /// Reads the row the reader is on, using the ordinals stored by buildIndex.
        /// </summary>
        public override Variacao fill(SqlDataReader dr)
        {
            var obj = new Variacao();
            obj.Ide = dr.toGuid( Ide);
            obj.Codigo = dr.toInt( Codigo);
            obj.TipoVariacao__Ide = dr.toGuid( TipoVariacao__Ide);
            obj.Nome = dr.toString( Nome);
            obj.DataAlteracao = dr.toDateTime( DataAlteracao);
            obj.Status = dr.toInt( Status);

            return obj;
        }

        /// <summary>
        /// Fills this row first, then lets the nested TipoVariacaoCoreDR read the related entity
        /// from the same reader. The nested record uses its own ordinal fields, so buildIndexJoin
        /// must have indexed it first.
        /// </summary>
        public override Variacao fillJoin(SqlDataReader dr)
        {
            var fill = this.fill(dr); // preenche o normal
            fill.TipoVariacao = TipoVariacaoCoreDR.fill(dr);
            return fill;
        }

        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            TipoVariacao__Ide = SqlFunction.getIndex(() => TipoVariacao__Ide, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);

        }

        /// <summary>
        /// Indexes this record with the given alias, then indexes the nested record with no alias,
        /// so the joined TipoVariacao columns are looked up unqualified.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            TipoVariacaoCoreDR.buildIndex(dr);

        }

        /// <summary>
        /// Selects the six columns qualified with the optional alias, which buildIndex takes as
        /// well.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get( () => Ide, alias )},
                {SqlField.get( () => Codigo, alias )},
                {SqlField.get( () => TipoVariacao__Ide, alias )},
                {SqlField.get( () => Nome, alias )},
                {SqlField.get( () => DataAlteracao, alias )},
                {SqlField.get( () => Status, alias )}
                ";
        }

        #endregion

        // ================================

        public TipoVariacaoCoreDR TipoVariacaoCoreDR = new TipoVariacaoCoreDR();




    }
}
