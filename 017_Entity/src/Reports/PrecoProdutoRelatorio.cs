using System;
using Util;

namespace Entity.Reports
{
    /// <summary>
    /// The price of a product in a price table, with the date it was last changed.
    /// </summary>
    [Serializable]
    public class PrecoProdutoRelatorio
    {
        public string Produto__Codigo { get; set; } = string.Empty;
        public string Produto__Nome { get; set; } = string.Empty;
        public string NomeTabela { get; set; } = string.Empty;
        public decimal Preco { get; set; }
        public DateTime DataAlteracao { get; set; } = Tool.getDefaultDateTime();
    }

    /// <summary>
    /// A product's leaflet (promotion) price in a price table beside its normal price, with the
    /// promotion's first and last day.
    /// </summary>
    [Serializable]
    public class ProdutoPromocaoRelatorio : PrecoProdutoRelatorio
    {
        public decimal PrecoPromocao { get; set; }
        public DateTime Inicio { get; set; } = Tool.getDefaultDateTime();
        public DateTime Fim { get; set; } = Tool.getDefaultDateTime();
    }

    /// <summary>
    /// A product's quantity and value sent by the posted transfers of a period.
    /// </summary>
    [Serializable]
    public class RelTransferenciaExtratoProdutos
    {
        public string Produto__Codigo { get; set; } = string.Empty;
        public string Produto__Nome { get; set; } = string.Empty;
        public decimal Qtde { get; set; }
        public decimal Valor_Total { get; set; }
    }

    /// <summary>
    /// The posted transfers of a period from one branch to another: how many, and their value.
    /// </summary>
    [Serializable]
    public class RelTransferenciasPorFilialResumido
    {
        public int Filial_Origem { get; set; }
        public int Filial_Destino { get; set; }
        public int QtdeTransferencias { get; set; }
        public decimal Valor_Total { get; set; }
    }
}
