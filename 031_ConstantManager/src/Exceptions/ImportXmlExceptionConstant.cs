/*
 * Messages for importing incoming XML: items not yet associated, values already changed, and a
 * conversion factor that must be above zero with a defined base. They also cover all XML products
 * being related, and a fiscal cleanup that failed.
 */
namespace ConstantManager.Exceptions
{
    public class ImportXmlExceptionConstant
    {
        public const string ItemNaoFoiAssociado = "O item selecionado ainda não foi associado";

        public const string ValoresJaModificados = "Valores já modificados.";

        public const string ValorFatorConversaoDeveSerMaiorQueZero = "O valor do fator conversão deve ser maior que zero.";

        public const string BaseFatorNaoDefinida = "Base para aplicação do fator não definida.";

        /// <summary>
        /// {0} is filled in before the fixed sentence about the cleanup not being done.
        /// </summary>
        public const string ErroWorkerImendes = "Erro: {0} Higienização fiscal dos produtos não realizada";

        public const string ProdutosEntradaNaoRelacionados = "Não foram relacionados todos os produtos do XML";
    }
}
