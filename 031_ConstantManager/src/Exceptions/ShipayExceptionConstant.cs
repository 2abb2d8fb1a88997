/*
 * Its one message ends in a question about continuing without reading the QR code.
 */
namespace ConstantManager.Exceptions
{
    public class ShipayExceptionConstant
    {
        public const string NaoFoiPossivelConectarAoServidorShipay = "Não foi possível conectar ao servidor da Shipay. Deseja prosseguir sem a leitura do QR code?";
    }
}
