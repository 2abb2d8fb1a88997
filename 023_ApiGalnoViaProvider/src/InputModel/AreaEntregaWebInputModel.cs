using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// AreaEntrega as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class AreaEntregaWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Uf { get; set; }
        public string Cidade { get; set; }
        public string Bairro { get; set; }
        public decimal Valor { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
    }
}
