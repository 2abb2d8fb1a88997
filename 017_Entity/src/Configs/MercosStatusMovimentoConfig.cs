/*
 * Keeps a list of movement situations, each with a description and an int code, saved under its
 * Tela key.
 */
using Entity.Models.View.MercosViewModels;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity.Configs
{
    public class MercosStatusMovimentoConfig : BaseConfig<MercosStatusMovimentoConfig>
    {
        public override string Tela => "MERCOS_STATUS_MOVIMENTO";
        public List<SituacaoMovimentoMercosViewModel> SituacoesMercos { get; set; }

        public MercosStatusMovimentoConfig() => SituacoesMercos = new List<SituacaoMovimentoMercosViewModel>();

        /// <summary>
        /// Builds one view model per value of the SITUACAO_MOVIMENTO enum, taking its description
        /// text and its int value.
        /// </summary>
        public static List<SituacaoMovimentoMercosViewModel> initializeSituacoes() => EnumExtends<Movimento.SITUACAO_MOVIMENTO>.toList(true, true).Select(i => new SituacaoMovimentoMercosViewModel(i.toStringDescription(),i.toInt())).ToList();
    }
}
