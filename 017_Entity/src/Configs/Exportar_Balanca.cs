/*
 * Scale export settings: the last path, the scale type as text, Filizola and Toledo layout
 * numbers, a price table Ide and an interval. Both layouts are kept as integers taken from their
 * enums through toInt.
 */
using System;
using System.ComponentModel;
using Util.Extensions;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators.BalancaEnumerators;

namespace Entity.Configs
{
    public class Exportar_Balanca 
    {
        public string UltimoCaminhoSalvo { get; set; }
        /// <summary>
        /// Stores the number of TIPO_BALANCA as text ("1" or "2"), the value the export compares.
        /// </summary>
        public string TipoBalanca { get; set; }
        public int LayoutFilizola { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public int Intervalo { get; set; }
        public int LayoutToledo { get; set; }
        public string TELA = "EXPORTAR_PRODUTO_BALANCA";

        /// <summary>
        /// INDUSTRIALIZADO shares value 1 with RDC_39_40 and TXT_360 shares value 2 with RDC_360,
        /// so a stored 1 or 2 cannot tell an alias from its pair.
        /// </summary>
        public enum LAYOUT_FILIZOLA
        {
            NONE,
            RDC_39_40,
            RDC_360,
            INDUSTRIALIZADO = RDC_39_40,
            TXT_360 = RDC_360
        }

        /// <summary>
        /// Numbering starts at 1, and each member's Description holds a one-letter code.
        /// </summary>
        public enum TIPO_BALANCA
        {
            [Description("F")] FILIZOLA = 1,
            [Description("T")] TOLEDO = 2
        }

        public Exportar_Balanca()
        {
            this.UltimoCaminhoSalvo = string.Empty;
            // TipoBalanca starts as empty text, so it matches neither "1" nor "2" until it is set.
            this.TipoBalanca = string.Empty;
            this.TabelaPreco__Ide = Guid.Empty;
            this.Intervalo = 0;
            this.LayoutFilizola = LAYOUT_FILIZOLA.NONE.toInt();
            this.LayoutToledo = LayoutToledoEnumerator.None.toInt();
        }
    }
}
