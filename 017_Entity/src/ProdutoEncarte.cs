/*
 * Associates a product with an encarte at a given PrecoEncarte, keeping both the Produto object
 * and its Ide.
 */
using System;

namespace Entity
{
    [Serializable]
    public class ProdutoEncarte
    {
        public Guid Ide { get; set; }
        /// <summary>
        /// Produto__Ide is a separate copy of the product's Guid, so changing Produto later does
        /// not update it.
        /// </summary>
        public Guid Produto__Ide { get; set; }
        public Guid Encarte__Ide { get; set; }
        public decimal PrecoEncarte { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        
        public Produto Produto { get; set; }
        
        public ProdutoEncarte()
        {
            Ide = Guid.Empty;
            Produto__Ide = Guid.Empty;
            Encarte__Ide = Guid.Empty;
            PrecoEncarte = Decimal.Zero;
            DataAlteracao = Util.Tool.getDefaultDateTime();
            SaveWeb = false;
            // The parameterless constructor leaves Status at 0, whereas the product-based
            // constructor sets the NORMAL status.
            Status = 0;
            Produto = new Produto();
        }
        
        public ProdutoEncarte(Produto produto)
        {
            Ide = Guid.Empty;
            Produto__Ide = produto.Ide;
            Encarte__Ide = Guid.Empty;
            PrecoEncarte = Decimal.Zero;
            DataAlteracao = Util.Tool.getDefaultDateTime();
            Status = Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.NORMAL);
            SaveWeb = false;
            Produto = produto;
        }
        
        /// <summary>
        /// True for any Status other than APAGADO, including the 0 set by the parameterless
        /// constructor.
        /// </summary>
        public bool isNotApagado() => !Status.Equals(Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.APAGADO));
    }
}
