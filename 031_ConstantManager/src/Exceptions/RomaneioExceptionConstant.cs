/*
 * Holds the messages for movements that have, or lack, a related packing list.
 */
namespace ConstantManager.Exceptions
{
    public class RomaneioExceptionConstant
    {
        public const string MovimentoComRomaneioRelacionado = "Existem movimentos com romaneio relacionado.";

        public const string MovimentoSemRomaneioRelacionado = "Movimento sem romaneio relacionado";
    }
}
