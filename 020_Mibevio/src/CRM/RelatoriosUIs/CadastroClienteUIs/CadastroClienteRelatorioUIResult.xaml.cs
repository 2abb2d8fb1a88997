using BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.CRM.RelatoriosUIs.CadastroClienteUIs
{
    /// <summary>
    /// The preview of the customer register reports: the people CadastroClienteRelatorioBLL.list
    /// returns for the chosen filters; the by-phone report lists the phones, the others the address.
    /// </summary>
    public partial class CadastroClienteRelatorioUIResult : ThemedWindow
    {
        public CadastroClienteRelatorioUIResult(ClienteRelatorioParameter parameter)
        {
            InitializeComponent();
            var lista = CadastroClienteRelatorioBLL.list(parameter);
            XtraReport report = parameter is CadastroClientePorTelefoneRelatorioParameter
                ? new EstoqueListaRelatorioSource("Clientes por telefone", lista, ("Codigo", "Código"), ("Nome", "Nome"), ("Fone1", "Telefone"), ("Fone2", "Telefone 2"))
                : new EstoqueListaRelatorioSource("Cadastro de clientes", lista, ("Codigo", "Código"), ("Nome", "Nome"), ("Endereco", "Endereço"), ("Bairro", "Bairro"), ("Cidade", "Cidade"), ("UF", "UF"), ("Fone1", "Telefone"), ("Nascimento", "Nascimento"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
