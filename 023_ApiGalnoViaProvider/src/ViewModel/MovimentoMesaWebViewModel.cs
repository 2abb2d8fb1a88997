/*
 * Holds one MovimentoMesa record as plain auto-properties with no logic, so its only role is to
 * carry values between the service data and the entity. Only SaveMachineName, SaveVersao and the
 * other string members can be null; every other member is a value type that starts at its default.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// MovimentoMesa as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MovimentoMesaWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid Mesa__Ide { get; set; }
        /// <summary>
        /// Never null: a date that is never set keeps DateTime.MinValue, and the same holds for
        /// DataFechamento.
        /// </summary>
        public DateTime DataAbertura { get; set; }
        public DateTime DataFechamento { get; set; }
        public Guid MovimentoPai__Ide { get; set; }
        public int StatusMesa { get; set; }
        public int QtdePessoas { get; set; }
        public string SaveMachineName { get; set; }
        public string SaveVersao { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid MovimentoDestino__Ide { get; set; }
        public DateTime DataAberturaOriginal { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string MachineNameAlteracao { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public int LiberarMovimento { get; set; }
        /// <summary>
        /// Kept apart from GarcomAbertura__Ide; nothing here keeps the int and the Guid in step.
        /// </summary>
        public int Garcom_Abertura { get; set; }
        public Guid GarcomAbertura__Ide { get; set; }
        public Guid MesaAssociada__Ide { get; set; }
        public Guid TokenBridge { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
