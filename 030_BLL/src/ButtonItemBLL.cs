using System.Collections.Generic;
using System.Linq;
using Entity;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// What a PDV function key can run: the sale screen's shortcuts that do something, by
    /// description, then the active payment methods.
    /// </summary>
    public class ButtonItemBLL
    {
        public static List<ButtonItem> listAllButtonAndFormaPagamento()
        {
            return ButtonItem.ButtonItemsOrderByDescricao.Where(i => i.DescricaoFuncao.isNotEmpty())
                .Concat(FormaPagamentoBLL.listAllOnlyAtivo().Select(FormaPagamentoBLL.convertFormaToButtonItem))
                .ToList();
        }
    }
}
