using Entity.Enumerators.MenuFiscalEnumerators;
using System;
using Util.Extensions;
using static Util.Tool;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Registro j2
    /// </summary>
    public class RegistroJ2
    {
        /// <summary>
        /// tipo 屬性
        /// </summary>
        public string Tipo => "J2";

        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// data Contingencia dataset
        /// </summary>
        public DateTime DataContingencia { get; set; }

        /// <summary>
        /// numero Item dataset
        /// </summary>
        public int NumeroItem { get; set; }

        /// <summary>
        /// codigo Produto dataset
        /// </summary>
        public string CodigoProduto { get; set; }

        /// <summary>
        /// descricao dataset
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
        /// valor Desconto dataset
        /// </summary>
        public decimal ValorDesconto { get; set; }

        /// <summary>
        /// valor Acrescimo dataset
        /// </summary>
        public decimal ValorAcrescimo { get; set; }

        /// <summary>
        /// valor Total dataset
        /// </summary>
        public decimal ValorTotal { get; set; }

        /// <summary>
        /// codigo Totalizador dataset
        /// </summary>
        public string CodigoTotalizador { get; set; }

        /// <summary>
        /// casa Decimal Qtde dataset
        /// </summary>
        public int CasaDecimalQtde { get; set; }

        /// <summary>
        /// casa Decimal Valor dataset
        /// </summary>
        public int CasaDecimalValor { get; set; }

        /// <summary>
        /// numero Nfc dataset
        /// </summary>
        public string NumeroNfc { get; set; }

        /// <summary>
        /// serie Nfc dataset
        /// </summary>
        public string SerieNfc { get; set; }

        /// <summary>
        /// chave Acesso dataset
        /// </summary>
        public string ChaveAcesso { get; set; }

        /// <summary>
        /// The reg j2
        /// </summary>
        public RegistroJ2()
        {
            // Every text field starts empty and every number starts at zero before toJ2 maps the
            // sale line.
            CodigoProduto = ChaveAcesso = SerieNfc = NumeroNfc = CodigoTotalizador = Unidade = Descricao = Cnpj = string.Empty;
            // DataContingencia starts at the default date. toJ2 takes it from the NFC-e emission
            // date, not from the item.
            DataContingencia = getDefaultDateTime();
            // The decimal-place counts and the item number start at zero.
            CasaDecimalQtde = CasaDecimalValor = NumeroItem = 0;
            // ValorAcrescimo in toJ2 is the unit value times the quantity minus Valor_Promocao.
            // For example, 2 × 5.00 − 9.00 gives 1.00.
            ValorTotal = Qtde = ValorDesconto = ValorAcrescimo = ValorUnitario = 0.0M;
        }

        /// <summary>
        /// To J2
        /// </summary>
        /// <param name="movimento"></param>
        /// <param name="movimentoProduto"></param>
        /// <param name="cnpjFilial"></param>
        /// <returns></returns>
        public static RegistroJ2 toJ2(Movimento movimento, Movimento_Produto movimentoProduto, string cnpjFilial)
            => new RegistroJ2()
            {
                Cnpj = cnpjFilial,
                DataContingencia = movimento.NFCe.Data_Emissao,
                NumeroItem = movimentoProduto.Linha,
                CodigoProduto = movimentoProduto.getCodigo_PadraoFilial,
                Descricao = movimentoProduto.ProdutoGrade__Ide.isEmpty() ? movimentoProduto.Produto.Nome :
                $"{movimentoProduto.Produto.Nome} - {movimentoProduto.Produto.SelectedGrade.getNomeTamanhoAndCor}",
                Qtde = movimentoProduto.Qtde,
                Unidade = movimentoProduto.Produto.Unidade.Codigo,
                ValorUnitario = movimentoProduto.Valor_Unit,
                ValorDesconto = movimentoProduto.Desc_Valor,
                ValorAcrescimo = (movimentoProduto.Valor_Unit * movimentoProduto.Qtde) - movimentoProduto.Valor_Promocao,
                ValorTotal = movimentoProduto.Valor_Total,
                CodigoTotalizador = movimentoProduto.Produto.getClasse_Imposto_Operacao(movimento.Operacao__Ide, movimento.Cli_For.UF)
                .getCodigoSituacaoTributariaFormatadoParaMenuFiscal(),
                CasaDecimalQtde = movimentoProduto.Produto.Qtde_Decimal,
                CasaDecimalValor = movimentoProduto.Produto.Preco_Decimal,
                NumeroNfc = movimento.NFCe__Numero_Nota.toString(),
                SerieNfc = movimento.NFCe__Serie.toString(),
                ChaveAcesso = movimento.NFCe__Chave_Acesso
            };
    }
}
