/*
 * Paged funcionário search result: base data-table fields with FuncionarioDataSearchWebViewModel
 * rows.
 */
namespace ApiWs.ViewModel
{
    using System;

    [Serializable]
    public class FuncionarioWebSearchViewModel : BaseDataTableViewModel<FuncionarioDataSearchWebViewModel>
    {
    }
}
