/*
 * Maps the Produto_Comissao entity onto its table for the DataRecord base class, using the same
 * scheme as the other records. The int fields hold column lookups that buildIndex fills and fill
 * reads through. The string members provide the insert columns, the insert placeholders, the
 * update assignments and the key filter. getParameters supplies values under those same
 * placeholder names. Unlike ProdutoValidadeCoreDR, every one of the twelve columns is both written
 * and read. This record also overrides DataAlteracaoForSave with a less-than comparison on
 * Data_Alteracao.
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
    /// Declares all twelve columns the same way in every list: the fields, the parameters, the
    /// insert columns and values, the update assignments, fill, buildIndex and allFields. A new
    /// column needs an entry in each of these, or the lists fall out of step.
    /// </summary>
    public class Produto_ComissaoCoreDR : DataRecord<Produto_Comissao>
    {

        #region Declaração de indexadores

        /// <summary>
        /// Each field holds what SqlFunction.getIndex returned for its column on the current
        /// reader, and it stays at 0 until buildIndex runs. Column names are built only from the
        /// lambdas that name these fields, so a field's name has to equal its column name.
        /// </summary>
        public int Ide;
        public int Produto__Codigo;
        public int Margem_Inicial;
        public int Margem_Final;
        public int Comissao_Perc;
        public int Comissao_Valor;
        public int Data_Alteracao;
        public int Status;
        public int Produto__Ide;
        public int SaveWeb;
        public int ComissaoPercVendedor2;
        public int ComissaoValorVendedor2;

        #endregion

        #region Função :: getParameters

        /// <summary>
        /// Builds twelve parameters named by the same SqlFilter.get calls used in allInsertValues.
        /// The types follow the reads in fill: UniqueIdentifier goes with toGuid, VarChar with
        /// toString, Decimal with toDecimal, DateTime with toDateTime, Int with toInt, and Bit with
        /// toBool. Changing a column's type means changing both sides together.
        /// </summary>
        public override SqlParameter[] getParameters(Produto_Comissao obj)
        {
            return new SqlParameter[]{
                SqlDbParameter.create(SqlFilter.get<int>(() => Ide, null, null), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Codigo, null, null), SqlDbType.VarChar, obj.Produto__Codigo),
                SqlDbParameter.create(SqlFilter.get<int>(() => Margem_Inicial, null, null), SqlDbType.Decimal, obj.Margem_Inicial),
                SqlDbParameter.create(SqlFilter.get<int>(() => Margem_Final, null, null), SqlDbType.Decimal, obj.Margem_Final),
                SqlDbParameter.create(SqlFilter.get<int>(() => Comissao_Perc, null, null), SqlDbType.Decimal, obj.Comissao_Perc),
                SqlDbParameter.create(SqlFilter.get<int>(() => Comissao_Valor, null, null), SqlDbType.Decimal, obj.Comissao_Valor),
                SqlDbParameter.create(SqlFilter.get<int>(() => Data_Alteracao, null, null), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get<int>(() => Status, null, null), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get<int>(() => Produto__Ide, null, null), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => SaveWeb, null, null), SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get<int>(() => ComissaoPercVendedor2, null, null), SqlDbType.Decimal, obj.ComissaoPercVendedor2),
                SqlDbParameter.create(SqlFilter.get<int>(() => ComissaoValorVendedor2, null, null), SqlDbType.Decimal, obj.ComissaoValorVendedor2)};
        }

        #endregion

        #region Funções Override - SQL

        /// <summary>
        /// Lists the twelve column names in the same order as allInsertValues, because an insert
        /// matches names to values by position. For example, the third column Margem_Inicial
        /// receives the third placeholder.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField<int>(() => Ide) + @",
                    " + SqlField.onlyField<int>(() => Produto__Codigo) + @",
                    " + SqlField.onlyField<int>(() => Margem_Inicial) + @",
                    " + SqlField.onlyField<int>(() => Margem_Final) + @",
                    " + SqlField.onlyField<int>(() => Comissao_Perc) + @",
                    " + SqlField.onlyField<int>(() => Comissao_Valor) + @",
                    " + SqlField.onlyField<int>(() => Data_Alteracao) + @",
                    " + SqlField.onlyField<int>(() => Status) + @",
                    " + SqlField.onlyField<int>(() => Produto__Ide) + @",
                    " + SqlField.onlyField<int>(() => SaveWeb) + @",
                    " + SqlField.onlyField<int>(() => ComissaoPercVendedor2) + @",
                    " + SqlField.onlyField<int>(() => ComissaoValorVendedor2) + @"
                    ";
        }

        /// <summary>
        /// Returns the same twelve placeholder names that getParameters creates. A placeholder
        /// without a matching parameter, or one in a different order from allInsert, would send a
        /// value to the wrong column or leave one unset.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get<int>(() => Ide, null, null) + @",
                    " + SqlFilter.get<int>(() => Produto__Codigo, null, null) + @",
                    " + SqlFilter.get<int>(() => Margem_Inicial, null, null) + @",
                    " + SqlFilter.get<int>(() => Margem_Final, null, null) + @",
                    " + SqlFilter.get<int>(() => Comissao_Perc, null, null) + @",
                    " + SqlFilter.get<int>(() => Comissao_Valor, null, null) + @",
                    " + SqlFilter.get<int>(() => Data_Alteracao, null, null) + @",
                    " + SqlFilter.get<int>(() => Status, null, null) + @",
                    " + SqlFilter.get<int>(() => Produto__Ide, null, null) + @",
                    " + SqlFilter.get<int>(() => SaveWeb, null, null) + @",
                    " + SqlFilter.get<int>(() => ComissaoPercVendedor2, null, null) + @",
                    " + SqlFilter.get<int>(() => ComissaoValorVendedor2, null, null) + @"
                    ";
        }

        /// <summary>
        /// Emits one assignment per column, including the key Ide. An update therefore sets Ide
        /// from its parameter, along with every other column.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField<int>(() => Ide, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Codigo, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Margem_Inicial, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Margem_Final, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Comissao_Perc, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Comissao_Valor, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Data_Alteracao, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Status, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => Produto__Ide, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => SaveWeb, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => ComissaoPercVendedor2, null) + @",
                    " + SqlFilter.equalOnlyField<int>(() => ComissaoValorVendedor2, null) + @"
                    ";
        }

        /// <summary>
        /// The key filter is the same Ide equality that opens allUpdateValues, so both rely on the
        /// one Ide parameter from getParameters.
        /// </summary>
        public override string PK { get { return SqlFilter.equalOnlyField<int>(() => Ide, null); } }

        /// <summary>
        /// Builds a less-than comparison on Data_Alteracao, where the key filter uses an equality.
        /// It draws its value from the Data_Alteracao parameter that getParameters already
        /// supplies.
        /// </summary>
        public override string DataAlteracaoForSave { get { return SqlFilter.lessOnlyField<int>(() => Data_Alteracao, null); } }
        #endregion

        #region Funções Override - Operações com o DataReader


        /// <summary>
        /// Reads all twelve columns through the indexers set by buildIndex. Each reader helper is
        /// chosen to match that column's SqlDbType in getParameters.
        /// </summary>
        public override Produto_Comissao fill(SqlDataReader dr)
        {
            var obj = new Produto_Comissao();
            obj.Ide = dr.toGuid(Ide);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.Margem_Inicial = dr.toDecimal(Margem_Inicial);
            obj.Margem_Final = dr.toDecimal(Margem_Final);
            obj.Comissao_Perc = dr.toDecimal(Comissao_Perc);
            obj.Comissao_Valor = dr.toDecimal(Comissao_Valor);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            // SaveWeb is written as Bit and read back with toBool, while it is located through the
            // same int indexer as the other columns.
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.ComissaoPercVendedor2 = dr.toDecimal(ComissaoPercVendedor2);
            obj.ComissaoValorVendedor2 = dr.toDecimal(ComissaoValorVendedor2);
            return obj;
        }

        /// <summary>
        /// No related data is read, so a joined row yields the same object as fill would produce
        /// for a plain row.
        /// </summary>
        public override Produto_Comissao fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up each of the twelve columns once per reader, passing the same alias to every
        /// lookup. Run this before fill so the indexers no longer sit at their default 0.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            /* Indexador :: Ide */
            this.Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);

            /* Indexador :: Produto__Codigo */
            this.Produto__Codigo = SqlFunction.getIndex<int>(() => Produto__Codigo, dr, alias);

            /* Indexador :: Margem_Inicial */
            this.Margem_Inicial = SqlFunction.getIndex<int>(() => Margem_Inicial, dr, alias);

            /* Indexador :: Margem_Final */
            this.Margem_Final = SqlFunction.getIndex<int>(() => Margem_Final, dr, alias);

            /* Indexador :: Comissao_Perc */
            this.Comissao_Perc = SqlFunction.getIndex<int>(() => Comissao_Perc, dr, alias);

            /* Indexador :: Comissao_Valor */
            this.Comissao_Valor = SqlFunction.getIndex<int>(() => Comissao_Valor, dr, alias);

            /* Indexador :: Data_Alteracao */
            this.Data_Alteracao = SqlFunction.getIndex<int>(() => Data_Alteracao, dr, alias);

            /* Indexador :: Status */
            this.Status = SqlFunction.getIndex<int>(() => Status, dr, alias);

            /* Indexador :: Produto__Ide */
            this.Produto__Ide = SqlFunction.getIndex<int>(() => Produto__Ide, dr, alias);

            /* Indexador :: SaveWeb */
            this.SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr, alias);

            /* Indexador :: ComissaoPercVendedor2 */
            this.ComissaoPercVendedor2 = SqlFunction.getIndex<int>(() => ComissaoPercVendedor2, dr, alias);

            /* Indexador :: ComissaoValorVendedor2 */
            this.ComissaoValorVendedor2 = SqlFunction.getIndex<int>(() => ComissaoValorVendedor2, dr, alias);

        }

        /// <summary>
        /// Delegates directly to buildIndex, matching fillJoin, which only calls fill.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// Selects the twelve columns that buildIndex looks up, with the same optional alias. A
        /// column dropped here but kept in buildIndex would leave its indexer pointing at a column
        /// the query does not return.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get<int>(() => Ide, alias) + @",
                " + SqlField.get<int>(() => Produto__Codigo, alias) + @",
                " + SqlField.get<int>(() => Margem_Inicial, alias) + @",
                " + SqlField.get<int>(() => Margem_Final, alias) + @",
                " + SqlField.get<int>(() => Comissao_Perc, alias) + @",
                " + SqlField.get<int>(() => Comissao_Valor, alias) + @",
                " + SqlField.get<int>(() => Data_Alteracao, alias) + @",
                " + SqlField.get<int>(() => Status, alias) + @",
                " + SqlField.get<int>(() => Produto__Ide, alias) + @",
                " + SqlField.get<int>(() => SaveWeb, alias) + @",
                " + SqlField.get<int>(() => ComissaoPercVendedor2, alias) + @",
                " + SqlField.get<int>(() => ComissaoValorVendedor2, alias) + @"
                ";
        }
        #endregion

        #region Nome da Tabela
        /// <summary>
        /// This is the bare table name, without an alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Produto_Comissao";

        /// <summary>
        /// Pairs the table name with the class name as its alias, matching the alias form the other
        /// records use.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Produto_Comissao AS Produto_ComissaoCoreDR";
        #endregion

    }
}
