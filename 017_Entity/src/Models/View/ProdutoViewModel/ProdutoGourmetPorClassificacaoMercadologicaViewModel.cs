/*
 * Holds a product listed under a merchandising classification: order, code, name, stock, price and
 * decimal places, the sell-by-price flag, the photo bytes, the kit and combined flags, and the
 * PrecoEncarte period and price.
 */
using System;
using Util;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoGourmetPorClassificacaoMercadologicaViewModel
    {
        public Guid Ide { get; set; }
        public Guid ClassificacaoMercadologicaIde { get; set; }
        public int OrdemFavorito { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public decimal EstoqueAtual { get; set; }
        public decimal Preco { get; set; }
        public int Preco_Decimal { get; set; }
        public int Qtde_Decimal { get; set; }
        public Boolean Venda_Por_Preco { get; set; }
        public Byte[] Foto { get; set; }
        public Boolean UtilizaKit { get; set; }
        public Boolean Combinado { get; set; }
        public DateTime EncarteInicio { get; set; }
        public DateTime EncarteFim { get; set; }
        public decimal PrecoEncarte { get; set; }

        public ProdutoGourmetPorClassificacaoMercadologicaViewModel()
        {
            Ide = Guid.Empty;
            ClassificacaoMercadologicaIde = Guid.Empty;
            OrdemFavorito = 0;
            Codigo = Nome = String.Empty;
            // EstoqueAtual and Preco start as zero with a scale of 2, that is 0.00. PrecoEncarte
            // is left at the plain decimal default, and Foto starts as an empty array rather than
            // null.
            decimal d = new Decimal(0, 0, 0, false, 2);
            EstoqueAtual = Preco = d;
            Preco_Decimal = Qtde_Decimal = 0;
            Venda_Por_Preco = false;
            Foto = new Byte[0];
            UtilizaKit = Combinado = false;
            EncarteInicio = EncarteFim = Tool.getDefaultDateTime();
        }
    }
}
