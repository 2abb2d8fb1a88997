/*
 * Bundles a batch of stock-count items from a mobile client under one movement, employee, price
 * table and branch, together with default launch and effectivation settings. Itens starts as an
 * empty list, so callers can add entries at once without a null check.
 */
using Entity.Models.Input.DroidInputModels;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Entity.Models.Input.GalnoViaInputModels
{
    [Serializable]
    [DataContract]
    public class ContagemEstoqueForAddItemForMobileInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid Movimento__Ide { get; set; }
        [DataMember]
        public Guid Funcionario__Ide { get; set; }
        [DataMember]
        public Guid TabelaPreco__Ide { get; set; }
        [DataMember]
        public int Filial__Codigo { get; set; }
        [DataMember]
        public int LancamentoPadrao { get; set; }
        [DataMember]
        public string EfetivacaoPadrao { get; set; }
        [DataMember]
        public List<ContagemEstoqueForAddItemInputModel> Itens { get; set; }

        public ContagemEstoqueForAddItemForMobileInputModel()
        {
            Itens = new List<ContagemEstoqueForAddItemInputModel>();
        }
    }
}
