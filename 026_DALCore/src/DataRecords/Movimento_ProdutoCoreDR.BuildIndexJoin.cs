/*
 * Runs buildIndex with one SqlDataReader, first on this movement-product record and then on each
 * related record reached from it. Products, sellers and their nested lookups all read the same
 * reader.
 */
using System.Data.SqlClient;

namespace DALCore.DataRecords
{
    public partial class Movimento_ProdutoCoreDR
        : DALCore.Databases.DataRecord<Entity.Movimento_Produto>
    {
        /// <summary>
        /// Only dr is forwarded, and every call passes a null alias. Nested records are reached
        /// through their parent properties, so ProdutoDR, VendedorDR and ProdutoGradeDR must be
        /// non-null, or the chained calls throw NullReferenceException.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            buildIndex(dr, null);
            this.ProdutoDR.buildIndex(dr, null);
            this.VendedorDR.buildIndex(dr, null);
            this.VendedorDR.CaixaDR.buildIndex(dr, null);
            this.ProdutoDR.Unidade_VendaDR.buildIndex(dr, null);
            this.ProdutoDR.Unidade_FatorDR.buildIndex(dr, null);
            this.ProdutoDR.ClasseDR.buildIndex(dr, null);
            this.ProdutoDR.SubclasseDR.buildIndex(dr, null);
            this.ProdutoDR.FamiliaDR.buildIndex(dr, null);
            this.ProdutoDR.GrupoDR.buildIndex(dr, null);
            this.ProdutoDR.Classificacao_MercadologicaDR.buildIndex(dr, null);
            this.ProdutoDR.CestDR.buildIndex(dr, null);
            this.ProdutoDR.MarcaDR.buildIndex(dr, null);
            this.ProdutoDR.Area_ImpressaoDR.buildIndex(dr, null);
            this.ProdutoDR.ClasseImpostoDR.buildIndex(dr, null);
            // Grade and its size and colour records hang directly off this record, not off
            // ProdutoDR.
            this.ProdutoGradeDR.buildIndex(dr, null);
            this.ProdutoGradeDR.TamanhoDR.buildIndex(dr, null);
            this.ProdutoGradeDR.CorDR.buildIndex(dr, null);
            this.ProdutoDR.Combinado_ClassificacaoDR.buildIndex(dr, null);
            // Composition is also taken from this record directly.
            this.ProdutoComposicaoDR.buildIndex(dr, null);
            this.ProdutoDR.InformacaoNutricionalDR.buildIndex(dr, null);
        }
    }
}
