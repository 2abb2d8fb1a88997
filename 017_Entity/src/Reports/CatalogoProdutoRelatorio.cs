/*
 * Row holder for a product catalogue entry joining product, price, price table, photo and grade.
 * The constructor fills four of the five parts with empty instances but leaves ProdutoGrade null.
 * ProdutoGrade therefore has to be set before ProdutoGradeProduto__Ide is read, or that getter
 * throws NullReferenceException.
 */
using System;
using Util.Extensions;

namespace Entity.Reports
{
    public class CatalogoProdutoRelatorio
    {
        public Produto Produto { get; set; }
        public ProdutoPreco ProdutoPreco { get; set; }
        public TabelaPreco TabelaPreco { get; set; }
        public Foto Foto { get; set; }
        public ProdutoGrade ProdutoGrade { get; set; }

        public CatalogoProdutoRelatorio()
        {
            this.Produto = new Produto();
            this.ProdutoPreco = new ProdutoPreco();
            this.TabelaPreco = new TabelaPreco();
            this.Foto = new Foto();
        }

        public Guid ProdutoPrecoProduto__Ide
        {
            get { return this.ProdutoPreco.Produto__Ide; }
        }

        public Guid ProdutoGradeProduto__Ide
        {
            get { return this.ProdutoGrade.Produto__Ide; }
        }

        /// <summary>
        /// Loads the embedded image resource and converts it to bytes with toByteArray on every
        /// read, disposing the Image once the bytes are taken.
        /// </summary>
        public Byte[] ImagemNaoCarregada
        {
            get
            {
                using (System.Drawing.Image Image = Entity.Properties.Resources.naocarregada)
                {
                    return Image.toByteArray();
                }
            }
        }

    }
}
