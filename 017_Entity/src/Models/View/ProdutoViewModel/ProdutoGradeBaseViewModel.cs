/*
 * Extends ProdutoBaseViewModel with a ProdutoGrade id and the colour and size codes and names. An
 * empty ProdutoGrade__Ide is treated as no grade, and each member then falls back to the base
 * product's code or name. setNewGrade copies a ProdutoGrade's values in.
 */
using System;
using Util.Extensions;

namespace Entity.Models.View.ProdutoViewModel
{
    public class ProdutoGradeBaseViewModel : ProdutoBaseViewModel
    {
        public Guid ProdutoGrade__Ide { get; set; }
        public int CodigoCor { get; set; }
        public int CodigoTamanho { get; set; }
        public string NomeCor { get; set; }
        public string NomeTamanho { get; set; }

        public String Produto__CodigoPadraoFilial 
        { 
            get 
            {
                // With a grade, the code comes from ProdutoGrade.genCodigo. When that result is
                // empty, the plain Codigo is used, not the branch-priority code.
                if (ProdutoGrade__Ide.isEmpty()) return getCodigoPadraoFilial();
                String c = ProdutoGrade.genCodigo(Codigo, CodigoTamanho, CodigoCor);
                return c.isEmpty() ? Codigo : c;
            } 
        }

        /// <summary>
        /// Unlike Produto__CodigoPadraoFilial, this returns an empty string when there is no grade.
        /// </summary>
        public String produtoCodigoGrade()
        {
            if (ProdutoGrade__Ide.isEmpty()) return string.Empty;
            String c = ProdutoGrade.genCodigo(Codigo, CodigoTamanho, CodigoCor);
            return c.isEmpty() ? Codigo : c;
        }

        public String Produto__NomeComGrade
        {
            get
            {
                if (ProdutoGrade__Ide.isEmpty()) return Nome;
                // Appends the size and then the colour, each after a space only when it passes
                // isNotEmpty. For example, Nome "Camisa", NomeTamanho "M" and an empty NomeCor
                // give "Camisa M".
                return Nome + (NomeTamanho.isNotEmpty() ? " " + NomeTamanho : string.Empty) + (NomeCor.isNotEmpty() ? " " + NomeCor : string.Empty);
            }
        }

        /// <summary>
        /// Reads gradeNova.Cor and gradeNova.Tamanho directly, so both must be loaded before this
        /// is called.
        /// </summary>
        public void setNewGrade(ProdutoGrade gradeNova)
        {
            ProdutoGrade__Ide = gradeNova.Ide;
            CodigoCor = gradeNova.Cor.Codigo;
            NomeCor = gradeNova.Cor.Nome;
            CodigoTamanho = gradeNova.Tamanho.Codigo;
            NomeTamanho = gradeNova.Tamanho.Nome;
        }
    }
}
