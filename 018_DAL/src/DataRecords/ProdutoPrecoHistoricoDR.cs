/*
 * Builds a product price history from movement data. allFields selects movement and movement-item
 * columns, taking the item's unit value as the price, and joinDefultMovimento joins each movement
 * to its items. buildIndex caches each column's ordinal in the int fields, and fill reads one row
 * into a ProdutoPrecoHistorico through them. Every selected column comes from MovimentoDR or
 * Movimento_ProdutoDR, and the write members throw.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using System.Data.Common;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProdutoPrecoHistoricoDR : DataRecord<ProdutoPrecoHistorico> 
    {
        /// <summary>
        /// These two records only supply column names and table aliases here; the ordinals go into
        /// this record's own fields.
        /// </summary>
        public MovimentoDR MovimentoDR                      = new MovimentoDR();
        public Movimento_ProdutoDR Movimento_ProdutoDR      = new Movimento_ProdutoDR();
        /// <summary>
        /// Reader ordinals set by buildIndex. They are named after the entity's properties, not the
        /// source columns: Preco holds the ordinal of Valor_Unit and Filial that of Filial__Codigo.
        /// </summary>
        public int Movimento__Ide, Movimento_Produto__Ide, Data, Preco, Filial, Sequencia, TipoOperacao, Qtde;

        public override string TABLE_NAME { get; } = "ProdutoPrecoHistorico";
        public override string TABLE_ALIAS { get; } = "ProdutoPrecoHistorico AS ProdutoPrecoHistoricoDR";
        /// <summary>
        /// Key filter built on Data, which maps to the movement's date column.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Data); }

        /// <summary>
        /// Reads by the ordinals from buildIndex, so buildIndex must run first on the same
        /// instance. Filial, taken from Filial__Codigo, is read as an int.
        /// </summary>
        public override ProdutoPrecoHistorico fill(SqlDataReader dr)
        {
            ProdutoPrecoHistorico tmp = new ProdutoPrecoHistorico();
            tmp.Movimento__Ide = dr.toGuid(Movimento__Ide);
            tmp.Movimento_Produto__Ide = dr.toGuid(Movimento_Produto__Ide);
            tmp.Data = dr.toDateTime(Data);
            tmp.Preco = dr.toDecimal(Preco);
            tmp.Filial = dr.toInt(Filial);
            tmp.Sequencia = dr.toInt(Sequencia);
            tmp.TipoOperacao = dr.toString(TipoOperacao);
            tmp.Qtde = dr.toDecimal(Qtde);

            return tmp;
        }

        // A history read from the movements: nothing is written through this record.
        public override SqlParameter[] getParameters(ProdutoPrecoHistorico obj) => throw new System.NotImplementedException();
        public override string allInsert() => throw new System.NotImplementedException();
        public override string allInsertValues() => throw new System.NotImplementedException();
        public override string allUpdateValues() => throw new System.NotImplementedException();

        /// <summary>
        /// A join read is the same as a plain one, since allFields already spans both tables.
        /// </summary>
        public override ProdutoPrecoHistorico fillJoin(SqlDataReader dr)
        {
            var tmp = fill(dr);
            return tmp;
        }

        /// <summary>
        /// Forwards the alias unchanged, so join and plain indexing find the same columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }

        /// <summary>
        /// The optional alias goes to every field. The eight fields match the eight lookups in
        /// buildIndex one for one.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => MovimentoDR.Ide, alias) + @",
                " + SqlField.get(() => Movimento_ProdutoDR.Ide, alias) + @",
                " + SqlField.get(() => MovimentoDR.Data, alias) + @",
                " + SqlField.get(() => Movimento_ProdutoDR.Valor_Unit, alias) + @",
                " + SqlField.get(() => MovimentoDR.Filial__Codigo, alias) + @",
                " + SqlField.get(() => MovimentoDR.Sequencia, alias) + @",
                " + SqlField.get(() => MovimentoDR.Tipo_Operacao, alias) + @",
                " + SqlField.get(() => Movimento_ProdutoDR.Qtde, alias) + @"
                ";
        }

        /// <summary>
        /// Each lookup uses the same source field and alias as allFields, so the two methods must
        /// change together.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Movimento__Ide = SqlFunction.getIndex(() => MovimentoDR.Ide, dr, alias);
            Movimento_Produto__Ide = SqlFunction.getIndex(() => Movimento_ProdutoDR.Ide, dr, alias);
            Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr, alias);
            Preco = SqlFunction.getIndex(() => Movimento_ProdutoDR.Valor_Unit, dr, alias);
            Filial = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr, alias);
            Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr, alias);
            TipoOperacao = SqlFunction.getIndex(() => MovimentoDR.Tipo_Operacao, dr, alias);
            Qtde = SqlFunction.getIndex(() => Movimento_ProdutoDR.Qtde, dr, alias);
        }

        /// <summary>
        /// Joins Movimento onto Movimento_Produto through the item's Movimento__Ide, with the item
        /// table's alias as the other side. ?? gives an empty string when the join builder returns
        /// null.
        /// </summary>
        public string joinDefultMovimento()
        {
            return SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, MovimentoDR.TABLE_ALIAS, ()=> Movimento_ProdutoDR.Movimento__Ide, ()=>MovimentoDR.Ide, Movimento_ProdutoDR.TABLE_ALIAS) ?? "";
        }



    }
}
