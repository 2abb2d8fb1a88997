using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ContaBancaria as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ContaBancariaWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public int Filial__Codigo { get; set; }
        public string Nome { get; set; }
        public int Banco__Codigo { get; set; }
        public string BancoDigito { get; set; }
        public string Agencia { get; set; }
        public string AgenciaDigito { get; set; }
        public string Conta { get; set; }
        public string ContaDigito { get; set; }
        public bool Inativo { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }
    }
}
