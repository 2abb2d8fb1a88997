using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A supplier of a product, with the code and name the supplier gives it (used to match entry notes).
    /// </summary>
    [Serializable]
    public class Produto_Fornecedores
    {
        public Cli_For Cli_For { get; set; }
        public Tamanho TamanhoObj { get; set; }
        public Cor CorObj { get; set; }
        public Guid Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public string Produto__Codigo_Grade { get; set; }
        public int Produto__Tamanho { get; set; }
        public int Produto__Cor { get; set; }
        public Guid Cli_For__Ide { get { return Cli_For.Ide; } set { Cli_For.Ide = value; } }
        public long Cli_For__Codigo { get { return Cli_For.Codigo; } set { Cli_For.Codigo = value; } }
        public string Codigo_Fornecedor { get; set; }
        public string NomeProdutoNoFornecedor { get; set; }
        public decimal Caixa_Com { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public Produto_Fornecedores()
        {
            Cli_For = new Cli_For();
            TamanhoObj = new Tamanho();
            CorObj = new Cor();
            Ide = Guid.Empty;
            Produto__Ide = Guid.Empty;
            Produto__Codigo = string.Empty;
            ProdutoGrade__Ide = Guid.Empty;
            Produto__Codigo_Grade = string.Empty;
            Produto__Tamanho = 0;
            Produto__Cor = 0;
            Codigo_Fornecedor = string.Empty;
            NomeProdutoNoFornecedor = string.Empty;
            Caixa_Com = 0;
            Data_Alteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }

        /// <summary>
        /// The product of the row; setting it fills the product fields the row stores. Not
        /// serialized, so a product and its suppliers do not refer to each other in JSON.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Produto Produto
        {
            get => produto;
            set
            {
                produto = value ?? new Produto();
                Produto__Ide = produto.Ide;
                Produto__Codigo = produto.Codigo;
            }
        }
        private Produto produto = new Produto();

        public bool isAtivo() => !Status.Equals(Registro.Status.Apagado.toInt());
    }
}
