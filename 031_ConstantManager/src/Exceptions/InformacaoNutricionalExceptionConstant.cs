/*
 * Holds one message saying that the Ide value is required.
 */
namespace ConstantManager.Exceptions
{
    public class InformacaoNutricionalExceptionConstant
    {
        public const string IDE_OBRIGATORIO = "Ide é obrigatório.";
    }
}
