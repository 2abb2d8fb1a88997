/*
 * Links a movement (MovimentoIde) to a NuvemShop order id and keeps that order's status as an int.
 */
using System;
using Util.Extensions;
using Util.Enumerators;
using Entity.Enumerators.BridgeEnumerators;
using NuvemShopEnumerators = Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;

namespace Entity
{
    public class MovimentoNuvemShopStatus
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public long NuvemShopOrderId { get; set; }
        public Guid MovimentoIde { get; set; }
        public int OrderStatus { get; set; }
        public DateTime DataAlteracao { get; set; }

        public MovimentoNuvemShopStatus()
        {            
            this.MovimentoIde = Guid.Empty;
            this.NuvemShopOrderId = 0;
            // New records start at the Open value of OrderStatusNuvemShop. Compare OrderStatus
            // against that enum's toInt() values.
            this.OrderStatus = NuvemShopEnumerators.OrderStatusNuvemShop.Open.toInt();
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
        }
    }
}
