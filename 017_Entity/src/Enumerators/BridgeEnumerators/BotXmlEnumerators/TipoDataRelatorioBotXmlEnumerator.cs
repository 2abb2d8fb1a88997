/*
 * Which date a bot report goes by: Venda (1), Autorizacao (2) or Emissao (3). The value 0 has no
 * name.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators
{
    public enum TipoDataRelatorioBotXmlEnumerator
        {
        [Description("Data de venda")]
        Venda = 1,
        [Description("Data de autorização")]
        Autorizacao = 2,
        [Description("Data de emissão")]
        Emissao = 3,
    }
}
