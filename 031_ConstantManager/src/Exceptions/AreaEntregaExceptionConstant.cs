/*
 * Supplies the Portuguese messages shown when delivery-area setup or lookup fails, as public const
 * strings; C# copies const values into each compiled caller, so edited text reaches other
 * assemblies only after they are rebuilt.
 */
namespace ConstantManager.Exceptions
{
    public class AreaEntregaExceptionConstant
    {
        public const string NENHUM_REGISTRO_SELECIONADO = "Selecione um registro";
        public const string NENHUM_DESTINO = "Não encontramos um destino!";
        public const string SELECIONE_UF = "Selecione a UF";
        public const string SELECIONE_CIDADE = "Selecione a cidade";
        public const string SELECIONE_BAIRRO = "Selecione o bairro";
        public const string VALOR_OBRIGATORIO = "O valor é obrigatório";
        public const string BAIRRO_JA_EXISTENTE = "Bairro já adicionado";
        public const string BAIRRO_JA_ADICIONADO = "Bairro já adicionado em outra área de entrega";
        public const string CLIENTE_SEM_AREA_ENTREGA = "Cliente não possui área de entrega configurada.";
    }
}
