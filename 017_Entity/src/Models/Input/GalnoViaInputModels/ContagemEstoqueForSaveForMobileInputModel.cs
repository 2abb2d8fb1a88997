/*
 * Requests saving a stock count for a branch, movement and employee, with a note and an
 * effectivation mode. Defaults are zero, empty GUIDs and an empty note.
 */
using Entity.Models.Input.DroidInputModels;
using System;
using System.Runtime.Serialization;
using Util.Extensions;

namespace Entity.Models.Input.GalnoViaInputModels
{
    [Serializable]
    [DataContract]
    public class ContagemEstoqueForSaveForMobileInputModel : BaseDroidInputModel
    {
        [DataMember]
        public int Filial__Codigo { get; set; }
        [DataMember]
        public Guid Movimento__Ide { get; set; }
        [DataMember]
        public Guid Funcionario__Ide { get; set; }
        [DataMember]
        public string Observacao { get; set; }
        [DataMember]
        public string EfetivacaoPadrao { get; set; }

        public ContagemEstoqueForSaveForMobileInputModel()
        {
            Filial__Codigo = 0;
            Movimento__Ide = Funcionario__Ide = Guid.Empty;
            Observacao = string.Empty;
            // EfetivacaoPadrao holds the description text of TIPO_CONTAGEM.ATUALIZAR rather than
            // its number, so readers must compare it as a string.
            EfetivacaoPadrao = Entity.Movimento.TIPO_CONTAGEM.ATUALIZAR.toStringDescription();
        }
    }
}
