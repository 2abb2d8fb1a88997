/*
 * Holds a product's id, name and four codes, and picks which code to show from the PriorizarCodigo
 * setting of the logged-in branch.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoBaseViewModel
    {
        public Guid Ide { get; set; }
        public string Codigo { get; set; }
        public string CodigoFabricante1 { get; set; }
        public string CodigoFabricante2 { get; set; }
        public string CodigoEan { get; set; }
        public string Nome { get; set; }

        public string getCodigoPadraoFilial()
        {
            // Compares the setting with the descriptions of three TIPO_CODIGO_PRODUTO values in
            // turn. The matching code falls back to Codigo when it fails isNotEmpty, and any other
            // setting returns Codigo. For example, with the CODIGO_FABRICANTE2 priority and an
            // empty CodigoFabricante2, Codigo is returned.
            if(Login.get.Filial.PriorizarCodigo.Equals(Produto.TIPO_CODIGO_PRODUTO.CODIGO_FABRICANTE1.toStringDescription()))
                return CodigoFabricante1.isNotEmpty() ? CodigoFabricante1 : Codigo;
            else if(Login.get.Filial.PriorizarCodigo.Equals(Produto.TIPO_CODIGO_PRODUTO.CODIGO_FABRICANTE2.toStringDescription()))
                return CodigoFabricante2.isNotEmpty() ? CodigoFabricante2 : Codigo;
            else if(Login.get.Filial.PriorizarCodigo.Equals(Produto.TIPO_CODIGO_PRODUTO.EAN.toStringDescription()))
                return CodigoEan.isNotEmpty() ? CodigoEan : Codigo;
            else
                return Codigo;
        }
    }
}
