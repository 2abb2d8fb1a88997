using System;

namespace Entity.Reports
{
    /// <summary>
    /// One row of the entry (purchase) reports and of the stock count difference report: the
    /// item of the entry note with its note, supplier, product and price.
    /// </summary>
    [Serializable]
    public class RelEntradas
    {
        /// <summary>
        /// Which date of the entry note the report's period filters on, numbered as the entry
        /// report window's date combo (RelDesempenhoDeComprasParameter.TIPO_DATA) numbers them.
        /// </summary>
        public enum TIPO_DATA
        {
            DATA_MOVIMENTO = 0,
            DATA_EMISSAO = 1,
            DATA_RECEBIMENTO = 2
        }

        /// <summary>
        /// Which rows of a stock count the difference report lists: any difference, only the
        /// counted-over ones or only the missing ones.
        /// </summary>
        public enum TipoDiferencaContagem
        {
            DIFERENTE = 0,
            Normal = DIFERENTE,
            SOBRA = 1,
            Positiva = SOBRA,
            FALTA = 2,
            Negativa = FALTA
        }

        public decimal Valor_Compra { get; set; }
        public decimal Total_Compra { get; set; }
        public decimal Estoque_Atual { get; set; }
        public DateTime Data { get; set; }
        public Filial Filial { get; set; }
        public Cli_For Fornecedor { get; set; }
        public Movimento Movimento { get; set; }
        public Movimento_Produto Movimento_Produto { get; set; }
        public Produto Produto { get; set; }
        public ProdutoPreco Produto_Preco { get; set; }
        public ProdutoGrade ProdutoGrade { get; set; }
        public Cor Cor { get; set; }
        public Tamanho Tamanho { get; set; }
        public Funcionario Funcionario { get; set; }

        public RelEntradas()
        {
            Data = Util.Tool.getDefaultDateTime();
            Filial = new Filial();
            Fornecedor = new Cli_For();
            Movimento = new Movimento();
            Movimento_Produto = new Movimento_Produto();
            Produto = new Produto();
            Produto_Preco = new ProdutoPreco();
            ProdutoGrade = new ProdutoGrade();
            Cor = new Cor();
            Tamanho = new Tamanho();
            Funcionario = new Funcionario();
        }
    }
}
