/*
 * Holds the ST and FCP-ST figures of a product's last purchase.
 * FundoCombatePobrezaStRetidoAnteriormente treats a non-empty Ide as proof that such a purchase
 * exists. It multiplies BaseFcpStRetido and ValorFcpStRetido by the item quantity, so these are
 * kept per unit.
 */
using System;

namespace DFe.Entity
{
    public class ProdutoUltimaCompraDFe
    {
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public DateTime Data { get; set; }
        public decimal BaseStRetido { get; set; }
        public decimal ValorIcmsSubstituto { get; set; }
        public decimal ValorIcmsStRetido { get; set; }
        public decimal PercentualIcmsSt { get; set; }

        public decimal BaseFcpStRetido { get; set; }
        public decimal PercentualFcpStRetido { get; set; }
        public decimal ValorFcpStRetido { get; set; }

        public DateTime DataAlteracao { get; set; }

        public ProdutoUltimaCompraDFe()
        {
            // A new instance has an empty Ide, which the withheld FCP-ST step reads as no last
            // purchase.
            Ide = Produto__Ide = Movimento__Ide = Guid.Empty;
            Data = DataAlteracao = DFe.Util.Tool.getDefaultDateTime();
            BaseStRetido = ValorIcmsSubstituto = ValorIcmsStRetido = PercentualIcmsSt = BaseFcpStRetido = PercentualFcpStRetido = ValorFcpStRetido = default(decimal);
        }
    }
}
