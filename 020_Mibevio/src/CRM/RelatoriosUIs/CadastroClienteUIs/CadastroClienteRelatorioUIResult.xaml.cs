/*
 * Previews one of the customer register reports. The constructor asks MakeFactory for a report
 * chosen by the runtime type of the parameter, generates its pages and gives it to the preview
 * control. MakeFactory pairs each parameter type with its own CadastroClienteRelatorioBLL list
 * method and its own columns. A parameter of a type it does not test makes the constructor throw.
 */
using BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using MibeVio.Estoque.Relatorios;
using Util.Exceptions;

namespace MibeVio.CRM.RelatoriosUIs.CadastroClienteUIs
{
    /// <summary>
    /// The preview of the customer register reports, over the people CadastroClienteRelatorioBLL
    /// lists for the chosen filters: their phones, their details, the people by city, the totals
    /// by neighbourhood or the people's dependants.
    /// </summary>
    public partial class CadastroClienteRelatorioUIResult : ThemedWindow
    {
        public CadastroClienteRelatorioUIResult(ClienteRelatorioParameter parameter)
        {
            InitializeComponent();
            // The pages are built before the report is assigned, so the preview opens on a
            // finished document.
            XtraReport report = MakeFactory(parameter);
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }

        private XtraReport MakeFactory(ClienteRelatorioParameter parameter)
        {
            // The is checks run top to bottom, so if one parameter class derives from another, the
            // first matching branch wins. In each pair, the first item names the field of the
            // listed rows and the second is the column header.
            if (parameter is CadastroClientePorTelefoneRelatorioParameter)
                return new EstoqueListaRelatorioSource("Clientes por telefone", CadastroClienteRelatorioBLL.list(parameter), ("Codigo", "Código"), ("Nome", "Nome"), ("Fone1", "Telefone"), ("Fone2", "Telefone 2"), ("Nascimento", "Nascimento"));
            if (parameter is CadastroClienteDetalhadoRelatorioParameter)
                return new EstoqueListaRelatorioSource("Cadastro de clientes detalhado", CadastroClienteRelatorioBLL.list(parameter), ("Codigo", "Código"), ("Nome", "Nome"), ("Fantasia", "Fantasia"),
                    ("CNPJ", "CPF/CNPJ"), ("Inscricao", "RG/IE"), ("Endereco", "Endereço"), ("Numero", "Número"), ("Bairro", "Bairro"), ("Cidade", "Cidade"), ("UF", "UF"), ("CEP", "CEP"),
                    ("Fone1", "Telefone"), ("Fone2", "Telefone 2"), ("Email", "E-mail"), ("Contato", "Contato"), ("Nascimento", "Nascimento"));
            if (parameter is CadastroClientePorCidadeRelatorioParameter)
                return new EstoqueListaRelatorioSource("Clientes por cidade", CadastroClienteRelatorioBLL.listPorCidade(parameter), ("Cidade", "Cidade"), ("UF", "UF"), ("Codigo", "Código"), ("Nome", "Nome"), ("getEndereco_Completo", "Endereço"), ("Bairro", "Bairro"), ("Fone1", "Telefone"));
            // Rows come from listTotaisPorBairro, not list, so Cidade, Bairro and Quantidade must
            // exist on what that method returns.
            if (parameter is CadastroClientePorBairroRelatorioParameter)
                return new EstoqueListaRelatorioSource("Totais por bairro", CadastroClienteRelatorioBLL.listTotaisPorBairro(parameter), ("Cidade", "Cidade"), ("Bairro", "Bairro"), ("Quantidade", "Clientes"));
            // The field names here are dotted paths such as Cliente.Codigo, unlike the flat names
            // the other reports use.
            if (parameter is CadastroClienteDependenteRelatorioParameter)
                return new EstoqueListaRelatorioSource("Dependentes", CadastroClienteRelatorioBLL.listDependentes(parameter), ("Cliente.Codigo", "Código"), ("Cliente.Nome", "Cliente"),
                    ("Dependente.Nome", "Dependente"), ("Dependente.NascimentoDependente", "Nascimento"), ("Dependente.Telefone", "Telefone"));
            // Reached for the base parameter type or any subclass not tested above. The exception
            // leaves the constructor, so no preview opens.
            throw new ExceptionFP("Modelo do relatório não encontrado.");
        }
    }
}
