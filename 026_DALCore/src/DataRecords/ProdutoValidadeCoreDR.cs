/*
 * Maps the ProdutoValidade entity onto its table for the DataRecord base class. The int fields
 * hold column lookups that buildIndex fills from a reader and that fill then reads through. The
 * string members supply the insert column list, the insert placeholders, the update assignments
 * and the key filter, and getParameters supplies values under the same placeholder names. A reader
 * is handled by calling buildIndex (or buildIndexJoin) once and then fill for each row. Id is
 * selected and read back, but it is never written.
 */
using Entity;
using System;
using System.Data.SqlClient;
using System.Data;
using Util;
using Util.Extensions;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Each SQL fragment comes from a SqlField, SqlFilter or SqlFunction helper that is given a
    /// lambda naming one of the fields below.
    /// </summary>
    public class ProdutoValidadeCoreDR : DataRecord<ProdutoValidade>
    {

        #region Declaração de indexadores

        /// <summary>
        /// Each field stores what SqlFunction.getIndex returns for its column. It starts at 0 until
        /// buildIndex runs, so calling fill before buildIndex passes 0 for every column. The column
        /// text is built from these lambdas alone, so each field's name must match its column.
        /// </summary>
        public int Ide;
        public int Id;
        public int Produto__Codigo;
        public int Validade;
        public int DataAlteracao;
        public int Status;
        public int Produto__Ide;
        public int Filial;

        #endregion

        #region Função :: getParameters

        /// <summary>
        /// Builds seven parameters, one per written column, with no Id. Each name comes from the
        /// same SqlFilter.get call that allInsertValues uses, so the two stay paired. Each
        /// SqlDbType matches the reader call in fill: UniqueIdentifier goes with toGuid, VarChar
        /// with toString, and DateTime with toDateTime.
        /// </summary>
        public override SqlParameter[] getParameters(ProdutoValidade obj)
        {
            return new SqlParameter[]{
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide, null, null), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Codigo, null, null), SqlDbType.VarChar, obj.Produto__Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Validade, null, null), SqlDbType.DateTime, obj.Validade),
                SqlDbParameter.create(SqlFilter.get<int>(() => DataAlteracao, null, null), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Status, null, null), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Ide, null, null), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => Filial, null, null), SqlDbType.Int, obj.Filial)};
        }

        #endregion

        #region Funções Override - SQL

        /// <summary>
        /// Lists the seven written columns in the same order as allInsertValues, because an insert
        /// pairs column names with values by position.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Produto__Codigo) + @",
                    " + SqlField.onlyField<int>(() => Validade) + @",
                    " + SqlField.onlyField<int>(() => DataAlteracao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => Produto__Ide) + @",
                    " + SqlField.onlyField<int>(() => Filial) + @"
                    ";
        }

        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get<int>(() => Ide, null, null) + @",
                    " + SqlFilter.get<int>(() => Produto__Codigo, null, null) + @",
                    " + SqlFilter.get<int>(() => Validade, null, null) + @",
                    " + SqlFilter.get<int>(() => DataAlteracao, null, null) + @",
                    " + SqlFilter.get<int>(() => Status, null, null) + @",
                    " + SqlFilter.get<int>(() => Produto__Ide, null, null) + @",
                    " + SqlFilter.get<int>(() => Filial, null, null) + @"
                    ";
        }

        /// <summary>
        /// Emits one assignment per written column, including the key Ide, so an update also writes
        /// Ide from its parameter. Id is left out here as well.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Codigo, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Validade, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => DataAlteracao, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Ide, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Filial, null) + @"
                    ";
        }

        /// <summary>
        /// Reuses the same equality on Ide that heads allUpdateValues, so the key filter and the
        /// Ide assignment use one parameter name.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField<int>(() => Ide, null); } }

        #endregion

        #region Funções Override - Operações com o DataReader


        /// <summary>
        /// Reads eight values, one more than getParameters writes, because Id comes back from the
        /// database but is never sent.
        /// </summary>
        public override ProdutoValidade fill(SqlDataReader dr)
        {
            var obj = new ProdutoValidade();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.Validade = dr.toDateTime(Validade);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.Filial = dr.toInt(Filial);
            return obj;
        }

        /// <summary>
        /// Joins read nothing extra from this record, so a joined row produces the same object as a
        /// plain row.
        /// </summary>
        public override ProdutoValidade fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Passes the optional alias to every lookup. It is the same alias that allFields accepts
        /// when it builds the selected columns for this table.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            /* Indexador :: Ide */
            this.Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);

            /* Indexador :: Id */
            this.Id = SqlFunction.getIndex<int>(() => Id, dr, alias);

            /* Indexador :: Produto__Codigo */
            this.Produto__Codigo = SqlFunction.getIndex<int>(() => Produto__Codigo, dr, alias);

            /* Indexador :: Validade */
            this.Validade = SqlFunction.getIndex<int>(() => Validade, dr, alias);

            /* Indexador :: DataAlteracao */
            this.DataAlteracao = SqlFunction.getIndex<int>(() => DataAlteracao, dr, alias);

            /* Indexador :: Status */
            this.Status = SqlFunction.getIndex<int>(() => Status, dr, alias);

            /* Indexador :: Produto__Ide */
            this.Produto__Ide = SqlFunction.getIndex<int>(() => Produto__Ide, dr, alias);

            /* Indexador :: Filial */
            this.Filial = SqlFunction.getIndex<int>(() => Filial, dr, alias);

        }

        /// <summary>
        /// Indexes only this table's own columns, which matches fillJoin delegating straight to
        /// fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Selects all eight indexed columns, so every field that buildIndex looks up is present in
        /// the query.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get<int>(() => Ide, alias) + @",
                " + SqlField.get<int>(() => Id, alias) + @",
                " + SqlField.get<int>(() => Produto__Codigo, alias) + @",
                " + SqlField.get<int>(() => Validade, alias) + @",
                " + SqlField.get<int>(() => DataAlteracao, alias) + @",
                " + SqlField.get<int>(() => Status, alias) + @",
                " + SqlField.get<int>(() => Produto__Ide, alias) + @",
                " + SqlField.get<int>(() => Filial, alias) + @"
                ";
        }
        #endregion

        #region Nome da Tabela
        public override string TABLE_NAME { get; } = "ProdutoValidade";

        /// <summary>
        /// Holds the table name followed by the class name as its SQL alias.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoValidade AS ProdutoValidadeCoreDR";
        #endregion

    }
}
