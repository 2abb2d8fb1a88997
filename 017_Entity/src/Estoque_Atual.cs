using System;
using Entity.Enumerators.ProdutoEnumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    /// <summary>
    /// Tabela Estoque_Atual
    /// </summary>
    public class Estoque_Atual
    {
        public int Id { get; set; }

        public int Filial { get; set; }

        public decimal Qtde { get; set; }

        /// <summary>
        /// Estoque Mínimo
        /// </summary>
        public decimal Estoque_Minimo { get; set; }

        /// <summary>
        /// Estoque Ideal
        /// </summary>
        public decimal Estoque_Ideal { get; set; }

        public DateTime Data_Alteracao { get; set; }

        /// <summary>
        /// Caso o novo código seja estar entrando na classe, será iniciado como false, 
        /// é o true qnd o estoque é mudado por algum controle
        /// </summary>
        public bool Iniciado { get; set; }

        #region PROPRIEDADES PRODUTO

        /// <summary>
        /// Foi necessário inserir o Codigo_Grade aqui, pois depois ele não é mais usado, 
        /// mas é necessário no insert do estoque em produto_grade
        /// </summary>
        public string Produto__Codigo_Grade { get; set; }

        /// <summary>
        /// Key para saber qual o tamanho desse estoque.
        /// </summary>
        public int Tamanho { get; set; }

        /// <summary>
        /// Coluna usada para diferenciar o estoque pelo Código da Cor do tabela Cor
        /// </summary>
        public int Cor { get; set; }
        #endregion

        public Guid Ide { get; set; }

        public int Status { get; set; }

        #region PROPERTIES PRODUTO
        public Produto objProduto { get; set; }

        public String Produto
        {
            get
            {
                if (objProduto == null)
                    objProduto = new Produto();

                return objProduto.Codigo;
            }
            set
            {
                if (objProduto == null)
                    objProduto = new Produto();

                objProduto.Codigo = value;
            }
        }

        public Guid Produto__Ide { get => objProduto.Ide; set => objProduto.Ide = value; }

        public Guid ProdutoGrade__Ide { get => objProduto.SelectedGrade.Ide; set => objProduto.SelectedGrade.Ide = value; }
        #endregion

        public bool SaveWeb { get; set; }

        public String Localizacao { get; set; }

        /// <summary>
        /// Tentativa de globalizar a informação no banco de dados para qual o codigo da filial com
        /// a propriedade EstoqueGlobal true.
        /// </summary>
        public int FilialEfetivaEstoque { get; set; }

        #region CONSTRUTORES
        public Estoque_Atual() : base()
        {
            Ide = Guid.Empty;
            Id = 0;

            Filial = 0;

            Qtde = 0;

            Estoque_Minimo = 0;

            Estoque_Ideal = 0;

            Data_Alteracao = Util.Tool.getDefaultDateTime();

            Iniciado = false;

            #region VALORES PADRÕES
            Produto__Codigo_Grade = String.Empty;
            Tamanho = 0;
            Cor = 0;
            #endregion

            Status = Util.Enumerators.Registro.Status.Active.toInt();

            objProduto = new Produto();

            SaveWeb = false;

            Localizacao = String.Empty;

            FilialEfetivaEstoque = FilialEfetivaEstoqueProdutoEnumerator.Atual.toInt();

            Tamanho__Ide = Cor__Ide = Guid.Empty;
        }
        #endregion

        public Guid Tamanho__Ide { get; set; }
        public Guid Cor__Ide { get; set; }
    }
}
