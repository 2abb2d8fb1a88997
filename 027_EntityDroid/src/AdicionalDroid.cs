/*
 * Describes an add-on entry that points to a product, with flags for asking for an observation or
 * a quantity, an ordering value and an integer type.
 */
using EntityDroid.Util;
using System;
using System.ComponentModel;

namespace EntityDroid
{
    public class AdicionalDroid
    {
        public Guid Ide { get; set; }
        public ProdutoDroid ProdutoAdicional { get; set; }
        public bool SolicitarObservacao { get; set; }
        public bool SolicitarQtde { get; set; }
        public int Ordem { get; set; }
        public int Tipo { get; set; }
        public string getPreco { get; set; }

        public AdicionalDroid()
        {
            // Creates an empty ProdutoDroid so ProdutoAdicional is not null on a new instance.
            this.ProdutoAdicional = new ProdutoDroid();
        }

        /// <summary>
        /// Members take the values 0, 1 and 2 in declaration order, and Description supplies each
        /// one's display text.
        /// </summary>
        public enum TIPO_ADICIONAL
        {
            [Description("Com/Sem")]
            COM_SEM,
            [Description("Com")]
            COM,
            [Description("Sem")]
            SEM
        }
    }
}
