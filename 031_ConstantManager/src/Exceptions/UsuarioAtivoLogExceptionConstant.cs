/*
 * Messages for device licence activation of an app. They cover no licences at the branch, too few
 * or exhausted licences, and a device that is not authorized or not activated. They also cover a
 * second activation of the same device or token.
 */
namespace ConstantManager.Exceptions
{
    public class UsuarioAtivoLogExceptionConstant
    {
        public const string OPCAO_INVALIDA = "Opção inválida para este registro.";
        public const string LICENCAS_DROID_INEXISTENTES = "Não existem licenças de gourmet droid cadastradas na filial.";
        public const string LECENCAS_DROID_INSUFICIENTES = "Não há licenças suficientes para usar o Gourmet Droid neste dispositivo. Desautorize algum ou entre em contato com o suporte.";
        /// <summary>
        /// This text tells the user to deactivate another machine when the licence count is
        /// exhausted.
        /// </summary>
        public const string LICENCAS_DROID_EXCEDIDAS = "O limite de licenças foi alcançado. Desative um micro para poder ativar outro.";
        public const string HOST_NAO_AUTORIZADO_DROID = "Este dispositivo não está autorizado a utilizar o Gourmet Droid";
        public const string HOST_NAO_ATIVADO_DROID = "Este dispositivo não está ativado para usar o Gourmet Droid!";
        public const string DISPOSITIVO_JA_ATIVADO = "Já existe uma ativação vigente para este dispositivo";
        public const string TOKEN_JA_ATIVADO = "Este token já está ativo para outra estação";
    }
}
