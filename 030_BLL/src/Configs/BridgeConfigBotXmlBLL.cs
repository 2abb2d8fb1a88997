/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
namespace BLL.Configs
{
    public class BridgeConfigBotXmlBLL
    {
        public BridgeConfigBotXmlBLL()
        {
        }
    }
}
