/*
 * Maps rows of the Sorteio table to Sorteio entities. It builds the INSERT column list, the value
 * placeholders, the UPDATE assignments and the select list from twelve int fields, and reads a
 * SqlDataReader row back into an entity. The int fields do two jobs: the lambdas passed to the
 * SqlField, SqlFilter and SqlFunction helpers use them to identify columns, and they also store
 * the reader's column ordinals. buildIndex or buildIndexJoin must run against a reader before
 * fill, because fill takes every ordinal from these fields. An instance keeps the ordinals of the
 * last reader it indexed.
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
    public class SorteioCoreDR : DataRecord<Sorteio>
    {
        // Change the TABLE_NAME value to the name if the table mapped in the database
        public override string TABLE_NAME { get; } = "Sorteio";
        // Change the TABLE_ALIAS value to the alias and its name if the table needs an alias for the select (usually query just for select, like this myName AS myAlias).
        public override string TABLE_ALIAS { get; } = "Sorteio AS SorteioCoreDR";

        // ================================

        #region get primary key and/or any other unique filter block
        public override string PK => SqlFilter.
            equalOnlyField(() => Ide);
        /// <summary>
        /// PK tests Ide for equality, while this save condition compares DataAlteracao through
        /// lessOnlyField.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        #endregion

        // ================================

        #region SQL query block for update and insert and all tags block

        public override SqlParameter[] getParameters(Sorteio obj)
        {
            // Each parameter is named with SqlFilter.get, so the names match the placeholders from
            // allInsertValues. Each SqlDbType agrees with the reader call in fill: for example,
            // Ide is UniqueIdentifier and read with toGuid, and ValorMinimo is Decimal and read
            // with toDecimal.
            var parameters = new SqlParameter[]{       
                    SqlDbParameter.create(SqlFilter.get( () => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get( () => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                    SqlDbParameter.create(SqlFilter.get( () => DataInicio), SqlDbType.DateTime, obj.DataInicio),
                    SqlDbParameter.create(SqlFilter.get( () => DataFim), SqlDbType.DateTime, obj.DataFim),
                    SqlDbParameter.create(SqlFilter.get( () => Nome), SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get( () => Descricao), SqlDbType.VarChar, obj.Descricao),
                    SqlDbParameter.create(SqlFilter.get( () => ValorMinimo), SqlDbType.Decimal, obj.ValorMinimo),
                    SqlDbParameter.create(SqlFilter.get( () => QuantidadeMinima), SqlDbType.Int, obj.QuantidadeMinima),
                    SqlDbParameter.create(SqlFilter.get( () => Inativo), SqlDbType.Bit, obj.Inativo),
                    SqlDbParameter.create(SqlFilter.get( () => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get( () => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get( () => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                    };

            return parameters;
        }
        /// <summary>
        /// These twelve columns pair by position with allInsertValues, so both lists must keep the
        /// same order.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide )},
                    {SqlField.onlyField(() => Filial__Codigo )},
                    {SqlField.onlyField(() => DataInicio )},
                    {SqlField.onlyField(() => DataFim )},
                    {SqlField.onlyField(() => Nome )},
                    {SqlField.onlyField(() => Descricao )},
                    {SqlField.onlyField(() => ValorMinimo )},
                    {SqlField.onlyField(() => QuantidadeMinima )},
                    {SqlField.onlyField(() => Inativo )},
                    {SqlField.onlyField(() => Status )},
                    {SqlField.onlyField(() => DataAlteracao )},
                    {SqlField.onlyField(() => SaveWeb )}
                    ";
        }
        /// <summary>
        /// These placeholders pair by position with allInsert and use the same SqlFilter.get names
        /// as getParameters, so adding a column means editing all three.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get( () => Ide )},
                    {SqlFilter.get( () => Filial__Codigo )},
                    {SqlFilter.get( () => DataInicio )},
                    {SqlFilter.get( () => DataFim )},
                    {SqlFilter.get( () => Nome )},
                    {SqlFilter.get( () => Descricao )},
                    {SqlFilter.get( () => ValorMinimo )},
                    {SqlFilter.get( () => QuantidadeMinima )},
                    {SqlFilter.get( () => Inativo )},
                    {SqlFilter.get( () => Status )},
                    {SqlFilter.get( () => DataAlteracao )},
                    {SqlFilter.get( () => SaveWeb )}
                    ";
        }
        /// <summary>
        /// The UPDATE assignments cover all twelve columns, including Ide, and the last entry has
        /// no trailing comma.
        /// </summary>
        public override string allUpdateValues()
        {

            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => DataInicio)},
                    {SqlFilter.equalOnlyField(() => DataFim)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => ValorMinimo)},
                    {SqlFilter.equalOnlyField(() => QuantidadeMinima)},
                    {SqlFilter.equalOnlyField(() => Inativo)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// These are column ordinals set by buildIndex and read by fill. They are int whatever the
        /// column type because they hold positions, not values. Until buildIndex runs they are all
        /// 0, so fill would read every property from ordinal 0.
        /// </summary>
        public int Ide;
        public int Filial__Codigo;
        public int DataInicio;
        public int DataFim;
        public int Nome;
        public int Descricao;
        public int ValorMinimo;
        public int QuantidadeMinima;
        public int Inativo;
        public int Status;
        public int DataAlteracao;
        public int SaveWeb;


        /// <summary>
        /// Builds a new Sorteio from the row the reader is on, using each stored ordinal with the
        /// reader extension that matches the column's type.
        /// </summary>
        public override Sorteio fill(SqlDataReader dr)
        {
            var obj = new Sorteio();
            obj.Ide = dr.toGuid( Ide);
            obj.Filial__Codigo = dr.toInt( Filial__Codigo);
            obj.DataInicio = dr.toDateTime( DataInicio);
            obj.DataFim = dr.toDateTime( DataFim);
            obj.Nome = dr.toString( Nome);
            obj.Descricao = dr.toString( Descricao);
            obj.ValorMinimo = dr.toDecimal( ValorMinimo);
            obj.QuantidadeMinima = dr.toInt( QuantidadeMinima);
            // Inativo and SaveWeb are Bit columns, so both are read with toBool.
            obj.Inativo = dr.toBool( Inativo);
            obj.Status = dr.toInt( Status);
            obj.DataAlteracao = dr.toDateTime( DataAlteracao);
            obj.SaveWeb = dr.toBool( SaveWeb);

            return obj;
        }

        /// <summary>
        /// No related entity is attached here, so the join read gives the same object as fill.
        /// </summary>
        public override Sorteio fillJoin(SqlDataReader dr)
        {
            var fill = this.fill(dr); // preenche o normal
            return fill;
        }

        /// <summary>
        /// Looks up every ordinal once per reader so fill can read by position. The alias goes to
        /// every lookup, the same way allFields passes it to SqlField.get.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            DataInicio = SqlFunction.getIndex(() => DataInicio, dr, alias);
            DataFim = SqlFunction.getIndex(() => DataFim, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            ValorMinimo = SqlFunction.getIndex(() => ValorMinimo, dr, alias);
            QuantidadeMinima = SqlFunction.getIndex(() => QuantidadeMinima, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);

        }

        /// <summary>
        /// There is no joined record to index, so this only repeats buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);

        }

        /// <summary>
        /// Selects all twelve columns, each qualified through SqlField.get with the optional alias.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get( () => Ide, alias )},
                {SqlField.get( () => Filial__Codigo, alias )},
                {SqlField.get( () => DataInicio, alias )},
                {SqlField.get( () => DataFim, alias )},
                {SqlField.get( () => Nome, alias )},
                {SqlField.get( () => Descricao, alias )},
                {SqlField.get( () => ValorMinimo, alias )},
                {SqlField.get( () => QuantidadeMinima, alias )},
                {SqlField.get( () => Inativo, alias )},
                {SqlField.get( () => Status, alias )},
                {SqlField.get( () => DataAlteracao, alias )},
                {SqlField.get( () => SaveWeb, alias )}
                ";
        }

        #endregion

        // ================================





    }
}
