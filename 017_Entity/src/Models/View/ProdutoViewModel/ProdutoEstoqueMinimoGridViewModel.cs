/*
 * Holds one stock row for a grid: branch, current, minimum and ideal stock, size, colour, location
 * and grade. Each of the three read-only properties joins a code and a name with " - ". For
 * example, TamanhoCodigo 3 and TamanhoNome "M" give "3 - M", and a null name leaves "3 - ".
 */
using System;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoEstoqueMinimoGridViewModel
    {
        public Guid IdeEstoqueAtual { get; set; }
        public int Filial__Codigo { get; set; }
        public String Filial__Nome { get; set; }
        public decimal Estoque { get; set; }
        public decimal EstoqueMinimo { get; set; }
        public decimal EstoqueIdeal { get; set; }
        public int TamanhoCodigo { get; set; }
        public String TamanhoNome { get; set; }
        public int CorCodigo { get; set; }
        public String CorNome { get; set; }
        public String Localizacao { get; set; }
        public int FilialEfetivaEstoque { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public String ProdutoGrade__Codigo { get; set; }

        public String TamanhoCodigoNome => $"{TamanhoCodigo} - {TamanhoNome}";
        public String CorCodigoNome => $"{CorCodigo} - {CorNome}";
        public String FilialCodigoNome => $"{Filial__Codigo} - {Filial__Nome}";
    }
}
