/*
 * Adds narrow read paths to the price-table record. For Mercos, buildIndexProdutoPrecoForMercos
 * finds the Ide and IdMercos columns, and fillProdutoPrecoForMercos builds a TabelaPreco holding
 * just those two values. buildIndexForWeb finds six columns for a web read. The optional alias is
 * passed on to each column lookup.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class TabelaPrecoDR : TabelaPrecoCoreDR
    {
        #region ProdutoPrecoForMercos

        public void buildIndexProdutoPrecoForMercos(SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
        }

        /// <summary>
        /// Reads by the ordinals from buildIndexProdutoPrecoForMercos; other TabelaPreco members
        /// are left as the constructor sets them.
        /// </summary>
        public TabelaPreco fillProdutoPrecoForMercos(SqlDataReader dr)
        {
            TabelaPreco entity = new TabelaPreco();

            entity.Ide = dr.toGuid(Ide);
            entity.IdMercos = dr.toInt(IdMercos);

            return entity;
        }

        #endregion ProdutoPrecoForMercos

        public void buildIndexForWeb(SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            Custo = SqlFunction.getIndex(() => Custo, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
            MargemPadrao = SqlFunction.getIndex(() => MargemPadrao, dr, alias);
            CustoMedio = SqlFunction.getIndex(() => CustoMedio, dr, alias);
        }
    }
}
