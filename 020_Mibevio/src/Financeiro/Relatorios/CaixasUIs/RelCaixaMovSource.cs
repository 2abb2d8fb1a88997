using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.CaixasUIs
{
    /// <summary>
    /// The cash movement report: the plain list layout of the movements (date, type, description
    /// and the amount of each payment form), with the branch, register, period and closing
    /// balances that RelCaixaMovUIResult sets as parameters printed in its header, each balance
    /// under its caption (the register windows' "Saldo final" and payment labels).
    /// </summary>
    public class RelCaixaMovSource : EstoqueListaRelatorioSource
    {
        public XRLabel lblDataFinalLabel = new XRLabel { Text = "Data final:" };
        public XRLabel lblDataFinalValue = new XRLabel();

        public RelCaixaMovSource() : base("Movimento de caixa", null,
            ("Data", "Data"), ("Tipo_Movimentacao", "Tipo"), ("Descricao", "Descrição"), ("Dinheiro", "Dinheiro"), ("Cheque", "Cheque"),
            ("Cartao", "Cartão"), ("Pix", "Pix"), ("Outros", "Outros"))
        {
            foreach (var (nome, legenda) in new[] { ("Filial", null), ("Caixa", null), ("Data", null), ("DataFN", null), ("SaldoFinal_Dinheiro", "Dinheiro:"), ("SaldoFinal_Cheque", "Cheque:"),
                ("SaldoFinal_Cartao", "Cartão:"), ("SaldoFinal_CartaoCredito", "Cartão Crédito:"), ("SaldoFinal_CartaoDebito", "Cartão Débito:"), ("SaldoFinalCartaoVoucher", "Cartão Voucher:"),
                ("SaldoFinal_Parcelado", "Parcelado:"), ("SaldoFinalContaBancaria", "Conta Bancária:"), ("SaldoFinal_Outros", "Outros:"), ("SaldoFinalPix", "Pix:") })
            {
                Parameters.Add(new Parameter { Name = nome, Description = nome, Type = typeof(object) });
                var label = nome == "DataFN" ? lblDataFinalValue : new XRLabel();
                label.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[Parameters." + nome + "]"));
                if (nome == "DataFN") addCabecalho(lblDataFinalLabel);
                if (nome == "SaldoFinal_Dinheiro") addCabecalho(new XRLabel { Text = "Saldo final" });
                if (legenda != null) addCabecalho(new XRLabel { Text = legenda });
                addCabecalho(label);
            }
        }
    }
}
