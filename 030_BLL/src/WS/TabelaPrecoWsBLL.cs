using ApiWs.InputModel;
using ApiWs.ViewModel;
using BLL.Configs;
using Entity;

namespace BLL.WS
{
    /// <summary>
    /// Price tables for the waiter app and the mobile price-table search.
    /// </summary>
    public class TabelaPrecoWsBLL
    {
        /// <summary>
        /// The Gourmet default price table; throws when none is configured or it no longer exists.
        /// </summary>
        public static TabelaPreco getAndValidTabelaPrecoPadraoGourmet()
        {
            Gourmet_ConfigBLL.validTabelaPadraoGourmet();
            return TabelaPrecoBLL.getAndValidTabelaPadrao(Login.get.Gourmet.TabelaPadrao);
        }

        /// <summary>
        /// One page of the search, with the paging the app asked for.
        /// </summary>
        public static TabelaPrecoWebSearchViewModel listTabelaPrecoMobile(TabelaPrecoWebSearchInputModel inputModel)
        {
            var tabelas = TabelaPrecoBLL.listForMobile(inputModel);
            return new TabelaPrecoWebSearchViewModel
            {
                Data = tabelas,
                RecordsFiltered = tabelas.Count,
                SkipRequested = inputModel.Skip,
                TakeRequested = inputModel.Take
            };
        }
    }
}
