/*
 * Combined product sales filter that reuses RelTotalizadorVendaParameter. Its getOrdemCombobox
 * limits the ordering choices to QTDE, CODIGO and NOME from ORDEM_REL_VENDA, in that order.
 */
using Entity.Parameters.Reports.Comercial;
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter
{
    public class VendaProdutoCombinadoParameter : RelTotalizadorVendaParameter
    {
        public VendaProdutoCombinadoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange)
        {
        }

        public static List<ItemCombobox> getOrdemCombobox() => new List<ItemCombobox>()
        {
            ORDEM_REL_VENDA.QTDE.getItemFromEnum(),
            ORDEM_REL_VENDA.CODIGO.getItemFromEnum(),
            ORDEM_REL_VENDA.NOME.getItemFromEnum()
        };
    }
}
