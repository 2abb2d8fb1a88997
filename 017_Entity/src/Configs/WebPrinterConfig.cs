/*
 * Holds web printing settings per Filial: an operation Guid, a default printer name and an
 * integration type stored as an int.
 */
using Entity.Enumerators.WebPrinterEnumerators;
using System;
using Util.Extensions;

namespace Entity.Configs
{
    public class WebPrinterConfig
    {
        public Guid Operacao__Ide { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public string DefaultPrinter { get; set; }
        public int Filial { get; set; }
        public int TipoIntegracao { get; set; }

        public WebPrinterConfig()
        {
            Operacao__Ide = Guid.Empty;
            Filial = 0;
            // Defaults to TelriBex, so isTelriBex returns true until another type is set.
            TipoIntegracao = TipoIntegracaoEnumerator.TelriBex.toInt();
        } 

        public Boolean isTelriBex()
        {
            // Compares the stored int with the int value of TelriBex.
            return TipoIntegracao.Equals(TipoIntegracaoEnumerator.TelriBex.toInt());
        }
    }
}
