using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Mesa as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MesaWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Numero { get; set; }
        public int Lugares { get; set; }
        public DateTime ReservaData { get; set; }
        public int Tipo { get; set; }
        public decimal Limite { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid Setor__Ide { get; set; }
        public Guid Reserva__Ide { get; set; }
        public int Status { get; set; }
        public Guid Funcionario__Ide { get; set; }
        public string CodigoCatraca { get; set; }
        public DateTime GarcomNotificacaoData { get; set; }
        public string ApelidoComanda { get; set; }
        public bool SaveWeb { get; set; }
        public bool AbertaSemProduto { get; set; }
        public int Filial__Codigo { get; set; }
        public bool Inativo { get; set; }
    }
}
