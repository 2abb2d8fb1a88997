/*
 * Shared error and message texts, plus a file name and one integer report code.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class CommonExceptionConstant
    {        
        public const string DataInicialMenorQueDataFinal = "Data inicial maior que data final";
        public const string ArquivoPrintsNaoLocalizado = "Prints.txt";
        /// <summary>
        /// An integer code rather than text; it is a compile-time constant, so changing it takes
        /// effect only after callers are rebuilt.
        /// </summary>
        public const int RelatorioResumoCaixaPdvGourmetNoFechamento = 47;
        public const string EmailNaoConfigurado = "E-mail não configurado.";
        public const string permissao006 = "Permissão 6: Este usuário não pode acessar essa tela.";
        public const string permissao318 = "Permissão 318: Este usuário não pode executar essa função.";
    }
}
