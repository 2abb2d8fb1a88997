/*
 * Describes one stock-count line: product and grade, movement, employee, price table, branch,
 * counted quantity, price and an update mode. The constructor empties every GUID, zeroes branch
 * and quantity, and sets the update mode to the integer form of ATUALIZAR.
 */
using Entity.Models.Input.DroidInputModels;
using System;
using System.Runtime.Serialization;
using Util.Extensions;

namespace Entity.Models.Input.GalnoViaInputModels
{
    [Serializable]
    [DataContract]
    public class ContagemEstoqueForAddItemInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid Produto__Ide { get; set; }
        [DataMember]
        public Guid Funcionario__Ide { get; set; }
        [DataMember]
        public Guid TabelaPreco__Ide { get; set; }
        [DataMember]
        public Guid Movimento__Ide { get; set; }
        [DataMember]
        public Guid ProdutoGrade__Ide { get; set; }
        [DataMember]
        public int Filial__Codigo { get; set; }
        [DataMember]
        public decimal Qtde { get; set; }
        [DataMember]
        public int TipoAtualizacaoItem { get; set; }
        [DataMember]
        public decimal Preco { get; set; }

        public ContagemEstoqueForAddItemInputModel()
        {
            Movimento__Ide = ProdutoGrade__Ide = Guid.Empty;
            TabelaPreco__Ide = Funcionario__Ide = Guid.Empty;
            Produto__Ide = Guid.Empty;
            Filial__Codigo = 0;
            Qtde = 0;
            // TipoAtualizacaoItem stores the enum as an int through toInt, so the data contract
            // carries a number. A caller that wants another mode sets a different
            // TIPO_ATUALIZACAO_ITEM value, converted the same way.
            TipoAtualizacaoItem = Entity.Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR.toInt();
        }
    }
}
