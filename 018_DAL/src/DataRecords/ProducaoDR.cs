/*
 * Maps production rows, with their product, for the Sped export. selectCompleteForSped and
 * joinForSped build the column list and the INNER JOIN. buildIndexJoinForSped then caches each
 * column's position in the reader, in this record's int members and in ProdutoSpedDR.
 * fillJoinForSped reads the current row into a ProducaoSpedViewModel using those positions, so
 * indexing must run first on the same instance. A second pair of builders adds the product and its
 * sales unit through ProdutoDR for a wider column set.
 */
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProducaoDR : ProducaoCoreDR
    {
        /// <summary>
        /// Reads by the ordinals cached in buildIndexJoinForSped. The product half is handed to
        /// ProdutoSpedDR, which reads its own columns from the same reader row.
        /// </summary>
        public ProducaoSpedViewModel fillJoinForSped(SqlDataReader dr)
        {
            var tmp = new ProducaoSpedViewModel();
            tmp.Ide = dr.toGuid(Ide);
            tmp.Sequencia = dr.toInt(Sequencia);            
            tmp.Qtde = dr.toDecimal(Qtde);
            tmp.DataProducao = dr.toDateTime(DataProducao);
            tmp.Efetivado = dr.toBool(Efetivado);
            tmp.EfetivadoData = dr.toDateTime(EfetivadoData);
            tmp.QtdeProduzida = dr.toDecimal(QtdeProduzida);
            tmp.Produto = ProdutoSpedDR.fillForSped(dr);
            return tmp;
        }

        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            DataProducao = SqlFunction.getIndex(() => DataProducao, dr);
            Efetivado = SqlFunction.getIndex(() => Efetivado, dr);
            EfetivadoData = SqlFunction.getIndex(() => EfetivadoData, dr);
            QtdeProduzida = SqlFunction.getIndex(() => QtdeProduzida, dr);

        }
        /// <summary>
        /// Indexes both halves of the joined row. Without the product call, ProdutoSpedDR would
        /// have no ordinals when fillJoinForSped reads the product.
        /// </summary>
        public void buildIndexJoinForSped(SqlDataReader dr)
        {
            buildIndexForSped(dr);
            ProdutoSpedDR.buildIndexForSped(dr);
        }

        /// <summary>
        /// Column list for the production, product and sales-unit tables. The line break and spaces
        /// only lay out the generated SQL.
        /// </summary>
        public string allFieldsForJoinProduto()
        {
            return allFields()
                                        + ", "
                                        + ProdutoDR.allFields()
                                        + ", \r\n                      "
                                        + ProdutoDR.Unidade_VendaDR.allFields();
        }

        /// <summary>
        /// Two INNER JOINs: first the product on Produto__Ide from this table's alias, then its
        /// sales unit on the product's Unidade_Venda__Ide. Because they are inner joins,
        /// productions with no matching product or unit row are dropped.
        /// </summary>
        public string joinForJoinProduto()
        {
            return SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoDR.Ide, TABLE_ALIAS)
                                        + "\r\n                      "
                                        + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoDR.Unidade_VendaDR.TABLE_ALIAS, () => ProdutoDR.Unidade_Venda__Ide, () => ProdutoDR.Unidade_VendaDR.Ide, "");
        }

        /// <summary>
        /// Kept per ProducaoDR instance: its ordinals are set in buildIndexJoinForSped and read in
        /// fillJoinForSped, so both calls need the same ProducaoDR.
        /// </summary>
        public ProdutoDR ProdutoSpedDR = new ProdutoDR();
        /// <summary>
        /// Every column that buildIndexJoinForSped looks up must appear in this list, including the
        /// product columns from ProdutoSpedDR.selectForSped.
        /// </summary>
        public string selectCompleteForSped()
        {
            return SqlField.get(() => Ide) + ", \r\n                        "
                                        + SqlField.get(() => Sequencia) + ", \r\n                        "
                                        + SqlField.get(() => Qtde) + ", \r\n                        "
                                        + SqlField.get(() => DataProducao) + ", \r\n                        "
                                        + SqlField.get(() => Efetivado) + ", \r\n                        "
                                        + SqlField.get(() => EfetivadoData) + ", \r\n                        "
                                        + SqlField.get(() => QtdeProduzida) + ", \r\n                        "
                                        + ProdutoSpedDR.selectForSped();
        }

        public string joinForSped()
        {
            // The ?? keeps the result a string when SqlJoin.join returns null, so it can still be
            // concatenated into a query.
            return SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoSpedDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoSpedDR.Ide, TABLE_ALIAS) ?? "";
        }
    }
}
