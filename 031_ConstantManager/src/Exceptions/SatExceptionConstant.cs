/*
 * Its single message is a mutable static field rather than a const, so it is read at run time.
 */
namespace ConstantManager.Exceptions
{
    public class SatExceptionConstant
    {
        public static string ErroComunicacaoSat = "Ocorreu um erro na comunicação com o equipamento SAT. Verifique se o ativador SAT não está aberto.";
    }
}
