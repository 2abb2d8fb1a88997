/*
 * Holds a single flag, false by default, saved under its Tela key.
 */
using Util;

namespace Entity.Configs
{
    public class EntradaImportProdutosConfig : BaseConfig<EntradaImportProdutosConfig>
    {
        public override string Tela => "EntradaImportProdutosConfig";
        public bool ManterFilialOriginal { get; set; }

        public EntradaImportProdutosConfig()
        {
            ManterFilialOriginal = false;

        }
    }
}
