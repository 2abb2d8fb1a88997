using EntityDroid.Enumerators;
using EntityDroid.Util;
using System;

namespace EntityDroid
{
    [Serializable]
    public class ProdutoDroid
    {
        /// <summary>
        /// Código do produto
        /// </summary>
        public string Codigo { get; set; }
        /// <summary>
        /// Nome do produto
        /// </summary>
        public string Nome { get; set; }
        /// <summary>
        /// No financeiro, não utilizar a string Moeda caso contrário o controle será travado, 
        /// ocorre um erro de truncar casas decimais
        /// </summary>
        public int Preco_Decimal { get; set; }
        /// <summary>
        /// Indica se o produto pode ser vendido fracionado
        /// </summary>
        public bool Fracionado { get; set; }
        /// <summary>
        /// Número de casas do produto
        /// </summary>
        public int Qtde_Decimal { get; set; }
        /// <summary>
        /// Quantidade do produto
        /// </summary>
        public decimal Qtde { get; set; }        
        /// <summary>
        /// Venda por preço, define se o produto vai ser lançado a quantidade ou a R$
        /// </summary>
        public bool Venda_Por_Preco { get; set; }
        /// <summary>
        /// Se o produto é couvert
        /// </summary>
        public bool Produto_Couvert { get; set; }
        /// <summary>
        /// Se área de impressão do produto
        /// </summary>
        public Guid Area_Impressao__Ide { get; set; }
        /// <summary>
        /// Se o artigo é combinado
        /// </summary>
        public bool Combinado { get; set; }
        /// <summary>
        /// Qtde máxima do artigo de classificação colocado em produto_combinado
        /// </summary>
        public int Combinado_Qtde_Maxima { get; set; }
        /// <summary>
        /// Classificação de combinação
        /// </summary>
        public Guid Combinado_Classificacao__Ide { get; set; }
        /// <summary>
        /// Preço do produto
        /// </summary>
        public decimal Preco { get; set; }
        /// <summary>
        /// A quantidade atual do produto no estoque
        /// </summary>
        public decimal EstoqueAtual { get; set; }
        /// <summary>
        /// Etiqueta que sera impressa comandaR.pedidoR.produto_tipo_etiquetaR.Value
        /// 0 = nenhuma
        /// 1 = barras Preco
        /// 2 = barras Codigo
        /// 3 = barras Referência
        /// 4 = QRCode Código
        /// 5 = QRCode Preco
        /// </summary>
        public int TipoRetornoEtiqueta { get; set; }
        /// <summary>
        /// Se o produto será enviado para a balança
        /// </summary>
        public bool ExportarBalanca { get; set; }

        /// <summary>
        /// Only Codigo, Nome and Preco get explicit defaults; the other numbers start at zero and
        /// Area_Impressao__Ide at Guid.Empty.
        /// </summary>
        public ProdutoDroid()
        {
            Codigo = Nome = string.Empty;
            Preco = decimal.Zero;
        }

        /// <summary>
        /// Formats with Preco_Decimal places in pt-BR, e.g. 1234.5 with 2 places gives "1.234,50".
        /// The value is rounded, not truncated, despite the method name.
        /// </summary>
        public string precoFormatado
        {
            get => Preco.truncaCasaDecimal(Preco_Decimal);
        }

        /// <summary>
        /// Uses the current culture, unlike precoFormatado, which forces pt-BR.
        /// </summary>
        public string estoqueAtualFormatado
        {
            get => EstoqueAtual.ToString($"n{Qtde_Decimal}");
        }

        /// <summary>
        /// True only when TipoRetornoEtiqueta equals TipoEtiquetaRetornoEnumerator.Preco.
        /// </summary>
        public bool isEtiquetaRetornoPreco() =>
            TipoRetornoEtiqueta.Equals(TipoEtiquetaRetornoEnumerator.Preco.toInt());
    }
}
