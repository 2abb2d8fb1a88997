/*
 * Holds the messages for blocked sector deletion. Each text gives one related kind of record:
 * table or card, favorite, classification, or employee.
 */
namespace ConstantManager.Exceptions
{
    public class SetorExceptionConstant
    {
        public const string MesaCartaoRelacionado = "Não é possível apagar o setor, pois existe mesa/cartão relacionado.";

        public const string FavoritoRelacionado = "Não é possível apagar o setor, pois existe produto favorito relacionado.";

        public const string ClassificacaoMercadologicaRelacionada = "Não é possível apagar o setor, pois existe classificação mercadológica relacionada.";
        
        public const string FuncionarioRelacionado = "Não é possível apagar o setor, pois existe funcionário relacionado.";

    }
}
