/*
 * Pairs a branch and a price table for product import and derives a display label in Item and a
 * code in Valor from whichever of the two has a nonzero key.
 */
using Util.Extensions;

namespace Entity
{
    public class ProdutoImportWrapper
    {

        public Filial Filial { get; set; }
        public TabelaPreco TabelaPreco { get; set; }

        private string item { get; set; }
        /// <summary>
        /// The price-table check runs second, so when both keys are nonzero the label names the
        /// table.
        /// </summary>
        public string Item
        {
            get
            {
                if(this.Filial.Codigo.isNotZero())
                    item = string.Format("Estoque filial {0}",this.Filial.Codigo);

                if (this.TabelaPreco.Id.isNotZero())
                    item = "Tabela " + this.TabelaPreco.Nome;

                return item;
            }
            // Fills Valor with "F" plus the branch code or "T" plus the table id, the table
            // winning when both are set, then stores the given value as item.
            set
            {
                if (this.Filial.Codigo.isNotZero())
                {
                    item = string.Format("Estoque filial {0}", this.Filial.Codigo);
                    Valor = string.Format("F{0}", this.Filial.Codigo);
                }

                if (this.TabelaPreco.Id.isNotZero())
                {
                    item = "Tabela " + this.TabelaPreco.Nome;
                    Valor = string.Format("T{0}", this.TabelaPreco.Id);
                }


                item = value;
            }
        }

        public string Valor { get; set; }
        public ProdutoImportWrapper()
        {
            this.item = string.Empty;
            this.Valor = string.Empty;
            this.Filial = new Entity.Filial();
            this.TabelaPreco = new Entity.TabelaPreco();
        }
    }
}
