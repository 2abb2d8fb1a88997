/*
 * Flattened XML record for one document send. Each static factory copies the id and access key
 * from a DfeIntegracaoBaseViewModel. It takes the XML from the getter that matches its send type
 * and fixes TipoEnvio to Autorizado, Cancelado or Inutilizado. tipoDataRelatorio is passed on to
 * getData, so the subclass decides which date is reported.
 */
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Newtonsoft.Json;
using System;

namespace Entity.Models.View.BotXmlViewModels
{
    public class DfeXmlViewModel
    {
        public Guid MovimentoNfe__Ide { get; set; }
        public string ChaveXml { get; set; }
        public string Xml { get; set; }
        public TipoEnvioDfeBotXmlEnumerator TipoEnvio { get; set; }
        public DateTime Data { get; set; }

        /// <summary>
        /// The attribute leaves this flag out of JSON output, so it only travels in memory.
        /// </summary>
        [JsonIgnore]
        public bool IsManifesto { get; set; }
        
        public static DfeXmlViewModel fromMovimentoDfeAutorizada(DfeIntegracaoBaseViewModel movimento, int tipoDataRelatorio, bool isManifesto)
            => new DfeXmlViewModel { MovimentoNfe__Ide = movimento.Ide, ChaveXml = movimento.ChaveAcesso, Xml = movimento.getXmlAutorizado(), 
                TipoEnvio = TipoEnvioDfeBotXmlEnumerator.Autorizado, Data = movimento.getData(tipoDataRelatorio), IsManifesto = isManifesto };

        public static DfeXmlViewModel fromMovimentoDfeCancelada(DfeIntegracaoBaseViewModel movimento, int tipoDataRelatorio, bool isManifesto)
            => new DfeXmlViewModel { MovimentoNfe__Ide = movimento.Ide, ChaveXml = movimento.ChaveAcesso, Xml = movimento.getXmlCancelado(), 
                TipoEnvio = TipoEnvioDfeBotXmlEnumerator.Cancelado, Data = movimento.getData(tipoDataRelatorio), IsManifesto = isManifesto };

        public static DfeXmlViewModel fromMovimentoDfeInutilizada(DfeIntegracaoBaseViewModel movimento, int tipoDataRelatorio, bool isManifesto)
            => new DfeXmlViewModel { MovimentoNfe__Ide = movimento.Ide, ChaveXml = movimento.ChaveAcesso, Xml = movimento.getXmlInutilizado(), 
                TipoEnvio = TipoEnvioDfeBotXmlEnumerator.Inutilizado, Data = movimento.getData(tipoDataRelatorio), IsManifesto = isManifesto };
    }
}
