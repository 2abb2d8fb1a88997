using System.ComponentModel;

namespace Entity.Enumerators.ScanntechEnumerators
{
    /// <summary>
    /// campo 'id_canal_de_venda'
    /// </summary>
    public enum CanaisVendaScanntechEnumerator
    {
        /// <summary>
        /// The numbers are sent as id_canal_de_venda, so they must match that field's codes; there
        /// is no zero member.
        /// </summary>
        [Description("VENDA NA LOJA")]
        VendaNaLoja = 1,
        [Description("E-COMMERCE")]
        ECommerce = 2,
        // The name the Scanntech client gives the sale at the register.
        [Description("VENDA NA LOJA")]
        CAIXA = VendaNaLoja
    }
}
