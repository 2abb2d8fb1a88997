/*
 * Holds one vehicle record as public auto-properties with no logic or validation. Text fields such
 * as Placa, Renavam and the model years are strings stored as given, with no format check, and
 * coded fields such as Tipo and Combustivel are bare ints.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Veiculo as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class VeiculoWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public int Tipo { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string AnoModelo { get; set; }
        public string AnoFabricacao { get; set; }
        public string Placa { get; set; }
        public string PlacaUf { get; set; }
        public string RNTC { get; set; }
        public int Combustivel { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public int Modalidade { get; set; }
        public string CodigoInternoVeiculo { get; set; }
        public string Renavam { get; set; }
        /// <summary>
        /// Tara and the two capacities are decimals, and nothing here checks that they are
        /// non-negative.
        /// </summary>
        public decimal Tara { get; set; }
        public decimal CapacidadeKG { get; set; }
        public decimal CapacidadeM3 { get; set; }
        public int TipoRodado { get; set; }
        public int TipoCarroceria { get; set; }
        public bool SaveWeb { get; set; }
        public int CategoriaVeicular { get; set; }
        /// <summary>
        /// A single string; any list format inside it is not defined here.
        /// </summary>
        public string ReboquesRelacionados { get; set; }
    }
}
