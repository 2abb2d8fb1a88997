using BLL;
using Entity;
using MibeVio.Estoque.Relatorios;

namespace MibeVio.CRM.RelatoriosUIs.FichaUIs
{
    /// <summary>
    /// The register sheet of the chosen people: the plain list layout of what Cli_ForBLL.listWithGuidRange returns.
    /// </summary>
    public class FichaUISource : EstoqueListaRelatorioSource
    {
        public FichaUISource(FichaParameter parameter) : base("Ficha cadastral", Cli_ForBLL.listWithGuidRange(parameter),
            ("Codigo", "Código"), ("Nome", "Nome"), ("getEndereco_Completo", "Endereço"), ("Bairro", "Bairro"), ("Cidade", "Cidade"), ("UF", "UF"), ("CEP", "CEP"), ("Fone1", "Telefone"), ("Nascimento", "Nascimento"))
        { }
    }
}
