/*
 * Holds vehicle trailer messages. The maximum of 3 is written into the literal text, and the
 * others reject duplicate trailers and vehicles that are not trailers.
 */
namespace ConstantManager.Exceptions
{
    public class VeiculoExceptionConstant
    {
        public const string MaximoReboquePorVeiculo = "É permitido adicionar no máximo 3 reboques.";
        
        public const string ReboqueJaAdicionado = "Este reboque já foi adicionado.";
        
        public const string VeiculoNaoReboqueNaoPodeSerAdicionado = "Não é possível adicionar um veículo que não é do tipo reboque.";
    }
}
