/*
 * Carries one stock row as plain get/set properties with no logic of its own, so the name-based
 * mapping fills and reads it member by member. Related records appear both as plain numbers
 * (Filial, Tamanho, Cor) and as Guid members ending in __Ide.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// EstoqueAtual as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class EstoqueAtualWebViewModel : BaseWebViewModel
    {
        public int Id { get; set; }
        public int Filial { get; set; }
        /// <summary>
        /// Qtde, EstoqueMinimo and EstoqueIdeal are decimal, so fractional amounts such as 2.5 pass
        /// through without rounding, and nothing here checks that Qtde stays above EstoqueMinimo.
        /// </summary>
        public decimal Qtde { get; set; }
        public decimal EstoqueMinimo { get; set; }
        public decimal EstoqueIdeal { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool Iniciado { get; set; }
        public string Produto__Codigo_Grade { get; set; }
        public int Tamanho { get; set; }
        public int Cor { get; set; }
        public Guid Ide { get; set; }
        public int Status { get; set; }
        public string Produto { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public bool SaveWeb { get; set; }
        public string Localizacao { get; set; }
        public int FilialEfetivaEstoque { get; set; }
        public Guid Tamanho__Ide { get; set; }
        public Guid Cor__Ide { get; set; }
    }
}
