/*
 * Links a variant product to a child product and up to three variations, with a price and current
 * stock for the combination. Each __Ide property reads and writes the Ide of the object behind it,
 * so the constructor creates every related object before those forwarders are used.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class ProdutoVariacao
    {
        #region Basic
        public int Id { get; set; }
        public Guid Ide { get; set; }

        #region ProdutoVariante
        public Produto ProdutoVariante { get; set; }
        /// <summary>
        /// Forwards to ProdutoVariante.Ide; assigning null to ProdutoVariante makes this throw
        /// NullReferenceException, and the same holds for the other forwarders.
        /// </summary>
        public Guid ProdutoVariante__Ide
        {
            get { return this.ProdutoVariante.Ide; }
            set { this.ProdutoVariante.Ide = value; }
        }
        #endregion /ProdutoVariante

        #region ProdutoFilho
        public Produto ProdutoFilho { get; set; }
        public Variacao Variacao1 { get; set; }

        public Guid ProdutoFilho__Ide
        {
            get { return this.ProdutoFilho.Ide; }
            set { this.ProdutoFilho.Ide = value; }
        }

        public Guid Variacao1__Ide
        {
            get { return this.Variacao1.Ide; }
            set { this.Variacao1.Ide = value; }
        }

        public Variacao Variacao2 { get; set; }
        public Guid Variacao2__Ide
        {
            get { return this.Variacao2.Ide; }
            set { this.Variacao2.Ide = value; }
        }

        public Variacao Variacao3 { get; set; }
        public Guid Variacao3__Ide
        {
            get { return this.Variacao3.Ide; }
            set { this.Variacao3.Ide = value; }
        }
        #endregion /ProdutoFilho

        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        #endregion /Basic

        #region Complement
        public ProdutoVariacao()
        {
            this.Id = 0;
            this.Ide = Guid.Empty;

            this.ProdutoVariante = new Produto();

            this.ProdutoFilho = new Produto();
            this.Variacao1 = new Variacao();
            this.Variacao2 = new Variacao();
            this.Variacao3 = new Variacao();
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
            this.EstoqueAtual = decimal.Zero;

            this.ProdutoPreco = new ProdutoPreco();
        }

        public decimal EstoqueAtual { get; set; }
        public ProdutoPreco ProdutoPreco { get; set; }

        #region getters
        /// <summary>
        /// Formats Preco with the format string returned by the child product's getMaskValor.
        /// </summary>
        public string getStrValor_Unit => ProdutoPreco.Preco.ToString(this.ProdutoFilho.getMaskValor);
        #endregion /getters
        #endregion /Complement
    }
}
