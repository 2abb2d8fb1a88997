/*
 * Holds what a product grid search works with: size and color lists, the product grid rows, a list
 * of dynamic row objects and a list of rows for stock entry, plus two mode flags. The four
 * constants are fixed string names exposed to other code.
 */
using Entity.Configs;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Entity.Interfaces;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;

namespace Entity.Parameter
{
    public class ProdutoSearchGradeParameter
    {
        #region Constantes 
        public const string NomeCabecalhoEixoY = "cabecalhoEixoY";
        public const string NomeCabecalhoEixoYFilial = "cabecalhoEixoYFilial";
        public const string NomeColunaTotal = "colunaTotal";
        public const string NomeColunaGrade = "grade";
        #endregion

        #region Attributes
        public List<Tamanho> Tamanhos { get; set; }
        public List<Cor> Cores { get; set; }
        public List<dynamic> ListExpandoObjProdutosGrade { get; set; }
        public List<ProdutoGrade> ListProdutoGrade { get; set; }
        public List<ProdutoGrade> ListProdutoGradeToEntrada { get; set; }

        public bool IsEntradaProdutoGrade { get; set; }
        public bool ExibirTodasAsFiliais { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// The three lists passed in are stored as references, so later changes the caller makes to
        /// them show here. The dynamic list and the entry list start empty.
        /// </summary>
        public ProdutoSearchGradeParameter(List<Tamanho> listTamanho, List<Cor> listCor, List<ProdutoGrade> listProdutoGrade, bool isEntradaProdutoGrade, bool exibirTodasAsFiliais)
        {
            this.Tamanhos = listTamanho;
            this.Cores = listCor;
            this.ListProdutoGrade = listProdutoGrade;
            this.ListExpandoObjProdutosGrade = new List<dynamic>();
            this.ListProdutoGradeToEntrada = new List<ProdutoGrade>();
            this.IsEntradaProdutoGrade = isEntradaProdutoGrade;
            this.ExibirTodasAsFiliais = exibirTodasAsFiliais;
        }
        #endregion

        #region Métodos auxiliares

        /// <summary>
        /// The index selects from Tamanhos when the logged-in branch's isTamanhoEixoHorizontal
        /// returns true, and from Cores otherwise. An index outside the chosen list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public string getNameTamanhoOrCorByIndex(int index)
        {
            return Login.get.Filial.isTamanhoEixoHorizontal() ? this.Tamanhos[index].Nome : this.Cores[index].Nome;
        }

        /// <summary>
        /// Replaces both lists with new lists sorted by Nome using the default string comparer. The
        /// lists originally passed in keep their old order and are no longer referenced here.
        /// </summary>
        public void orderByNomeListTamanhoAndCor()
        {
            Cores = this.Cores.OrderBy(i => i.Nome).ToList();
            Tamanhos = this.Tamanhos.OrderBy(i => i.Nome).ToList();
        }


        #endregion

    }
}
