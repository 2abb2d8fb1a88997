using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs
{
    /// <summary>
    /// The cash movement report: the plain list layout of the movements (date, type, description
    /// and the amount of each payment form), with the branch, register, period and closing
    /// balances that RelCaixaMovUIResult sets as parameters printed in its header.
    /// </summary>
    public class RelCaixaMovSource : EstoqueListaRelatorioSource
    {
        public XRLabel lblDataFinalLabel = new XRLabel { Text = "Data final:" };
        public XRLabel lblDataFinalValue = new XRLabel();

        public RelCaixaMovSource() : base("Movimento de caixa", null,
            ("Data", "Data"), ("Tipo_Movimentacao", "Tipo"), ("Descricao", "Descrição"), ("Dinheiro", "Dinheiro"), ("Cheque", "Cheque"),
            ("Cartao", "Cartão"), ("Pix", "Pix"), ("Outros", "Outros"))
        {
            foreach (var nome in new[] { "Filial", "Caixa", "Data", "DataFN", "SaldoFinal_Dinheiro", "SaldoFinal_Cheque", "SaldoFinal_Cartao",
                "SaldoFinal_CartaoCredito", "SaldoFinal_CartaoDebito", "SaldoFinalCartaoVoucher", "SaldoFinal_Parcelado", "SaldoFinalContaBancaria",
                "SaldoFinal_Outros", "SaldoFinalPix" })
            {
                Parameters.Add(new Parameter { Name = nome, Description = nome, Type = typeof(object) });
                var label = nome == "DataFN" ? lblDataFinalValue : new XRLabel();
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[Parameters." + nome + "]"));
                if (nome == "DataFN") addCabecalho(lblDataFinalLabel);
                addCabecalho(label);
            }
        }
    }
}
