/*
 * Carries the commission report's filters: branch and period in ReportBase, seller and date type
 * from the caller, and neutral defaults for the rest. Sort order and item type are plain ints, so
 * they hold enum numbers such as ORDEM or TipoItemFiltroProdutoServico values rather than the
 * enums themselves.
 */
using Entity.Collections;
using Entity.Enumerators.ParameterEnumerators;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelComissaoParameter : ParameterReportBase
    {
        #region [ PROPRIEDADES ]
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
        #endregion

        #region [ CONSTRUTOR ]
        /// <summary>
        /// vendedor and tipoData are stored exactly as given, with no null check. Produto is never
        /// assigned here, so it stays null until a caller sets it.
        /// </summary>
        public RelComissaoParameter(Filial filial, DateRangeVr dateRange, Funcionario vendedor, TipoData tipoData)
        {
            this.ReportBase = new ReportBaseColletion(filial, dateRange);
            this.Classificacao = new ClassificacaoCollection();
            this.Vendedor = vendedor;
            this.TipoData = tipoData;
            this.OrderBy = 0;
            this.Situacao = string.Empty;
            this.ClasseA = decimal.Zero;
            this.ClasseB = decimal.Zero;
            this.Cliente = new Cli_For();
            this.TipoItem = Entity.Enumerators.ParameterEnumerators.ComercialParameterEnumerators.RelatorioComissaoEnumerators.TipoItemFiltroProdutoServico.None.toInt();
        }
        #endregion

        #region [ ENUM ]
        /// <summary>
        /// The aliases refer to members declared below them. C# resolves such references regardless
        /// of declaration order, so Valor is 1, Quantidade 2, Codigo 3 and Descricao 4.
        /// </summary>
        public enum ORDEM
        {
            // The names callers also use for these values.
            Codigo = CODIGO,
            Descricao = NOME,
            Quantidade = RANKING_QTDE,
            Valor = RANKING_VALOR,
            RANKING_VALOR = 1,
            RANKING_QTDE = 2,
            CODIGO = 3,
            NOME = 4
        }
        #endregion
    }
}
