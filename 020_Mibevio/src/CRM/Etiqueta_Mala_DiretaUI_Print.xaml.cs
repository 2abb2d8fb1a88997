using System;
using BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL;
using DevExpress.Xpf.Core;
using DevExpress.XtraReports.UI;
using Entity;
using MibeVio.Estoque.Relatorios;
using static Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter.ClienteRelatorioParameter;

namespace MibeVio.CRM
{
    /// <summary>
    /// The preview of the mailing labels: name and address of each person CadastroClienteRelatorioBLL.listMala_Direta
    /// returns for the type, birthday month, group and city chosen, leaving out those marked "Não mala direta".
    /// </summary>
    public partial class Etiqueta_Mala_DiretaUI_Print : ThemedWindow
    {
        public Etiqueta_Mala_DiretaUI_Print(Cli_For.TIPO tipo, DateTime mes, Grupo_Mala_Direta grupo, Cidades cidade, ORDEM ordem, DateTime dataIN, DateTime dataFN)
        {
            InitializeComponent();
            XtraReport report = new EstoqueListaRelatorioSource("Etiquetas de mala direta", CadastroClienteRelatorioBLL.listMala_Direta(tipo, mes, grupo, cidade, ordem, dataIN, dataFN, null, null, null, false, true),
                ("Nome", "Nome"), ("getEndereco_Completo", "Endereço"), ("Bairro", "Bairro"), ("Cidade", "Cidade"), ("UF", "UF"), ("CEP", "CEP"));
            report.CreateDocument();
            DocumentPreview.DocumentSource = report;
        }
    }
}
