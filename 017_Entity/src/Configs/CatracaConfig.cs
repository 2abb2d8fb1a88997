/*
 * Holds the list of configured turnstile entries, which starts empty, with constant TELA and
 * CONFIG names.
 */
using Entity.Catraca;
using System.Collections.Generic;

namespace Entity.Configs
{
    public class CatracaConfig
    {
        public const string TELA = "CATRACA_CONFIG";
        public const string CONFIG = "Catraca";

        public List<CatracaTopData> catracasConfiguradas { get; set; }

        public CatracaConfig()
        {
            catracasConfiguradas = new List<CatracaTopData>();
        }
    }
}
