/*
 * Holds the filters of a commission report on top of ParameterReportBase. The constructor wraps
 * branch and period in a ReportBaseColletion and takes seller and date type from the caller. Every
 * other filter gets a neutral starting value, such as an empty classification collection, an empty
 * Cli_For and zero class limits, which callers overwrite.
 */
using Entity.Collections;
using Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators;
using Entity.Parameters.Reports;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;
using RelatorioComissaoEnumerators = Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.ComissaoParameter
{
    public class ComissaoRelatorioBaseParameter : ParameterReportBase
    {
        public ClassificacaoCollection Classificacao { get; set; }
        public Funcionario Vendedor { get; set; }
        public int OrderBy { get; set; }
        public Produto Produto { get; set; }
        public TipoData TipoData { get; set; }

        public string Situacao { get; set; }

        public decimal ClasseA { get; set; }

        public decimal ClasseB { get; set; }

        public Cli_For Cliente { get; set; }

        public int TipoItem { get; set; }

        public ComissaoRelatorioBaseParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, TipoData tipoData)
        {
            ReportBase = new ReportBaseColletion(filial, dateRange);
            Classificacao = new ClassificacaoCollection();
            Vendedor = vendedor;
            TipoData = tipoData;
            // OrderBy is a plain int, and 0 matches no ORDEM member because those start at 1.
            OrderBy = 0;
            Situacao = string.Empty;
            ClasseA = ClasseB = 0;
            Cliente = new Cli_For();
            // TipoItem holds the enum as an int, so the None member becomes the starting item-type
            // filter.
            TipoItem = RelatorioComissaoEnumerators.TipoItemFiltroProdutoServico.None.toInt();
        }

        public enum ORDEM
        {
            RANKING_VALOR = 1,
            RANKING_QTDE = 2,
            CODIGO = 3,
            NOME = 4
        }
    }
}
