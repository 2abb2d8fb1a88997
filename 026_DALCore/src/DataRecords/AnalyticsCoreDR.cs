using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using System;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;
using Entity;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Analytics CoreDataRecord
    /// </summary>
    public class AnalyticsCoreDR : DataRecord<Analytics>
    {
        #region Informações

        /// <summary>
        /// Like every int field here, this holds the column ordinal that buildIndex found in the
        /// current reader. The field name itself is what the SqlField, SqlFilter and SqlFunction
        /// expressions turn into the column or parameter name.
        /// </summary>
        public int Ide;

        /// <summary>
        /// Id is read back by buildIndex, fill and allFields, but it does not appear in
        /// getParameters or the insert and update lists. It comes from the database and is never
        /// written from the entity.
        /// </summary>
        public int Id;

        /// <summary>
        /// Valor do campo Filial__Codigo na base de dados
        /// </summary>
        public int Filial__Codigo;

        /// <summary>
        /// Valor do campo TokenBridge na base de dados
        /// </summary>
        public int TokenBridge;

        /// <summary>
        /// Valor do campo Tela na base de dados
        /// </summary>
        public int Tela;

        /// <summary>
        /// Valor do campo Data na base de dados
        /// </summary>
        public int Data;

        /// <summary>
        /// Valor do campo Views na base de dados
        /// </summary>
        public int Views;

        /// <summary>
        /// Valor do campo DataAlteracao na base de dados
        /// </summary>
        public int DataAlteracao;

        /// <summary>
        /// Valor do campo Status na base de dados
        /// </summary>
        public int Status;

        /// <summary>
        /// TABLE_NAME da tabela correspondente no banco de dados.
        /// </summary>
        public override string TABLE_NAME { get; } = "Analytics";
        /// <summary>
        /// TABLE_ALIAS da tabela correspondente no banco de dados.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Analytics AS AnalyticsCoreDR";

        #endregion

        #region Constructors

        /// <summary>
        /// A new instance holds zero in every ordinal field. Call buildIndex on a reader before
        /// fill, or every value is read from column 0.
        /// </summary>
        public AnalyticsCoreDR()
        {

        }

        #endregion

        #region Filtro Primary Key:

        /// <summary>
        /// Primary key do registro baseado no campo Ide
        /// </summary>
        public override string PK
        {
            get
            {
                // The record is identified by Ide alone, so updates and deletes built from PK
                // match on that one column.
                return SqlFilter.equalOnlyField<int>(() => Ide);
            }
        }

        #endregion

        #region Filtro Data Alteração:

        /// <summary>
        /// Filtro Data Alteração menor que
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get
            {
                // Built as a "less than" filter on DataAlteracao, so a save only takes effect when
                // the stored row is older than the value being sent.
                return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }

        #endregion

        #region SQLParameter

        /// <summary>
        /// SQLParameter[] com os valores da entidade para envio ao banco de dados
        /// </summary>
        /// <param name="obj">Entidade da qual será obtido os valores</param>
        public override SqlParameter[] getParameters(Analytics obj)
        {
            // Each parameter name comes from the field name through SqlFilter.get, so it matches
            // the placeholders in allInsertValues and allUpdateValues. Renaming a field changes
            // both sides together. The SqlDbType given for each entry must match the entity's
            // type: Ide and TokenBridge are UniqueIdentifier, and Data and DataAlteracao are
            // DateTime, even though the record fields themselves are ints.
            SqlParameter[] pars = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => TokenBridge), SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(SqlFilter.get(() => Tela), SqlDbType.Int, obj.Tela),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Views), SqlDbType.Int, obj.Views),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status)
            };
            return pars;
        }

        #endregion

        #region SQL para Insert e Update com separação por campo

        /// <summary>
        /// Campos para insert shortly
        /// </summary>
        /// <returns>Returns all fields to insert</returns>
        public override string allInsert()
        {
            // The column order here must stay aligned with allInsertValues, because the INSERT
            // pairs columns and values by position.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Filial__Codigo) + @",
                    " + SqlField.onlyField(() => TokenBridge) + @",
                    " + SqlField.onlyField(() => Tela) + @",
                    " + SqlField.onlyField(() => Data) + @",
                    " + SqlField.onlyField(() => Views) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Status) + @"
                    ";
        }

        /// <summary>
        /// Values dos campos para insert 
        /// </summary>
        /// <returns>Returns all values to insert</returns>
        public override string allInsertValues()
        {
            // Same order as allInsert. Each placeholder must have a matching entry in
            // getParameters, or the command fails for an undeclared parameter.
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Filial__Codigo) + @",
                    " + SqlFilter.get(() => TokenBridge) + @",
                    " + SqlFilter.get(() => Tela) + @",
                    " + SqlFilter.get(() => Data) + @",
                    " + SqlFilter.get(() => Views) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Status) + @"
                    ";
        }

        /// <summary>
        /// Values dos campos
        /// </summary>
        /// <returns>Returns all values</returns>
        public override string allUpdateValues()
        {
            // This is a "column = parameter" list for an UPDATE SET clause, and it includes the
            // key Ide along with the other columns.
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Filial__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => TokenBridge) + @",
                    " + SqlFilter.equalOnlyField(() => Tela) + @",
                    " + SqlFilter.equalOnlyField(() => Data) + @",
                    " + SqlFilter.equalOnlyField(() => Views) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @"
                    ";
        }

        #endregion

        #region SqlDataReader: Fill/BuildIndex

        /// <summary>
        /// Preenche os dados da entidade a partir dos campos retornados do SqlDataReader
        /// </summary>
        /// <param name="dr">SqlDataReader com os valores dos campos do select</param>
        public override Analytics fill(SqlDataReader dr)
        {
            // Each dr.to* call reads at the ordinal stored by buildIndex. Because of this, fill is
            // only valid for the reader that was indexed, or for one with the identical column
            // layout.
            Analytics obj = new Analytics();
            obj.Ide = dr.toGuid(Ide);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Id = dr.toInt(Id);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.Tela = dr.toInt(Tela);
            obj.Data = dr.toDateTime(Data);
            obj.Views = dr.toInt(Views);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            return obj;
        }

        /// <summary>
        /// Preenche os dados da entidade a partir dos campos retornados do SqlDataReader para os campos relacionados a esta DataRecord
        /// </summary>
        /// <param name="dr">SqlDataReader com os valores dos campos do select</param>
        public override Analytics fillJoin(SqlDataReader dr)
        {
            // There are no related records to fill, so a join row maps the same way as a plain
            // row.
            Analytics obj = fill(dr);
            return obj;

        }

        /// <summary>
        /// Identifica e salva o index das colunas do Select realizado pela DataRecord
        /// </summary>
        /// <param name="dr">SqlDataReader com os campos do select</param>
        /// <param name="alias">Alias utilizado no SQL para sobrepor o campo da Query</param>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The alias lets the same record resolve its columns when a query exposes them under a
            // prefix. Each call overwrites the stored ordinal, so index again for each new query
            // shape.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            Tela = SqlFunction.getIndex(() => Tela, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Views = SqlFunction.getIndex(() => Views, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
        }

        /// <summary>
        /// Identifica e salva o index das colunas do Select realizado pela DataRecord
        /// </summary>
        /// <param name="dr">SqlDataReader com os campos do select dos campos relacionados a esta DataRecord</param>
        /// <param name="alias">Alias utilizado no SQL para sobrepor o campo da Query</param>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        #endregion

        #region All Fields

        /// <summary>
        /// Retorna todos os campos da tabela, que foram setados no Index
        /// </summary>
        /// <param name="alias">Alias utilizado no SQL para sobrepor o campo da Query</param>
        public override string allFields(string alias = null)
        {
            // Id is selected here, so the ordinal lookup for it in buildIndex can succeed when
            // this field list is used to build the SELECT.
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => Filial__Codigo, alias) + @",
                " + SqlField.get(() => TokenBridge, alias) + @",
                " + SqlField.get(() => Tela, alias) + @",
                " + SqlField.get(() => Data, alias) + @",
                " + SqlField.get(() => Views, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => Status, alias) + @"
                ";
        }
        #endregion
    }
}
