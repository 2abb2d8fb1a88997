/*
 * Maps joined query rows into Adicional entities, attaching the added product and, depending on
 * the variant, its mercadological classification, its price or a base product. Each buildIndex
 * variant finds column ordinals once and stores them in this record and its child records. The
 * matching fill variant then reads each row through those stored ordinals, so a fill must follow
 * its own buildIndex on the same reader.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class AdicionalDR : AdicionalCoreDR
    {
        public ProdutoDR ProdutoAdicionalDR = new ProdutoDR();
        public Classificacao_MercadologicaDR ClassificacaoMercadologicaDR = new Classificacao_MercadologicaDR();
        public FotoDR FotoDR = new FotoDR();

        /// <summary>
        /// Indexes this record's columns under the given alias, then indexes the classification and
        /// product columns under their own default naming.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.ClassificacaoMercadologicaDR.buildIndexJoin(dr);
            this.ProdutoAdicionalDR.buildIndex(dr);
        }

        public override Adicional fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.ClassificacaoMercadologica = this.ClassificacaoMercadologicaDR.fillJoin(dr);
            obj.ProdutoAdicional = this.ProdutoAdicionalDR.fill(dr);
            return obj;
        }

        public void buildIndexAdicionaisPDV(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.ProdutoAdicionalDR.buildIndex(dr);
            this.ProdutoAdicionalDR.ProdutoPrecoDR.buildIndex(dr);
        }
        
        /// <summary>
        /// Puts the price on Produto_Preco1 as a single value, while the WithPreco variant below
        /// appends it to the Precos collection.
        /// </summary>
        public Adicional fillJoinAdicionaisPDV(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.ProdutoAdicional = this.ProdutoAdicionalDR.fill(dr);
            obj.ProdutoAdicional.Produto_Preco1 = this.ProdutoAdicionalDR.ProdutoPrecoDR.fill(dr);
            return obj;
        }
        
        public void buildIndexJoinProduto(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.ProdutoAdicionalDR.buildIndex(dr);
        }
        
        public Adicional fillJoinJoinProduto(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.ProdutoAdicional = this.ProdutoAdicionalDR.fill(dr);
            return obj;
        }

        public void buildIndexJoinProdutoWithPreco(SqlDataReader dr)
        {
            this.buildIndex(dr);
            this.ProdutoAdicionalDR.buildIndex(dr);
            this.ProdutoAdicionalDR.ProdutoPrecoDR.buildIndex(dr);
        }

        public Adicional fillJoinJoinProdutoWithPreco(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.ProdutoAdicional = this.ProdutoAdicionalDR.fill(dr);
            // Relies on fill returning a product whose Precos collection already exists, and adds
            // one price for each row read.
            obj.ProdutoAdicional.Precos.Add(this.ProdutoAdicionalDR.ProdutoPrecoDR.fill(dr));
            return obj;
        }

        public void buildIndexJoinIfood(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.ProdutoDR.buildIndex(dr);
            // The "Adicional" alias keeps these product lookups apart from those of ProdutoDR,
            // which is indexed with no alias, so two sets of product columns in one row resolve to
            // different ordinals.
            this.ProdutoAdicionalDR.buildIndex(dr, "Adicional");
            this.ProdutoAdicionalDR.Classificacao_MercadologicaDR.buildIndexJoinWithoutFotos(dr);
        }

        public Adicional fillJoinIfood(SqlDataReader dr)
        {
            var obj = this.fill(dr);
            obj.Produto = this.ProdutoDR.fill(dr);
            obj.ProdutoAdicional = this.ProdutoAdicionalDR.fill(dr);
            obj.ProdutoAdicional.Classificacao_Mercadologica = this.ProdutoAdicionalDR.Classificacao_MercadologicaDR.fillJoinWithoutFotos(dr);
            return obj;
        }
    }
}
