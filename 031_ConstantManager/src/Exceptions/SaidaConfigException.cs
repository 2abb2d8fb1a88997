/*
 * Despite its name, this is not an exception type. It only holds const messages for freight type
 * and automatic table fields.
 */
namespace ConstantManager.Exceptions
{
    public class SaidaConfigException
    {
        public const string TipoFreteInvalidoParaCalculoAutomatico = "Tipo de frete inválido para o calculo automático de frete";

        public const string CampoObrigatorioParaTabelaAutomatica = "É obrigatório preencher quantidade ou valor mínimo para tabela automatica";
    }
}
