/*
 * Declares note (NF-e) report sources as RelatorioListaSource subclasses. Each constructor runs
 * the BLL query for its parameter and passes a fixed title to the base, so creating the object
 * already reads the data.
 */
using System.Linq;
using BLL;
using BLL.Reports;
using BLL.Reports.ComercialRelatorioBLL.DfeRelatorioBLL;
using Entity.Parameter.RelatorioParameter.ComercialParameter;
using Entity.Parameter.RelatorioParameter.ComercialParameter.DfeParameter;
using Entity.Parameters.Reports.Comercial;

namespace MibeVio.Comercial.RelatorioUIs
{
    /// <summary>The authorized notes of the filter totalled by how they were received.</summary>
    public class RelVendasPorRecebimentoAgrupadoPorCaixaSource : RelatorioListaSource
    {
        /// <summary>
        /// Each authorized-note entry holds its own daily totals. SelectMany flattens them into a
        /// single list of day rows, and the named fields then print as columns, each headed by its
        /// own name.
        /// </summary>
        public RelVendasPorRecebimentoAgrupadoPorCaixaSource(RelNfePorTipoRecebimentoParameter parameter)
            : base("Notas fiscais por forma de recebimento", RelVendasPorRecebimentoBLL.relatNFAutorizadas(parameter).SelectMany(i => i.Total_Diario).ToList(),
                   "Data", "getDinheiro", "Cheque", "Cartao", "CartaoDebito", "Parcelado", "Pix", "getOutros", "Total_Dia") { }
    }

    /// <summary>The authorized notes of the filter day by day.</summary>
    public class VendaProdutoRelatorioUISourcePorProdutoDiario : RelatorioListaSource
    {
        /// <summary>
        /// With no field list, the columns come from the element type of the list the BLL returns.
        /// </summary>
        public VendaProdutoRelatorioUISourcePorProdutoDiario(RelNfeProdutoDiarioParameter parameter)
            : base("Notas fiscais por dia", RelVendasPorRecebimentoBLL.listReceb_DiarioNFAut(parameter)) { }
    }
}

namespace MibeVio.Comercial.RelatorioUIs.DfeUIs
{
    /// <summary>The notes of the filter with their payment kinds.</summary>
    public class NfeEmitidaComTipoDePagamentoUISource : RelatorioListaSource
    {
        /// <summary>
        /// This namespace lies inside RelatorioUIs, so the base class resolves without
        /// qualification.
        /// </summary>
        public NfeEmitidaComTipoDePagamentoUISource(NfeEmitidaComTipoDePagamentoRelatorioParameter parameter)
            : base("Notas fiscais emitidas com tipo de pagamento", NfeEmitidaComTipoDePagamentoRelatorioBLL.list(parameter)) { }
    }
}

namespace MibeVio.Comercial.RelatoriosUIs.DfeUIs
{
    /// <summary>The notes of the filter totalled by CST.</summary>
    public class NFePorCstUISource : MibeVio.Comercial.RelatorioUIs.RelatorioListaSource
    {
        /// <summary>
        /// The base name is written out in full because RelatoriosUIs.DfeUIs does not lie inside
        /// the RelatorioUIs namespace.
        /// </summary>
        public NFePorCstUISource(NfePorCstRelatorioParameter parameter)
            : base("Notas fiscais por CST", NfePorCstRelatorioBLL.listNfesPorCst(parameter)) { }
    }
}
