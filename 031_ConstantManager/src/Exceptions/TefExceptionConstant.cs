/*
 * Holds TEF messages for library startup, model mismatch or absence, an unknown POS model, the
 * password and the admin menu. The last entry is a two-slot format string.
 */
namespace ConstantManager.Exceptions
{
    public class TefExceptionConstant
    {
        public const string BibliotecaNaoInicializada = "Não foi possível inicializar a biblioteca.";

        public const string ModeloTefDiferente = "TEF efetuado em um modelo diferente do configurado.";

        public const string ModeloTefNaoConfigurado = "TEF não configurado nesta filial.";

        public const string ModeloPosNaoIdentificado = "Modelo TEF POS não identificado";

        public const string SemSenhaTef = "Preencha a senha do TEF";

        public const string MenuAdministrativoIndisponivelParaEsteModelo = "Menu administrativo indisponível para este modelo";

        /// <summary>
        /// This takes two arguments, the collection type and then the mask. Supplying only one
        /// makes string.Format throw FormatException.
        /// </summary>
        public const string ColetaDestaxaNaoSuportada = "A coleta solicitada pela Destaxa não é suportada. Tipo: {0}; máscara: {1}.";
    }
}
