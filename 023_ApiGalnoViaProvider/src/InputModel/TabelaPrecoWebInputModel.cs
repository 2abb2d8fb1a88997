using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// TabelaPreco as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class TabelaPrecoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public string Nome { get; set; }
        public bool Custo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool Inativo { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public decimal MargemPadrao { get; set; }
        public int IdMercos { get; set; }
        public bool CustoMedio { get; set; }
        public bool SaveWeb { get; set; }
        public int ModoTabela { get; set; }
        public int TipoCalculo { get; set; }
        public int Arredondamento { get; set; }
        public Guid TabelaBase__Ide { get; set; }
    }
}
