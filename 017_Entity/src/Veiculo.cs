/*
 * Models a vehicle record: identification, plate and state, fuel, weights and capacities, body and
 * wheelset types, vehicle category and related trailers. Enum-coded fields are stored as ints and
 * turned back into Description text by casting. The constructor gives every field a blank or
 * neutral value, defaulting to road transport, no wheelset type and a not-applicable body. Display
 * helpers build the name and delivery texts, with fallbacks for an empty model, brand or plate.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Veiculo
    {
        /// <summary>
        /// Exception messages. The first covers deleting a vehicle still linked to delivery people,
        /// and the others cover a missing code, type or Ide.
        /// </summary>
        public const string EXCEPTION_VEICULO_ENTREGADOR = "Não é possível excluir o veículo. Ele está sendo utilizado por um ou mais entregadores";
        public const string EXCEPTION_VEICULO_CODIGO = "Código é obrigatório.";
        public const string EXCEPTION_VEICULO_TIPO = "Tipo do veículo é obrigatório.";
        public const string EXCEPTION_VEICULO_IDE = "Não foi gerado identificador para o veículo.";
        /// <summary>
        /// Stored in Tipo. The two extra names are aliases of Reboque (5) with the same Description
        /// and add no new number.
        /// </summary>
        public enum TIPO_VEICULO
        {
            [Description("Motocicleta")]
            MOTOCICLETA = 1,
            [Description("Carro")]
            CARRO = 2,
            [Description("Bicicleta")]
            BICICLETA = 3,
            [Description("Caminhão")]
            CAMINHAO = 4,
            [Description("Reboque")]
            Reboque = 5,
            [System.ComponentModel.Description("Reboque")] Reboque_7 = Reboque,
            [System.ComponentModel.Description("Reboque")] REBOQUE = Reboque
        }

        public enum TIPO_COMBUSTIVEL
        {
            [Description("Gasolina")]
            GASOLINA = 1,
            [Description("Etanol")]
            ETANOL = 2,
            [Description("GNV")]
            GNV = 3,
            [Description("Flex")]
            FLEX = 4,
            [Description("S10")]
            S10 = 5,
            [Description("S50")]
            S50 = 6,
            [Description("S500")]
            S500 = 7
        }

        public enum MODALIDADE
        {
            [Description("Rodoviário")]
            RODOVIARIO = 1,
            [Description("Aéreo")]
            AEREO = 2,
            [Description("Aquaviário")]
            AQUAVIARIO = 3,
            [Description("Ferroviário")]
            FERROVIARIO = 4
        }

        /// <summary>
        /// NONE carries an empty Description, so getTipoRodado shows empty text for the default.
        /// </summary>
        public enum TIPO_RODADO
        {
            [Description("")]
            NONE = 0,
            [Description("Truck")]
            TRUCK = 1,
            [Description("Toco")]
            TOCO = 2,
            [Description("Cavalo mecânico")]
            CAVALO_MECANICO = 3,
            [Description("VAN")]
            VAN = 4,
            [Description("Utilitário")]
            UTILITARIO = 5,
            [Description("Outros")]
            OUTROS = 6
        }

        /// <summary>
        /// Zero means not applicable, which is the constructor's default for TipoCarroceria.
        /// </summary>
        public enum TIPO_CARROCERIA
        {
            [Description("Não aplicável")]
            NAO_APLICAVEL = 0,
            [Description("Aberta")]
            ABERTA = 1,
            [Description("Fechada / baú")]
            FECHADA_BAU = 2,
            [Description("Granelera")]
            GRANELERA = 3,
            [Description("Porta container")]
            PORTA_CONTAINER = 4,
            [Description("Sider")]
            SIDER = 5
        }

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public int Tipo { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string Ano_Modelo { get; set; }
        public string Ano_Fabricacao { get; set; }
        public string Placa { get; set; }
        public string Placa_UF { get; set; }

        public string RNTC { get; set; }

        public int Combustivel { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }

        public int Modalidade { get; set; }
        public string CodigoInternoVeiculo { get; set; }
        public string Renavam { get; set; }

        public decimal Tara { get; set; }
        public decimal CapacidadeKG { get; set; }
        public decimal CapacidadeM3 { get; set; }
        public int TipoRodado { get; set; }
        public int TipoCarroceria { get; set; }

        public bool SaveWeb { get; set; }

        public int CategoriaVeicular { get; set; }
        public string ReboquesRelacionados { get; set; }

        /// <summary>
        /// Data_Alteracao starts at 1900-01-01 and Status at Ativo, while Modalidade defaults to
        /// RODOVIARIO (1). Tipo and Combustivel start at 0, a value that no member of their enums
        /// uses.
        /// </summary>
        public Veiculo()
        {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Tipo = 0;
            Marca = string.Empty;
            Modelo = string.Empty;
            Ano_Modelo = string.Empty;
            Ano_Fabricacao = string.Empty;
            Placa = string.Empty;
            Placa_UF = string.Empty;
            RNTC = string.Empty;
            Combustivel = 0;
            Data_Alteracao = new DateTime(1900, 1, 1);
            Status = Registro.Status.Ativo.toInt();
            Modalidade = MODALIDADE.RODOVIARIO.toInt();
            CodigoInternoVeiculo = string.Empty;
            Renavam = string.Empty;
            CapacidadeKG = 0;
            CapacidadeM3 = 0;
            Tara = 0;
            TipoRodado = TIPO_RODADO.NONE.toInt();
            TipoCarroceria = TIPO_CARROCERIA.NAO_APLICAVEL.toInt();
            SaveWeb = false;
            CategoriaVeicular = Enumerators.TransporteEnumerators.CategoriaCombinacaoVeicularEnumerator.None.toInt();
            ReboquesRelacionados = string.Empty;
        }

        /// <summary>
        /// NotMapped keeps this computed text out of data mapping. It joins model and plate when
        /// both are filled, for example "Fiorino - ABC1D23". Otherwise it returns the model if
        /// present, or else the plate, which may itself be empty.
        /// </summary>
        [NotMapped]
        public string getNome => !(string.IsNullOrWhiteSpace(Modelo) || string.IsNullOrWhiteSpace(Placa)) ? Modelo + " - " + Placa :
                                 (!string.IsNullOrWhiteSpace(Modelo)) ? Modelo :
                                  Placa;

        /// <summary>
        /// Casts the stored int back to the enum and returns its Description; for example, 2 gives
        /// "Fechada / baú".
        /// </summary>
        public string getTipoCarroceria => ((TIPO_CARROCERIA)TipoCarroceria).toStringDescription();

        public string getTipoRodado => ((TIPO_RODADO)TipoRodado).toStringDescription();


        /// <summary>
        /// Returns "Não informado" only when isEmpty holds for both brand and model. If just one is
        /// filled, the separator still appears; for example, an empty brand and the model "Uno"
        /// give " - Uno".
        /// </summary>
        public string getModeloWithMarcaDelivery => this.Marca.isEmpty() && Modelo.isEmpty() ? "Não informado" : this.Marca + " - " + Modelo;
        /// <summary>
        /// Falls back to "Não informado" when the plate is empty.
        /// </summary>
        public string getPlacaForDelivery => Placa.isEmpty() ? "Não informado" : Placa;
    }
}
