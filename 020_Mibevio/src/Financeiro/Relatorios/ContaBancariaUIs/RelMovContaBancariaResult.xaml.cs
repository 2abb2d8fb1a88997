/*
 * Lists the bank-account movements that RelMovContaBancariaBLL.list returns for the parameter. The
 * columns are account name, date, description, amount and balance, and the document is built
 * before it goes to the window's DocumentPreview.
 */
using Entity.Parameters.Reports.Financeiro;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.Financeiro.Relatorios.ContaBancariaUIs
{
    /// <summary>
    /// Preview of the report the parameter describes: the rows the BLL lists for it.
    /// </summary>
    public partial class RelMovContaBancariaResult : ThemedWindow
    {
        public RelMovContaBancariaResult(RelMovContaBancariaParameter parameter)
        {
            InitializeComponent();
            XtraReport report = new EstoqueListaRelatorioSource("Movimento de conta bancária", BLL.RelMovContaBancariaBLL.list(parameter),
                ("ContaBancaria.Nome", "Conta"), ("ContaBancariaMov.Data", "Data"), ("ContaBancariaMov.Descricao", "Descrição"), ("ContaBancariaMov.Valor", "Valor"), ("ContaBancariaMov.SaldoFinal", "Saldo"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
