using System;
using Entity.Enumerators.MenuFiscalEnumerators;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Cancelamento desconto acrescimo item
    /// </summary>
    public class RegistroD4
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "D4";

        /// <summary>
        /// numero Dav dataset
        /// </summary>
        public string NumeroDav { get; set; }

        /// <summary>
        /// data Alteracao dataset
        /// </summary>
        public DateTime DataAlteracao { get; set; }

        /// <summary>
        /// hora Alteracao dataset
        /// </summary>
        public DateTime HoraAlteracao { get; set; }

        /// <summary>
        /// codigo dataset
        /// </summary>
        public string Codigo { get; set; }

        /// <summary>
        /// descriçao dataset
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// qtde dataset
        /// </summary>
        public decimal Qtde { get; set; }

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
        /// indicador Cancelamento dataset
        /// </summary>
        public string IndicadorCancelamento { get; set; }

        /// <summary>
        /// casa Decimal Qtde dataset
        /// </summary>
        public int CasaDecimalQtde { get; set; }

        /// <summary>
        /// casa Decimal Valor Unitario dataset
        /// </summary>
        public int CasaDecimalValorUnitario { get; set; }

        /// <summary>
        /// tipo Alteracao dataset
        /// </summary>
        public string TipoAlteracao { get; set; }

        /// <summary>
        /// The reg d4
        /// </summary>
        public RegistroD4()
        {
            // Data and hora alteracao start at the same default date, and toD4 sets both from the
            // item.
            Codigo = Unidade = TipoAlteracao = IndicadorCancelamento = Aliquota = SituacaoTributaria = Descricao = NumeroDav = string.Empty;
            DataAlteracao = HoraAlteracao = getDefaultDateTime();
            CasaDecimalQtde = CasaDecimalValorUnitario = 0;
            Qtde = ValorUnitario = 0.0M;
        }

        /// <summary>
        /// To D4
        /// </summary>
        /// <param name="movimento"></param>
        /// <param name="movimentoProduto"></param>
        /// <returns></returns>
        public static RegistroD4 toD4(Movimento movimento, Movimento_Produto movimentoProduto)
        {
            // DataAlteracao is the change date only when it is later than the DAV print date.
            // Otherwise it falls back to the launch date, matching the Alteracao/Inclusao choice
            // made below.
            var r = new RegistroD4
            {
                NumeroDav = movimento.Sequencia.ToString(),
                DataAlteracao = movimentoProduto.DataAlteracao > movimento.DavImpressoData ? movimentoProduto.DataAlteracao : movimentoProduto.Data_Lancamento,
                HoraAlteracao = movimentoProduto.DataAlteracao > movimento.DavImpressoData ? movimentoProduto.DataAlteracao : movimentoProduto.Data_Lancamento,
                Codigo = movimentoProduto.getCodigo_PadraoFilial,
                Descricao = movimentoProduto.ProdutoGrade__Ide.isEmpty() ? movimentoProduto.Produto.Nome : 
                $"{movimentoProduto.Produto.Nome} - {movimentoProduto.Produto.SelectedGrade.getNomeTamanhoAndCor}",
                Qtde = movimentoProduto.Qtde,
                Unidade = movimentoProduto.Produto.Unidade.Codigo,
                ValorUnitario = movimentoProduto.Valor_Unit,
                SituacaoTributaria = movimentoProduto.getSituacaoTributariaCupom()
            };
            // This uses the same rule as D3: a four-digit zero-padded ICMS rate only for the
            // ICMS-taxed situation, and "0000" for everything else.
            r.Aliquota = r.SituacaoTributaria.Equals(CodigoSituacaoTributariaEnumerator.TributadoIcms.toStringDescription()) 
                ? movimentoProduto.ICMS_Perc.convertDecimalToBaseInt().toString().formatString(4, '0') : "0000";
            r.IndicadorCancelamento = movimentoProduto.isCancelado() ? IndicadorCancelamentoEnumerator.Cancelado.toStringDescription()
                : IndicadorCancelamentoEnumerator.NaoCancelado.toStringDescription();
            r.CasaDecimalQtde = movimentoProduto.Produto.Qtde_Decimal;
            r.CasaDecimalValorUnitario = movimentoProduto.Produto.Preco_Decimal;
            // Cancellation is checked first, so a cancelled item is always Exclusao, even if it
            // was edited after printing. Among the rest, a change after the DAV print date is
            // Alteracao and anything else is Inclusao.
            r.TipoAlteracao = r.IndicadorCancelamento.Equals(IndicadorCancelamentoEnumerator.Cancelado.toStringDescription()) ?
                TipoAlteracaoEnumerator.Exclusao.toStringDescription() :
                movimentoProduto.DataAlteracao > movimento.DavImpressoData ? TipoAlteracaoEnumerator.Alteracao.toStringDescription() :
                TipoAlteracaoEnumerator.Inclusao.toStringDescription();
            return r;
        }
    }
}
