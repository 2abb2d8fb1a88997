using Entity.Enumerators.MenuFiscalEnumerators;
using System;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro d3
    /// </summary>
    public class RegistroD3
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "D3";

        /// <summary>
        /// numero Dav dataset
        /// </summary>
        public string NumeroDav { get; set; }

        /// <summary>
        /// data Inclusao dataset
        /// </summary>
        public DateTime DataInclusao { get; set; }

        /// <summary>
        /// numero Item dataset
        /// </summary>
        public int NumeroItem { get; set; }

        /// <summary>
        /// codigo Produto dataset
        /// </summary>
        public string CodigoProduto { get; set; }

        /// <summary>
        /// descriçao dataset
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// qtd Produto dataset
        /// </summary>
        public decimal QtdProduto { get; set; }

        /// <summary>
        /// unidade dataset
        /// </summary>
        public string Unidade { get; set; }

        /// <summary>
        /// valor Unitario dataset
        /// </summary>
        public decimal ValorUnitario { get; set; }

        /// <summary>
        /// situacao Tributaria dataset
        /// </summary>
        public string SituacaoTributaria { get; set; }

        /// <summary>
        /// aliquota dataset
        /// </summary>
        public string Aliquota { get; set; }

        /// <summary>
        /// indicador De Cancelamento dataset
        /// </summary>
        public string IndicadorDeCancelamento { get; set; }

        /// <summary>
        /// casa Decimal Qtd dataset
        /// </summary>
        public int CasaDecimalQtd { get; set; }

        /// <summary>
        /// casa Decimal Valor Unitario dataset
        /// </summary>
        public int CasaDecimalValorUnitario { get; set; }

        /// <summary>
        /// The reg d3
        /// </summary>
        public RegistroD3()
        {
            // Every field starts with a non-null default, so the record can be written out even
            // when toD3 leaves something unset.
            Aliquota = Unidade = IndicadorDeCancelamento = CodigoProduto = SituacaoTributaria = Descricao = NumeroDav = string.Empty;
            DataInclusao = getDefaultDateTime();
            CasaDecimalQtd = CasaDecimalValorUnitario = NumeroItem = 0;
            QtdProduto = ValorUnitario = 0.0M;
        }

        /// <summary>
        /// To D3
        /// </summary>
        /// <param name="movimentoProduto"></param>
        /// <param name="movimento"></param>
        /// <returns></returns>
        public static RegistroD3 toD3(Movimento_Produto movimentoProduto, Movimento movimento)
        {
            // The item description gets the size and colour name only when the item has a grade
            // id. Otherwise it is just the product name.
            var r = new RegistroD3
            {
                NumeroDav = movimento.Sequencia.toString(),
                DataInclusao = movimentoProduto.Data_Lancamento,
                NumeroItem = movimentoProduto.Linha,
                CodigoProduto = movimentoProduto.getCodigo_PadraoFilial,
                Descricao = movimentoProduto.ProdutoGrade__Ide.isEmpty() ? movimentoProduto.Produto.Nome :
                $"{movimentoProduto.Produto.Nome} - {movimentoProduto.Produto.SelectedGrade.getNomeTamanhoAndCor}",
                QtdProduto = movimentoProduto.Qtde,
                Unidade = movimentoProduto.Produto.Unidade.Codigo,
                ValorUnitario = movimentoProduto.Valor_Unit,
                SituacaoTributaria = movimentoProduto.getSituacaoTributariaCupom()
            };
            // Only items whose tax situation is the ICMS-taxed code carry a rate, written as four
            // digits left-padded with '0' from convertDecimalToBaseInt. Every other situation gets
            // "0000".
            r.Aliquota = r.SituacaoTributaria.Equals(CodigoSituacaoTributariaEnumerator.TributadoIcms.toStringDescription()) 
                ? movimentoProduto.ICMS_Perc.convertDecimalToBaseInt().toString().formatString(4, '0') : "0000";
            // The cancellation indicator is taken from isCancelado, and it is read again by
            // nothing in this record.
            r.IndicadorDeCancelamento = movimentoProduto.isCancelado() ? IndicadorCancelamentoEnumerator.Cancelado.toStringDescription()
                : IndicadorCancelamentoEnumerator.NaoCancelado.toStringDescription();
            // The decimal places for quantity and unit price come from the product, not from the
            // sale line.
            r.CasaDecimalQtd = movimentoProduto.Produto.Qtde_Decimal;
            r.CasaDecimalValorUnitario = movimentoProduto.Produto.Preco_Decimal;
            return r;
        }
    }
}
