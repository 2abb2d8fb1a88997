/*
 * Holds one item line of a transfer as public auto-properties with no logic. It refers to other
 * records only through its Guid and code fields, and nothing here checks those fields. Unset Guids
 * are Guid.Empty and unset dates are DateTime.MinValue.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// TransferenciaProduto as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class TransferenciaProdutoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Transferencia__Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public decimal Qtde { get; set; }
        public decimal QtdeConferencia { get; set; }
        /// <summary>
        /// ValorTotal is stored as its own field, and nothing here ties it to Qtde times ValorUnit,
        /// so the two can disagree.
        /// </summary>
        public decimal ValorUnit { get; set; }
        public decimal ValorTotal { get; set; }
        public Guid TabelaPreco__Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public string Produto__Tipo { get; set; }
        public string Produto__Codigo_Grade { get; set; }
        public int Produto__Tamanho { get; set; }
        public int Produto__Cor { get; set; }
        public string Tipo { get; set; }
        /// <summary>
        /// Nothing links this flag to the Desefetivado fields below it; each one is set on its own,
        /// and an unset date stays DateTime.MinValue.
        /// </summary>
        public bool DesefetivadoEstoque { get; set; }
        public DateTime DesefetivadoEstoqueData { get; set; }
        public Guid DesefetivadoEstoquePor__Ide { get; set; }
        public string DesefetivadoEstoqueMachineMac { get; set; }
        public string DesefetivadoEstoqueMachineName { get; set; }
        public string DesefetivadoEstoqueVersao { get; set; }
        public bool DesefetivadoEstoqueBridge { get; set; }
        public bool SaveWeb { get; set; }
    }
}
