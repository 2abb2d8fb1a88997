/*
 * Holds one option, QtdeManualEntrada, off by default. TELA is a plain field, not a constant.
 */
using Util.Extensions;
using System.ComponentModel.DataAnnotations;
using Util.Enumerators;
using Entity.Enumerators;

namespace Entity.Configs
{
    public class ConferenciaConfig
    {
        public bool QtdeManualEntrada { get; set; }

        public string TELA = "CONFERENCIA_CONFIG";

        public ConferenciaConfig()
        {
            QtdeManualEntrada = false;
        }
    }
}
