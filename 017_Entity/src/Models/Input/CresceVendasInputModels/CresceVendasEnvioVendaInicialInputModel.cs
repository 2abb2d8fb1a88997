/*
 * Builds the initial sale payload: the client's formatted CNPJ and one item for each entry/exit
 * product of the Movimento. The constructor builds it all at once and adds no payment or discount
 * data.
 */
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.CresceVendasInputModels
{
    public class CresceVendasEnvioVendaInicialInputModel
    {
        public string registration { get; set; }
        public List<CresceVendasEnvioVendaInicialItemsInputModel> items { get; set; }

        public CresceVendasEnvioVendaInicialInputModel(Movimento movimento)
        {
            registration = movimento.Cli_For.getFormatCNPJ;
            items = new List<CresceVendasEnvioVendaInicialItemsInputModel>();
            foreach (var movimentoProduto in movimento.ProdutosOnlyEntradaSaida)
                items.Add(new CresceVendasEnvioVendaInicialItemsInputModel(movimentoProduto));
        }
    }
}
