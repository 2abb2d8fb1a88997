/*
 * Keys for the values passed when launching the card integration; each Description holds the exact
 * key text.
 */
using System.ComponentModel;

namespace EntityDroid.Enumerators.SitefPosEnumerators
{
    public enum ParametroIntentSitefPosEnumerator
    {
        [Description("empresaSitef")]
        EmpresaSitef = 0,
        [Description("enderecoSitef")]
        EnderecoSitef = 1,
        [Description("operador")]
        Operador = 2,
        [Description("data")]
        Data = 3,
        [Description("hora")]
        Hora = 4,
        [Description("valor")]
        Valor = 5,
        /// <summary>
        /// The key is not the member name: QuantidadeParcelas maps to "numParcelas" and
        /// DuplaValidacao to "isDoubleValidation", and case matters, as in "CNPJ_CPF" versus
        /// "cnpj_automacao". Values run 0 to 14 with no gaps.
        /// </summary>
        [Description("numParcelas")]
        QuantidadeParcelas = 6,
        [Description("CNPJ_CPF")]
        CnpjCpf = 7,
        [Description("modalidade")]
        Modalidade = 8,
        [Description("transacoesHabilitadas")]
        TransacoesHabilitadas = 9,
        [Description("cnpj_automacao")]
        CnpjAutomacao = 10,
        [Description("comExterna")]
        ComExterna = 11,
        [Description("isDoubleValidation")]
        DuplaValidacao = 12,
        [Description("numeroCupom")]
        NumeroCupom = 13,
        [Description("tipoCampos")]
        TipoCampos = 14
    }
}
