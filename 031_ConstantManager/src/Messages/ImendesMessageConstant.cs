/*
 * Holds the texts and endpoints of the IMendes product cydaro: progress lines prefixed with "> ",
 * counts filled through format slots, and two base URLs, one per API version. ImendesRetornou
 * takes two counts, so 40 and 50 give "> IMendes retornou: 40 de 50 produtos".
 */
namespace ConstantManager.Messages
{
    public class ImendesMessageConstant
    {
        public const string ApiImendes = "API iMendes";

        public const string IniciandoCydaro = "> Iniciando cydaro do IMendes ";
        public const string ValidandoCredenciais = "> Validando as credenciais...";
        public const string CydaroFinalizada = "> Finalizada cydaro dos registros do IMendes.";
        public const string ProdutoNaoEncontradoEnvio = "> Código do produto não encontrado no envio:{0}";
        public const string PreparandoNovoBloco = "> Preparando novo bloco de registros do IMendes.";
        public const string NenhumProdutoEncontrado = "> Nenhum produto encontrado.";
        public const string ProdutosSincronizadosComSucesso = ">------ Produtos sincronizados com sucesso! ({0} registros)";
        public const string ImendesRetornou = "> IMendes retornou: {0} de {1} produtos";

        public const string UrlBaseImendes = "http://consultatributos.com.br:8080/api/v1/public/";
        public const string UrlBaseImendesV30 = "https://consultatributos.com.br:8443/api/v3/public/";

        /// <summary>
        /// Three slots, for the block's product origin, CFOP and manufactured flag, in that order.
        /// </summary>
        public const string PreparandoNovoBlocoV30 = "> Preparando novo bloco de registros do IMendes - origem produto: {0}, CFOP: {1}, Fabricado: {2}";
    }
}
