/*
 * Document state to send: None is 0; Autorizado, Cancelado and Inutilizado are 1 to 3.
 */
namespace Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators
{
    public enum TipoEnvioDfeBotXmlEnumerator
    {
        None = 0,
        Autorizado = 1,
        Cancelado = 2,
        Inutilizado = 3,
    }
}
