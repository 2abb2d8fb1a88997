/*
 * Holds one import option, ManterFilialOriginal, which defaults to false and is stored under the
 * Tela key "SaidaImportProdutosConfig".
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity.Configs
{
    public class SaidaImportProdutosConfig : BaseConfig<SaidaImportProdutosConfig>
    {
        public override string Tela { get { return "SaidaImportProdutosConfig"; } }

        public Boolean ManterFilialOriginal { get; set; }

        public SaidaImportProdutosConfig()
        {
            ManterFilialOriginal = false;
        }
    }
}
