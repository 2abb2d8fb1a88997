/*
 * Adds the order's additional fees as one negative sale discount, so fees of 2 and 3 apply -5; an
 * empty list changes nothing.
 */
using ApiIfood.Responses.Order;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Ifood.Order
{
    public class TaxaAdicionalIFoodBLL
    {
        public static void inserirTaxas(Entity.Movimento movimento, List<OrderAdditionalFees> listTaxas)
        {         
            if(listTaxas.Any())
                MovimentoBLL.aplicaDescontoVenda(movimento, listTaxas.Sum(i => i.value).toNegativeValue());                
        }
    }
}
