/*
 * Describes one product line of a transfer: the product and grade, the sent and checked
 * quantities, the unit and total values, the price table, and data about reversing its stock
 * effect. The __Ide and __Codigo properties forward into the contained Produto and TabelaPreco,
 * which the constructor creates so that they work at once. Tipo holds a movement type's
 * description text, and Transferencia compares it with the CANCELADO description to hide cancelled
 * lines.
 */
using System;
using Util;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.SqlTypes;
using System.Security.AccessControl;

namespace Entity
{
    [Serializable]
    public class Transferencia_Produto
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Transferencia__Ide { get; set; }
        public Produto Produto { get; set; }
        public string Produto__Codigo { get => this.Produto.Codigo; set => this.Produto.Codigo = value; }
        public Guid Produto__Ide { get => this.Produto.Ide; set => this.Produto.Ide = value; }
        /// <summary>
        /// Reaches two levels in, through Produto.SelectedGrade, so it depends on the product
        /// holding a selected grade object.
        /// </summary>
        public Guid ProdutoGrade__Ide { get => this.Produto.SelectedGrade.Ide; set => this.Produto.SelectedGrade.Ide = value; }
        public decimal Qtde { get; set; }
        public decimal Qtde_Conferencia { get; set; }
        public decimal Valor_Unit { get; set; }
        /// <summary>
        /// Stored as set; nothing here derives it from Qtde and Valor_Unit.
        /// </summary>
        public decimal Valor_Total { get; set; }
        public TabelaPreco Tabela_Preco { get; set; }
        public Guid Tabela_Preco__Ide { get => Tabela_Preco.Ide; set => Tabela_Preco.Ide = value; }
        public DateTime Data_Alteracao { get; set; }   
        public string Produto__Tipo { get; set; }
        public string Produto__Codigo_Grade { get; set; }
        public int Produto__Tamanho { get; set; }
        public int Produto__Cor { get; set; }
        public string Tipo { get; set; }

        /// <summary>
        /// Fields for undoing this line's stock effect: the flag, the date, who did it (by Ide),
        /// the machine MAC and name, and the version.
        /// </summary>
        public bool DesefetivadoEstoque { get; set; }
        public DateTime DesefetivadoEstoqueData { get; set; }
        public Guid DesefetivadoEstoquePor__Ide { get; set; }
        public string DesefetivadoEstoqueMachineMac { get; set; }
        public string DesefetivadoEstoqueMachineName { get; set; }
        public string DesefetivadoEstoqueVersao { get; set; }
        public bool DesefetivadoEstoqueBridge { get; set; }

        public bool SaveWeb { get; set; }

        public Transferencia_Produto()
        {
            Ide = Guid.Empty;
            Id = 0;
            Transferencia__Ide = Guid.Empty;
            this.Produto = new Produto();
            Qtde = 0;
            Qtde_Conferencia = decimal.Zero;
            Valor_Unit = decimal.Zero;
            Valor_Total = decimal.Zero;
            Data_Alteracao = Tool.getDefaultDateTime();
            Produto__Tipo = string.Empty;
            Produto__Codigo_Grade = string.Empty;
            Produto__Tamanho = 0;
            Produto__Cor = 0;
            Tipo = string.Empty;
            DesefetivadoEstoque = false;
            DesefetivadoEstoqueData = Tool.getDefaultDateTime();
            DesefetivadoEstoquePor__Ide = Guid.Empty;
            DesefetivadoEstoqueMachineMac = string.Empty;
            DesefetivadoEstoqueMachineName = string.Empty;
            DesefetivadoEstoqueVersao = string.Empty;
            DesefetivadoEstoqueBridge = false;
            Tabela_Preco = new TabelaPreco();
            SaveWeb = false;
        }

        /// <summary>
        /// Quantities and the unit value use masks supplied by Produto. The total instead always
        /// uses "n2", which gives two decimals with group separators in the current culture.
        /// </summary>
        public string getStrQtde => Qtde.ToString(this.Produto.getMaskQtde);
        public string getStrValor_Unit => Valor_Unit.ToString(this.Produto.getMaskValor);
        public string getStrValorTotal => Valor_Total.ToString("n2");
        public string getStrQtdeConferencia => Qtde_Conferencia.ToString(this.Produto.getMaskQtde);
    }
}
