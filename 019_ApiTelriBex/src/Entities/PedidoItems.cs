/*
 * Serializable wrapper holding a list of order items in the property itens.
 */
using System;
using System.Collections.Generic;

namespace ApiTelriBex.Entities
{
  [Serializable]
  public class PedidoItems
  {
    public List<PedidoItem> itens { get; set; }
  }
}
