/*
 * Messages for a sales integration: invalid e-mail or token, sending paused after sync errors,
 * missing module serial, and refusal under Bridge mode.
 */
namespace ConstantManager.Exceptions
{
    public class CresceVendasExceptionConstant
    {
        public const string EmailInvalido = "E-mail do Cresce Vendas inválido";

        public const string TokenInvalido = "Token do Cresce Vendas inválido";

        /// <summary>
        /// Takes two arguments: {0} is the last URL and {1} the request; \n inserts a bare line
        /// feed.
        /// </summary>
        public const string EnvioPausado = "Envio pausado devido a erros na sincronização. Ultima requisição: URL: {0} \n Requisição: {1}";

        public const string FilialSemSerialCresceVendas = "Não foi encontrado serial para o módulo do Cresce Vendas, verifique!";

        public const string CresceVendasModoBridge = "Cresce Vendas não pode rodar com modo Bridge ativado.";
    }
}
