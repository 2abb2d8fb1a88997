/*
 * User-facing Portuguese message texts for validating card operator setup: marketplace, rates,
 * installments, POS key and type, and TEF identifiers. The values are public const strings, so C#
 * copies them into every assembly that references them when it compiles. After editing a text
 * here, callers in other assemblies keep showing the old text until they are rebuilt.
 */
namespace ConstantManager.Exceptions
{
    public class AdministradoraCartaoExceptionConstant
    {
        public const string MarketPlaceObrigatorio = "Marketplace obrigatório para intermediador";

        public const string TaxaInvalida = "Taxa inválida";

        public const string TaxaFixaInvalida = "Taxa fixa inválida";

        public const string PrimeiraParcelaInvalida = "Primeira parcela não pode ser menor ou igual a zero";

        public const string DemaisParcelasInvalida = "Demais parcelas não podem ser menores ou iguais a zero";

        public const string AdministradoraInvalida = "Administradora inválida";

        public const string ConflitoParcela = "Conflito nas parcelas adicionadas";

        public const string SelecioneUmCartao = "Selecione um cartão";

        public const string ChaveUnicaPosObrigatorio = "Chave única do Pos é obrigatório";

        public const string TipoPosNaoInformado = "Tipo Pos não foi informado";

        public const string NenhumaAdministradoraConfigurada = "Administradora de cartão não configurada";

        public const string ParcelaInvalida = "Parcela inválida";

        /// <summary>
        /// One message covers two cases: an identifier that is null and one that contains a comma.
        /// </summary>
        public const string VirgulaNoIdentificadorTef = "Identificador TEF nulo ou com vírgula";

        public const string IdentificadorTefDuplicado = "Identificador TEF já foi cadastrado";

        public const string IdentificadorTefInvalido = "Identificador TEF inválido";
    }
}
