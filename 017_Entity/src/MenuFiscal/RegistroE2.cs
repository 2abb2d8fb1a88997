using System;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro e2
    /// </summary>
    public class RegistroE2
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "E2";

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// codigo dataset
        /// </summary>
        public long Codigo { get; set; }

        /// <summary>
        /// cest dataset
        /// </summary>
        public string Cest { get; set; }

        /// <summary>
        /// ncm dataset
        /// </summary>
        public string Ncm { get; set; }

        /// <summary>
        /// descricao dataset
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// unidade dataset
        /// </summary>
        public string Unidade { get; set; }

        /// <summary>
        /// estoque dataset
        /// </summary>
        public string Estoque { get; set; }

        /// <summary>
        /// qtd Estoque dataset
        /// </summary>
        public decimal QtdEstoque { get; set; }

        /// <summary>
        /// data Emissao dataset
        /// </summary>
        public DateTime DataEmissao { get; set; }

        /// <summary>
        /// data Estoque dataset
        /// </summary>
        public DateTime DataEstoque { get; set; }

        /// <summary>
        /// The reg e2
        /// </summary>
        public RegistroE2()
        {
            // Strings start empty, the code and quantity start at zero, and both dates start at
            // the default date.
            Unidade = Estoque = Descricao = Ncm = Cest = Cnpj = string.Empty;
            Codigo = 0;
            QtdEstoque = 0.0M;
            DataEmissao = DataEstoque = getDefaultDateTime();
        }

        /// <summary>
        /// To E2
        /// </summary>
        /// <param name="cnpjFilial"></param>
        /// <param name="produto"></param>
        /// <returns></returns>
        public static RegistroE2 toE2(string cnpjFilial, Produto produto, DateTime dataFinalFiltro)
            => new RegistroE2()
            {
                Cnpj = cnpjFilial,
                Codigo = produto.Codigo.toLong(),
                Cest = produto.CEST__Codigo,
                Ncm = produto.NCM,
                Descricao = produto.Nome,
                Unidade = produto.Unidade.Codigo,
                Estoque = produto.Estoque_Atual.isGreaterThanEqualToZero() ? "+" : "-",
                QtdEstoque = produto.Estoque_Atual.toPositiveValue(),
                DataEmissao = DateTime.Now,
                DataEstoque = dataFinalFiltro
            };
    }
}
