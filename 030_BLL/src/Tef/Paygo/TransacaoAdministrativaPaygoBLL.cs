/*
 * Builds the text of an ADM request with one "key = value" record per line. The order is fixed: it
 * opens with the 000-000 command and closes with the 999-999 record. The identification number
 * comes from the caller, and the automation version and certification registration are read from
 * Login.get at call time.
 */
using Entity;
using Util.Extensions;

namespace BLL.Tef.Paygo
{
    public class TransacaoAdministrativaPaygoBLL
    {
        /// <summary>
        /// Gera uma solicitação de transação administrativa do tipo PayGo.
        /// </summary>
        /// <param name="numIdentificacao">número de identificação da transação</param>
        /// <returns>o texto da solicitação</returns>
        public static string gerarSolicitacao(string numIdentificacao)
        {
            // The record is filled first and then written out field by field below, so a field set
            // here but not appended there would not appear in the text.
            ArquivoTefSolicitacao env = new ArquivoTefSolicitacao();

            env.Comando_000000                  = "000-000 = ADM";
            env.Identificacao_001000            = "001-000 = " + numIdentificacao;
            env.CapacidadeAutomacao_706000      = "706-000 = 28";
            env.EmpresaAutomacao_716000         = "716-000 = SOFTHOUSE EXEMPLO";
            env.IdiomaCliente_726000            = "726-000 = pt";
            env.VersaoInterface_733000          = "733-000 = 210";
            env.NomeAutomacao_735000            = "735-000 = MibeVio";
            // AppVersion gets a leading "v"; for example, 2.1 gives "736-000 = v2.1".
            env.VersaoAutomacao_736000          = "736-000 = v" + Login.get.AppVersion;
            env.RegistroCertificacao_738000     = "738-000 = " + Login.get.Filial.Registro_Certificacao;
            env.RegistroFinalizador_999999      = "999-999 = 0";

            // Lines are joined with insertNewLine in this exact order. For numIdentificacao "123",
            // the text begins "000-000 = ADM" followed by "001-000 = 123".
            string comando = env.Comando_000000;
            comando = comando.insertNewLine(env.Identificacao_001000);
            comando = comando.insertNewLine(env.CapacidadeAutomacao_706000);
            comando = comando.insertNewLine(env.EmpresaAutomacao_716000);
            comando = comando.insertNewLine(env.IdiomaCliente_726000);
            comando = comando.insertNewLine(env.VersaoInterface_733000);
            comando = comando.insertNewLine(env.NomeAutomacao_735000);
            comando = comando.insertNewLine(env.VersaoAutomacao_736000);
            comando = comando.insertNewLine(env.RegistroCertificacao_738000);
            // The 999-999 record is appended last, so it closes the request.
            comando = comando.insertNewLine(env.RegistroFinalizador_999999);

            return comando;
        }
    }
}
