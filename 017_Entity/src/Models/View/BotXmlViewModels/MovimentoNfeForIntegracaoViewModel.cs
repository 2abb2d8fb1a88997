/*
 * Document movement prepared for integration sends, covering the NFe, NFCe and CFe models. It
 * builds the authorized and cancelled XML by joining the stored document and return parts. Unless
 * the model is CFe, it wraps them in the portal envelope. It picks the report date among three
 * fields. Integracao, getDadoIntegracao, updateDadoIntegracao, DataAutorizacao and the authorized
 * and cancelled pending checks are redeclared without override, so they hide the base members.
 * Calls through a DfeIntegracaoBaseViewModel reference reach the base versions, and the two
 * Integracao lists are separate caches of the same DadoIntegracao JSON.
 */
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public class MovimentoNfeForIntegracaoViewModel : DfeIntegracaoBaseViewModel
    {
        public Guid Movimento__Ide { get; set; }
        public DateTime MovimentoData { get; set; }
        public DateTime DataAutorizacao { get; set; }
        public int MovimentoSequencia { get; set; }
        public string ProtocoloAutorizacao { get; set; }
        public int NumeroNota { get; set; }
        public decimal MovimentoTotalFinal { get; set; }
        public bool Cancelado { get; set; }
        public bool Inutilizada { get; set; }
        public bool Encerrado { get; set; }
        public int CodigoStatus { get; set; }
        public int TipoEmissao { get; set; }
        public int Modelo { get; set; }
        public override string XmlDocumento { get; set; }
        public override string XmlAutorizacao { get; set; }
        public override string XmlCancelamento { get; set; }
        public string XmlRetornoCanc { get; set; }
        public string XmlInutilizada { get; set; }
        public string XmlRetornoInutilizada { get; set; }
        public int Serie { get; set; }
        public DateTime DataEmissao { get; set; }
        public override Guid Ide { get; set; }
        public int TipoAmbiente { get; set; }
        public override string DadoIntegracao { get; set; }
        
        /// <summary>
        /// Emission type gives DataEmissao and authorization type gives this class's
        /// DataAutorizacao. Any other value falls back to MovimentoData.
        /// </summary>
        public override DateTime getData(int tipoDataRelatorio) => tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.DataEmissao.toInt()) ? 
            DataEmissao : tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.DATA_AUTORIZACAO.toInt())
            ? DataAutorizacao : MovimentoData;

        public List<MovimentoNfeDadoIntegracaoViewModel> Integracao { get; private set; }

        public List<MovimentoNfeDadoIntegracaoViewModel> getDadoIntegracao()
        {
            if (Integracao.isEmpty())
                Integracao = DadoIntegracao.isEmpty() ? new List<MovimentoNfeDadoIntegracaoViewModel>()
                    : JsonConvert.DeserializeObject<List<MovimentoNfeDadoIntegracaoViewModel>>(DadoIntegracao);

            return Integracao;
        }

        public void updateDadoIntegracao() => DadoIntegracao = JsonConvert.SerializeObject(getDadoIntegracao());

        /// <summary>
        /// CFe returns document plus authorization as they are. Other models get both wrapped in an
        /// nfeProc element with version 4.00.
        /// </summary>
        public override string getXmlAutorizado() => isCfe() ? XmlDocumento + XmlAutorizacao :
            "<nfeProc versao=\"4.00\" xmlns=\"http://www.portalfiscal.inf.br/nfe\">" + XmlDocumento + XmlAutorizacao + "</nfeProc>";

        /// <summary>
        /// Same pattern for cancellation: CFe returns event plus return, and other models wrap them
        /// in procEventoNFe.
        /// </summary>
        public override string getXmlCancelado() => isCfe() ? XmlCancelamento + XmlRetornoCanc : "<procEventoNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\">" + 
            XmlCancelamento + XmlRetornoCanc + "</procEventoNFe>";

        public override string getXmlInutilizado() => XmlInutilizada + XmlRetornoInutilizada;

        /// <summary>
        /// True when any entry for the integration has a send type different from tipoEnvio. With
        /// no entries it is false.
        /// </summary>
        public bool hasPendenciaEnvio(int tipoIntegracao, int tipoEnvio) => getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.isNotEquals(tipoEnvio));

        /// <summary>
        /// Unlike the base check, an unconfirmed Autorizado entry still leaves this pending, since
        /// only confirmed entries are looked for.
        /// </summary>
        public bool hasPendenciaEnvioAutorizado(int tipoIntegracao)
            => !getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt()) && i.IsConfirmado);

        /// <summary>
        /// Driven by the Cancelado flag rather than by XmlCancelamento having text.
        /// </summary>
        public bool hasPendenciaEnvioCancelado(int tipoIntegracao)
            => Cancelado && !getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Cancelado.toInt()) && i.IsConfirmado);

        public override bool hasPendenciaEnvioInutilizado(int tipoIntegracao)
            => Inutilizada && !getDadoIntegracao().Exists(i => i.TipoIntegracao.Equals(tipoIntegracao) && i.TipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Inutilizado.toInt()) && i.IsConfirmado);

        public bool isNfe() => Modelo.Equals(Movimento_NFe.MODELO.NFe.toInt());

        public bool isNfce() => Modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt());

        public bool isCfe() => Modelo.Equals(Movimento_NFe.MODELO.CFe.toInt());

        /// <summary>
        /// Autorizado and Cancelado map to their builders. Every other value returns the
        /// inutilização XML.
        /// </summary>
        public override string getXmlByTipoEnvio(int tipoEnvio)
            => tipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt()) ? getXmlAutorizado()
            : tipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Cancelado.toInt()) ? getXmlCancelado() : getXmlInutilizado();
    }
}
