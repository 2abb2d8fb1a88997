/*
 * One log entry for a document sent to an integration, stored in the JSON list of
 * DfeIntegracaoBaseViewModel. The factories decide, per target, whether the entry keeps a returned
 * id and whether it starts confirmed. isPendenteConfirmacao then selects the entries still
 * waiting.
 */
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Util.Extensions;

namespace Entity.Models.View.BotXmlViewModels
{
    public class MovimentoNfeDadoIntegracaoViewModel
    {
        public int TipoIntegracao { get; set; }
        public int TipoEnvio { get; set; }
        public string IdIntegracao { get; set; }
        public bool IsConfirmado { get; set; }

        /// <summary>
        /// Entries deserialized from JSON keep these defaults for any field the JSON lacks.
        /// </summary>
        public MovimentoNfeDadoIntegracaoViewModel()
        {
            TipoIntegracao = TipoBotXmlEnumerator.None.toInt();
            TipoEnvio = 0;
            IdIntegracao = string.Empty;
            IsConfirmado = false;
        }

        public bool isNotConfirmado() => !IsConfirmado;

        /// <summary>
        /// An entry is waiting when it has the same integration, a non-empty id and no
        /// confirmation. Among the factories, only fromDominio yields such an entry, because the
        /// others start confirmed.
        /// </summary>
        public bool isPendenteConfirmacao(int tipoIntegracao)
            => TipoIntegracao.Equals(tipoIntegracao) && IdIntegracao.isNotEmpty() && isNotConfirmado();

        /// <summary>
        /// Keeps the returned id and starts unconfirmed, so the entry appears in
        /// getPendenteForConfirmacaoEnvio.
        /// </summary>
        public static MovimentoNfeDadoIntegracaoViewModel fromDominio(string id, int tipoEnvio)
            => new MovimentoNfeDadoIntegracaoViewModel { TipoIntegracao = TipoBotXmlEnumerator.Dominio.toInt(), IdIntegracao = id, TipoEnvio = tipoEnvio };

        /// <summary>
        /// PortalContador, Sieg and Questor entries carry no id and are confirmed as soon as they
        /// are created.
        /// </summary>
        public static MovimentoNfeDadoIntegracaoViewModel fromPortalContador(int tipoEnvio)
            => new MovimentoNfeDadoIntegracaoViewModel { TipoIntegracao = TipoBotXmlEnumerator.PortalContador.toInt(), IdIntegracao = string.Empty, TipoEnvio = tipoEnvio, IsConfirmado = true };

        public static MovimentoNfeDadoIntegracaoViewModel fromSieg(int tipoEnvio)
            => new MovimentoNfeDadoIntegracaoViewModel { TipoIntegracao = TipoBotXmlEnumerator.Sieg.toInt(), IdIntegracao = string.Empty, TipoEnvio = tipoEnvio, IsConfirmado = true };

        public static MovimentoNfeDadoIntegracaoViewModel fromQuestor(int tipoEnvio) 
            => new MovimentoNfeDadoIntegracaoViewModel { TipoIntegracao = TipoBotXmlEnumerator.Questor.toInt(), IdIntegracao = string.Empty, TipoEnvio = tipoEnvio, IsConfirmado = true };

        /// <summary>
        /// Mellevia keeps the id yet is confirmed at once.
        /// </summary>
        public static MovimentoNfeDadoIntegracaoViewModel fromMellevia(int tipoEnvio, string id)
            => new MovimentoNfeDadoIntegracaoViewModel { TipoIntegracao = TipoBotXmlEnumerator.Mellevia.toInt(), IdIntegracao = id, TipoEnvio = tipoEnvio, IsConfirmado = true };
    }
}
