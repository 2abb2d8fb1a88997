/*
 * Product variant record for one size and color pair. It holds Tamanho and Cor objects whose code
 * and id are exposed through forwarding properties. genCodigo builds the variant code by appending
 * the size and color codes, each padded to four digits, to the product code; the static overload
 * does the same from plain values. Display helpers format size and color, and getCodigo falls back
 * to a fixed text while the variant has no id.
 */
using Util;
using Util.Extensions;
using System;

namespace Entity
{
    [Serializable]
    public class ProdutoGrade
    {
        public const string gradeNaoCadastrada = "Grade não cadastrada";

        public int Id { get; set; }
        public Guid Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        /// <summary>
        /// These forwarders read Tamanho and Cor without a null check. The constructor creates both
        /// so they work from the start.
        /// </summary>
        public int Tamanho__Codigo { get { return Tamanho.Codigo; } set { Tamanho.Codigo = value; } }
        public Tamanho Tamanho { get; set; }
        public int Cor__Codigo { get { return Cor.Codigo; } set { Cor.Codigo = value; } }
        public Cor Cor { get; set; }
        public string Codigo { get; set; }
        public DateTime AlteracaoData { get; set; }
        public int AlteracaoFuncionario { get; set; }
        public Guid AlteracaoFuncionario__Ide { get; set; }
        public int Status { get; set; }
        public string CodigoEan { get; set; }
        public Guid Tamanho__Ide { get { return Tamanho.Ide; } set { Tamanho.Ide = value; } }
        public Guid Cor__Ide { get { return Cor.Ide; } set { Cor.Ide = value; } }

        public bool SaveWeb { get; set; }

        public ProdutoGrade()
        {
            // Linha and EstoqueAtual are declared further down but are given their starting values
            // here.
            Linha = 0;
            Id = 0;
            Ide = Guid.Empty;
            Produto__Codigo = string.Empty;
            Produto__Ide = Guid.Empty;
            Tamanho = new Tamanho();
            Cor = new Cor();
            Codigo = string.Empty;
            AlteracaoData = Tool.getDefaultDateTime();
            AlteracaoFuncionario = 0;
            EstoqueAtual = decimal.Zero;
            AlteracaoFuncionario__Ide = Guid.Empty;
            Status = (int)Util.Enumerators.Registro.Status.NAOAPAGADO.toInt();
            CodigoEan = string.Empty;
            SaveWeb = false;
        }

        public int Linha { get; set; }
        public decimal EstoqueAtual { get; set; }//Não é salvo no banco

        public int Filial { get; set; }// só para offline pois será inserido no banco CSV

        public void genCodigo()
        {
            // Example: product "123", size 5 and color 12 give "12300050012". Codes above 9999
            // print more than four digits, so the code length is not fixed.
            Codigo = Produto__Codigo + Tamanho.Codigo.ToString("0000") + Cor.Codigo.ToString("0000");
        }
        /// <summary>
        /// Uses the same padding as the instance method, so equal inputs give the same code.
        /// </summary>
        public static string genCodigo(string codigoPrincipal, int codigoTamanho, int codigoCor)
        {
            return string.Format("{0}{1:0000}{2:0000}", codigoPrincipal, codigoTamanho, codigoCor);
        }


        public string getTamanho { get { return string.Format("{0} - {1}", Tamanho.Codigo, Tamanho.Nome); } }
        public string getCor { get { return string.Format("{0} - {1}", Cor.Codigo, Cor.Nome); } }
        /// <summary>
        /// Each non-empty name gets a leading space. Example: size "M" and color "Azul" give " M
        /// Azul"; two empty names give an empty string.
        /// </summary>
        public string getNomeTamanhoAndCor { get { return (Tamanho.Nome.isNotEmpty() ? " " + Tamanho.Nome : string.Empty) + (Cor.Nome.isNotEmpty() ? " " + Cor.Nome : string.Empty); } }

        public decimal qtdeEntrada { get; set; } // campo que irá trazer a quantidade de entrada da nota.
        /// <summary>
        /// Shows the stored Codigo only once Ide is set; until then it returns gradeNaoCadastrada.
        /// </summary>
        public string getCodigo { get { return Ide.isNotEmpty() ? Codigo.ToString() : gradeNaoCadastrada; } }


    }
}
