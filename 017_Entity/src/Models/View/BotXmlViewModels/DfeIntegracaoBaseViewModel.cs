/*
 * Base for fiscal documents sent to external integrations. Subclasses supply the XML pieces and
 * the report dates. This class keeps a log of sends as JSON in DadoIntegracao and parses it lazily
 * into Integracao. From that log it decides whether authorized or cancelled XML is still pending
 * for an integration type. Callers change entries through getDadoIntegracao and then call
 * updateDadoIntegracao to write the list back into the JSON.
 */
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public abstract class DfeIntegracaoBaseViewModel
    {
        public abstract Guid Ide { get; set; }
        public abstract string XmlDocumento { get; set; }
        public abstract string XmlAutorizacao { get; set; }
        public abstract string XmlCancelamento { get; set; }
        public abstract string DadoIntegracao { get; set; }
        public List<MovimentoNfeDadoIntegracaoViewModel> Integracao { get; private set; }
        public string ChaveAcesso { get; set; }
        public DateTime DataAutorizacao { get; set; }

        public abstract string getXmlAutorizado();
        public abstract string getXmlCancelado();
        public abstract string getXmlInutilizado();

        public abstract bool hasPendenciaEnvioInutilizado(int tipoIntegracao);
        public abstract string getXmlByTipoEnvio(int tipoEnvio);
        public abstract DateTime getData(int tipoData);

        /// <summary>
        /// Parses DadoIntegracao only while the cached list is empty per isEmpty. An empty log
        /// therefore yields a fresh list on each call until an entry is added to it.
        /// </summary>
        public List<MovimentoNfeDadoIntegracaoViewModel> getDadoIntegracao()
        {
            if (Integracao.isEmpty())
                Integracao = DadoIntegracao.isEmpty() ? new List<MovimentoNfeDadoIntegracaoViewModel>()
                    : JsonConvert.DeserializeObject<List<MovimentoNfeDadoIntegracaoViewModel>>(DadoIntegracao);

            return Integracao;
        }

        public void updateDadoIntegracao() => DadoIntegracao = JsonConvert.SerializeObject(getDadoIntegracao());
        
        /// <summary>
        /// Not pending once any Autorizado entry exists for the integration, confirmed or not. An
        /// entry still awaiting confirmation therefore also blocks it.
        /// </summary>
        public bool hasPendenciaEnvioAutorizado(int tipoIntegracao)
            => !getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt()) && i.IsConfirmado) &&
                !hasDadoIntegracao(tipoIntegracao, TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt());

        /// <summary>
        /// Same rule for cancellations, applied only when XmlCancelamento holds text.
        /// </summary>
        public bool hasPendenciaEnvioCancelado(int tipoIntegracao)
            => XmlCancelamento.isNotEmpty() && !getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Cancelado.toInt()) && i.IsConfirmado) &&
                !hasDadoIntegracao(tipoIntegracao, TipoEnvioDfeBotXmlEnumerator.Cancelado.toInt());

        public bool hasDadoIntegracao(int tipoIntegracao, int tipoEnvio) => getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.Equals(tipoEnvio));

        public List<MovimentoNfeDadoIntegracaoViewModel> getPendenteForConfirmacaoEnvio(int tipoIntegracao)
            => getDadoIntegracao().Where(i => i.isPendenteConfirmacao(tipoIntegracao)).ToList();

        /// <summary>
        /// Example: a manifest with tipoEnvio Autorizado gives "Manifesto", then the access key,
        /// then the enum text, then ".xml". When isManifesto is false the prefix is empty.
        /// </summary>
        public string getFileName(int tipoEnvio, bool isManifesto)
            => string.Concat(isManifesto ? "Manifesto" : string.Empty, ChaveAcesso, tipoEnvio.toEnum<TipoEnvioDfeBotXmlEnumerator>(), ".xml");
    }
}
