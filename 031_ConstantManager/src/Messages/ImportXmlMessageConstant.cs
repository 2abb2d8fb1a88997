/*
 * Holds XML-import texts: progress lines for removing item associations and checking recent
 * purchases, confirmation titles and questions for unlinking one item or all of them, and a notice
 * that product registration finished.
 */
namespace ConstantManager.Messages
{
    public class ImportXmlMessageConstant
    {
        public const string RemovendoItensAssociados = "Removendo associação dos itens, aguarde...";
        public const string VerificandoUltimasCompras = "Verificando últimas compras, aguarde...";
        public const string DesassociarItem = "Dessassociar item";
        public const string DesejaDesassociarItemUnico = "Deseja realmente desassociar este item?";
        public const string DesassociarTodos = "Desassociar todos";
        public const string DesejaDesassociarTodos = "Deseja realmente desassociar todos os itens?";
        public const string CadastroDeProdutoFinalizado = "Cadastro dos produtos finalizado";
    }
}
