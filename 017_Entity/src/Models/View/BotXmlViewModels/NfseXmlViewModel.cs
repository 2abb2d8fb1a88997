/*
 * Service invoice variant of the integration movement. The authorized XML is XmlAutorizacao alone
 * and the cancelled XML is XmlCancelamento alone. No inutilização XML exists, and it is never
 * pending. The report date is DataEmissao or DataAutorizacao.
 */
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using System;
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public class NfseXmlViewModel : MovimentoNfeForIntegracaoViewModel
    {
        public override Guid Ide { get; set; }
        public override string XmlDocumento { get; set; }
        public override string XmlAutorizacao { get; set; }
        public override string XmlCancelamento { get; set; }
        public override string DadoIntegracao { get; set; }
        /// <summary>
        /// Hides the parent's DataEmissao, so getData here reads this property, not a value set
        /// through a parent-typed reference.
        /// </summary>
        public DateTime DataEmissao { get; set; }

        public override DateTime getData(int tipoDataRelatorio)
            => tipoDataRelatorio.Equals(Movimento_NFe.TIPO_DATA_RELATORIO.DataEmissao.toInt()) ? DataEmissao : DataAutorizacao;

        public override string getXmlAutorizado() => XmlAutorizacao;

        public override string getXmlByTipoEnvio(int tipoEnvio)
            => tipoEnvio.Equals(TipoEnvioDfeBotXmlEnumerator.Autorizado.toInt()) ? getXmlAutorizado() : XmlCancelamento;

        public override string getXmlCancelado() => XmlCancelamento;

        public override string getXmlInutilizado() => string.Empty;

        public override bool hasPendenciaEnvioInutilizado(int tipoIntegracao) => false;
    }
}
