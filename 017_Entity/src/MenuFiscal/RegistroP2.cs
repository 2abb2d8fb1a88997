using Entity.Enumerators.MenuFiscalEnumerators;
using System;
using Util.Extensions;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro p2
    /// </summary>
    public class RegistroP2
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "P2";

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// codigo dataset
        /// </summary>
        public string Codigo { get; set; }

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
        /// iat dataset
        /// </summary>
        public string Iat { get; set; }

        /// <summary>
        /// ippt dataset
        /// </summary>
        public string Ippt { get; set; }

        /// <summary>
        /// situacao Tributaria dataset
        /// </summary>
        public string SituacaoTributaria { get; set; }

        /// <summary>
        /// aliquota dataset
        /// </summary>
        public string Aliquota { get; set; }

        /// <summary>
        /// valor Unit dataset
        /// </summary>
        public decimal ValorUnit { get; set; }

        /// <summary>
        /// The reg p2
        /// </summary>
        public RegistroP2()
        {
            // Every text field starts empty. Iat is always "A" in toP2.
            Iat = SituacaoTributaria = Codigo = Ippt = Aliquota = Unidade = Descricao = Ncm = Cest = Cnpj = string.Empty;
            ValorUnit = 0.0M;
        }

        /// <summary>
        /// To P2
        /// </summary>
        /// <param name="cnpjFilial"></param>
        /// <param name="movimentoProduto"></param>
        /// <param name="movimento"></param>
        /// <returns></returns>
        public static RegistroP2 toP2(string cnpjFilial, Movimento_Produto movimentoProduto, Movimento movimento)
        {
            // Ippt is Propria when the line has a Composicao id and Terceiro when it does not.
            var r = new RegistroP2
            {
                Cnpj = cnpjFilial,
                Codigo = movimentoProduto.getCodigo_PadraoFilial,
                Cest = movimentoProduto.Produto.CEST__Codigo,
                Ncm = movimentoProduto.Produto.NCM,
                Descricao = movimentoProduto.ProdutoGrade__Ide.isEmpty() ? movimentoProduto.Produto.Nome :
            $"{movimentoProduto.Produto.Nome} - {movimentoProduto.Produto.SelectedGrade.getNomeTamanhoAndCor}",
                Unidade = movimentoProduto.Produto.Unidade.Codigo,
                Iat = "A",
                Ippt = movimentoProduto.Composicao.Ide.isEmpty() ? IndicadorDeProducaoEnumerator.Terceiro.toStringDescription()
                : IndicadorDeProducaoEnumerator.Propria.toStringDescription(),
                SituacaoTributaria = movimentoProduto.getSituacaoTributariaCupom()
            };
            // This uses the same rate rule as D3 and D4: four zero-padded digits only for the
            // ICMS-taxed situation, otherwise "0000".
            r.Aliquota = r.SituacaoTributaria.Equals(CodigoSituacaoTributariaEnumerator.TributadoIcms.toStringDescription()) 
                ? movimentoProduto.ICMS_Perc.convertDecimalToBaseInt().toString().formatString(4, '0') : "0000";
            // Only the line's unit value is used, not any total.
            r.ValorUnit = movimentoProduto.Valor_Unit;
            return r;
        }
    }
}
