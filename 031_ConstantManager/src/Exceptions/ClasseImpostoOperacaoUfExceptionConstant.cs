/*
 * Error texts for linking a state (UF) to a tax-class operation and for failing to select a state.
 */
namespace ConstantManager.Exceptions
{
    public class ClasseImpostoOperacaoUfExceptionConstant 
    {
        public const string ErroInterligarUfNaOperacao = "Erro ao interligar a UF a uma operação de classe de imposto.";

        public const string ErroSelecionarUf = "Erro ao selecionar UF";
    }
}
