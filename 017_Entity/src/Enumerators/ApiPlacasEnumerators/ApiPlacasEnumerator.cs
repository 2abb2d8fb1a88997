/*
 * Names the fields of a vehicle plate lookup, each with the Portuguese label for it in its
 * Description. Values run 1 to 18 for the basic record, 19 to 48 for the fields whose names start
 * with Extra, and 49 to 51 for the FIPE code, value and reference month. None = 0 is the default.
 */
using System.ComponentModel;

namespace Entity.Enumerators.ApiPlacasEnumerators
{
    public enum ApiPlacasEnumerator
    {
        [Description("")]
        None = 0,
        [Description("Marca")]
        Marca = 1,
        [Description("Modelo")]
        Modelo = 2,
        [Description("Submodelo")]
        SubModelo = 3,
        [Description("Versão")]
        Versao = 4,
        [Description("Ano")]
        Ano = 5,
        [Description("Ano Modelo")]
        AnoModelo = 6,
        [Description("Chassi")]
        Chassi = 7,
        [Description("Cor")]
        Cor = 8,
        [Description("Data Consulta")]
        Data = 9,
        [Description("Situação")]
        Situacao = 10,
        [Description("Município")]
        Municipio = 11,
        [Description("UF")]
        Uf = 12,
        [Description("Placa")]
        Placa = 13,
        [Description("Placa Alternativa")]
        Placa_alternativa = 14,
        [Description("Marca Modelo")]
        MarcaModelo = 15,
        [Description("Origem")]
        Origem = 16,
        [Description("Mensagem Retorno")]
        MensagemRetorno = 17,
        [Description("Código Situação")]
        CodigoSituacao = 18,
        [Description("Ano Fabricação")]
        ExtraAnoFabricacao = 19,
        [Description("Caixa Câmbio")]
        ExtraCaixaCambio = 20,
        [Description("Cap. Máxima Tração")]
        ExtraCapMaximaTracao = 21,
        [Description("Carroceria")]
        ExtraCarroceria = 22,
        [Description("Cilindradas")]
        ExtraCilindradas = 23,
        [Description("Combustível")]
        ExtraCombustivel = 24,
        [Description("DI")]
        ExtraDi = 25,
        [Description("Eixo Traseiro Dif.")]
        ExtraEixoTraseiroDif = 26,
        [Description("Eixos")]
        ExtraEixos = 27,
        [Description("Espécie")]
        ExtraEspecie = 28,
        [Description("Grupo")]
        ExtraGrupo = 29,
        [Description("Peso Bruto Total")]
        ExtraPesoBrutoTotal = 30,
        [Description("Placa Modelo Antigo")]
        ExtraPlacaModeloAntigo = 31,
        [Description("Placa Modelo Novo")]
        ExtraPlacaModeloNovo = 32,
        [Description("Qtd. Passageiro")]
        ExtraQuantidadePassageiro = 33,
        [Description("S. Espécie")]
        ExtraSEspecie = 34,
        [Description("Segmento")]
        ExtraSegmento = 35,
        [Description("Situação Chassi")]
        ExtraSituacaoChassi = 36,
        [Description("Situação Veículo")]
        ExtraSituacaoVeiculo = 37,
        [Description("Sub Segmento")]
        ExtraSubSegmento = 38,
        /// <summary>
        /// No member has value 39: after ExtraSubSegmento = 38 the numbering jumps to 40. So
        /// (ApiPlacasEnumerator)39 is an unnamed value, and Enum.IsDefined returns false for it.
        /// </summary>
        [Description("Terceiro Eixo")]
        ExtraTerceiroEixo = 40,
        [Description("Tipo Carroceria")]
        ExtraTipoCarroceria = 41,
        [Description("Tipo Doc. Faturado")]
        ExtraTipoDocFaturado = 42,
        [Description("Tipo Doc. Importadora")]
        ExtraTipoDocImportadora = 43,
        [Description("Tipo Doc. Prop.")]
        ExtraTipoDocProp = 44,
        [Description("Tipo Montagem")]
        ExtraTipoMontagem = 45,
        [Description("Tipo Veículo")]
        ExtraTipoVeiculo = 46,
        [Description("UF Faturado")]
        ExtraUfFaturado = 47,
        [Description("UF Placa")]
        ExtraUfPlaca = 48,
        /// <summary>
        /// The three Fipe members follow the last Extra member at 48, so a range check on 19 to 48
        /// picks the Extra fields without them.
        /// </summary>
        [Description("Código FIPE")]
        FipeCodigoFipe = 49,
        [Description("Valor FIPE")]
        FipeTextoValor = 50,
        [Description("Mês Referência FIPE")]
        FipeMesReferencia = 51,
        /// <summary>
        /// PLACA is a second name for Placa, value 13, with the same label. Since two names share
        /// 13, which one ToString returns for that value is not fixed; the matching labels keep a
        /// description read through either name the same.
        /// </summary>
        [System.ComponentModel.Description("Placa")] PLACA = Placa
    }
}
