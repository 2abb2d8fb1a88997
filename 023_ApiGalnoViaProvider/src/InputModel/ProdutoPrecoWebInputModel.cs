/*
 * Transfers one ProdutoPreco row, tied to a product and a price table, with the cost and tax parts
 * beside the price as separate decimals. No member computes Preco or Markup from the others, so
 * whatever fills this object must supply a consistent set.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ProdutoPreco as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoPrecoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public decimal Preco { get; set; }
        public decimal Margem { get; set; }
        public DateTime DataAlteracao { get; set; }
        public decimal CustoBase { get; set; }
        public decimal Icms { get; set; }
        public decimal Ipi { get; set; }
        public decimal Frete { get; set; }
        public decimal Seguro { get; set; }
        public decimal Outros { get; set; }
        public decimal Markup { get; set; }
        public decimal Desconto { get; set; }
        public decimal Comissao { get; set; }
        public decimal CustoOperacional { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public int IdMercos { get; set; }
        public Guid AlteradoPor__Ide { get; set; }
        public bool SaveWeb { get; set; }
        public decimal PrecoEncarte { get; set; }
        /// <summary>
        /// EncarteInicio and EncarteFim are non-nullable DateTime. When no period is set they still
        /// hold default(DateTime), so PrecoEncarte alone does not show whether a period applies.
        /// </summary>
        public DateTime EncarteInicio { get; set; }
        public DateTime EncarteFim { get; set; }
        public decimal PisPorFora { get; set; }
        public decimal CofinsPorFora { get; set; }
        public decimal FcpSt { get; set; }
    }
}
