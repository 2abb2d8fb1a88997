/*
 * Holds restaurant-module prompts: a couvert notice, repeat-item and quantity prompts, pix
 * withdrawal amount prompts, and titles asking for a temporary tab name, one of which takes the
 * client as {0}.
 */
namespace ConstantManager.Messages
{
    public class GourmetMessageConstant
    {
        public const string COUVERT_DESABILITADO_COM_SUCESSO = "A cobrança de couvert foi desabilitada com sucesso!";
        public const string repetirItemTela = "Repetir item";
        public const string informeQuantidade = "Informe a quantidade";

        public const string DescricaoMensagemPixSaque = "Informe o valor do saque";
        public const string DescricaoMensagemPixSaqueValorCredito = "Informe o valor a ser creditado";
        public const string TituloInformeNomeComanda = "Informe o nome temporário desta comanda";
        public const string TituloClienteInformeNomeComanda = "Cliente: {0} - informe o nome temporário desta comanda";
    }
}
