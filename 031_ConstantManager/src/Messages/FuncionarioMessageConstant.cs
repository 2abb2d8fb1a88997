/*
 * Holds employee texts: a welcome prefix, three fingerprint-capture prompts for the first, second
 * and third press of the same finger, update and sync messages, and notices for automatic login
 * and branch selection.
 */
namespace ConstantManager.Messages
{
    public class FuncionarioMessageConstant
    {
        /// <summary>
        /// Ends with ", " so the name follows directly.
        /// </summary>
        public const string SEJA_BEM_VINDO = "Seja bem-vindo, ";
        public const string CAPTURAR_1_DIGITAL = "Pressione 1ª vez o dedo sobre o leitor para capturar a  digital.";
        public const string CAPTURAR_2_DIGITAL = "Pressione 2ª vez o mesmo dedo sobre o leitor para confirmar a digital.";
        public const string CAPTURAR_3_DIGITAL = "Pressione 3ª vez o mesmo dedo sobre o leitor para confirmar a digital.";
        public const string ATUALIZAR_DIGITAL = "Faça uma nova captura para atualizar a digital cadastrada.";
        public const string SINCRONIZANDO_DIGITAIS = "Sincronizando as digitais de funcionários.";
        /// <summary>
        /// Ends with ": " so the employee name is appended.
        /// </summary>
        public const string SINCRONIZANDO_DIGITAL_FUNCIONARIO = "Sincronizando a digital do funcionário: ";
        public const string DIGITAIS_SINCRONIZADAS = "Digitais de funcionários sincronizadas.";
        public const string LoginAutomaticoAtivado = "Login automático ativado com sucesso!";
        public const string LoginAutomaticoDesativado = "Login automático desativado";
        public const string SelecioneFilial = "Selecione a filial para habilitar a biometria.";
    }
}
