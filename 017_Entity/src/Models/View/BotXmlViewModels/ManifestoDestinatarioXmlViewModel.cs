/*
 * Recipient manifest in the integration flow. Its authorized XML is the stored document itself,
 * and it has no cancelled or voided XML of its own. Its report date is either DataEmissao or the
 * base DataAutorizacao.
 */
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using System;
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public class ManifestoDestinatarioXmlViewModel : DfeIntegracaoBaseViewModel
    {
        public DateTime DataEmissao { get; set; }
        public override string XmlDocumento { get; set; }
        public override string XmlAutorizacao { get; set; }
        public override string XmlCancelamento { get; set; }
        public override string DadoIntegracao { get; set; }
        public override Guid Ide { get; set; }

        public override string getXmlAutorizado() => XmlDocumento;

        /// <summary>
        /// Any send type other than Autorizado returns XmlCancelamento directly, even though
        /// getXmlCancelado returns an empty string.
        /// </summary>
        public override string getXmlByTipoEnvio(int tipoEnvio) => tipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt())
            ? getXmlAutorizado() : XmlCancelamento;

        public override DateTime getData(int tipoDataRelatorio) => tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.DataEmissao.toInt())
            ? DataEmissao : DataAutorizacao;

        public override bool hasPendenciaEnvioInutilizado(int tipoIntegracao) => false;
        public override string getXmlCancelado() => string.Empty;
        public override string getXmlInutilizado() => string.Empty;
    }
}
