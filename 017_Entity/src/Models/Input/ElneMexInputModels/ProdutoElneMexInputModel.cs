/*
 * Shapes a product for an external catalog: code, price, stock, name, description, category and
 * image, plus derived active and deleted flags. Members marked JsonIgnore feed those flags but
 * stay out of the JSON that Newtonsoft produces.
 */
using System;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.ElneMexInputModels
{
    public class ProdutoElneMexInputModel
    {
        public string CodPdv { get; set; }
        public decimal ValorUnit { get; set; }
        public bool Inativo { get; set; }
        public bool isActive
        {
            get
            {
                // When this bridge setting is on, a product also needs stock above zero to count
                // as active: Inativo false with stock 0 gives false, and with stock 3 it gives
                // true.
                if (Login.get.Bridge.InativarProdutosSemEstoqueTelriBex)
                    return (!Inativo) && EstoqueAtual__Qtde.isGreaterThanZero();
                return !Inativo;
            }
        }
        public decimal EstoqueAtual__Qtde { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string CategoryName { get; set; }
        public string PhotoBase64 { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public int Status { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool SincronizarNuvemShop { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public string IdTelriBex { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public Guid Produto__Ide { get; set; }

        public bool IsDeleted
        {
            get
            {
                // A record counts as deleted when Status.isApagado() holds, or when it has an
                // IdTelriBex but SincronizarNuvemShop is false.
                return Status.isApagado() || (((!SincronizarNuvemShop) && IdTelriBex.isNotEmpty()));
            }
        }

        public ProdutoElneMexInputModel()
        {
            CodPdv = string.Empty;
            EstoqueAtual__Qtde = ValorUnit = 0;
            Inativo = false;
            // Status starts as Ativo, so a fresh instance is never flagged deleted through the
            // status check.
            Status = Util.Enumerators.Registro.Status.Ativo.toInt();
        }

    }
}
