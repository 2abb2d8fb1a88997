/*
 * Product sales report filter that reuses RelVendaParameter unchanged and adds a static list of
 * sort options for a combobox.
 */
using System.Collections.Generic;
using Util.Collections;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity.Parameters.Reports.Comercial
{
    public class RelVendaProdutoParameter : RelVendaParameter
    {
        #region [ CONSTRUTOR ]
        public RelVendaProdutoParameter(Filial filial, DateRangeVr dateRange) : base(filial, dateRange) { }
        #endregion

        #region [ CUSTOM ]
        /// <summary>
        /// Builds four options in the order quantity, value, code, name. Each takes its Text from
        /// its Description via toStringDescription and its Value as its number in text; for
        /// example, VALOR gives "2". Only the primary names are listed, so each number appears once
        /// even though aliases share it.
        /// </summary>
        public static List<ItemCombobox> getOrdemCombobox()
        {
            return new List<ItemCombobox>()
            {
                new ItemCombobox() { Text = ORDEM_REL_VENDA.QTDE.toStringDescription(), Value = ORDEM_REL_VENDA.QTDE.toInt().ToString() },
                new ItemCombobox() { Text = ORDEM_REL_VENDA.VALOR.toStringDescription(), Value = ORDEM_REL_VENDA.VALOR.toInt().ToString() },
                new ItemCombobox() { Text = ORDEM_REL_VENDA.CODIGO.toStringDescription(), Value = ORDEM_REL_VENDA.CODIGO.toInt().ToString() },
                new ItemCombobox() { Text = ORDEM_REL_VENDA.NOME.toStringDescription(), Value = ORDEM_REL_VENDA.NOME.toInt().ToString() },
            };
        }
        #endregion
    }
}
