/*
 * Paged price-table search result whose Data rows are TabelaPrecoDataWebSearchViewModel.
 */
using System;

namespace ApiWs.ViewModel
{
    [Serializable]
    public class TabelaPrecoWebSearchViewModel : BaseDataTableViewModel<TabelaPrecoDataWebSearchViewModel>
    {
    }
}
