/*
 * Holds one const text reporting that the desagregação screen settings were saved.
 */
namespace ConstantManager.Messages
{
    public class DesagregacaoConfigMessageConstant
    {
        public const string CONFIGURACAO_GRAVADA = "Gravou configurações da tela de desagregação";
    }
}
