/*
 * Bot XML bridge settings: an on/off flag, an update interval and a per-branch list, with a
 * last-sync time and a filtered branch view that are kept out of JSON.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Configs
{
    public class BridgeConfigBotXml : BaseConfig<BridgeConfigBotXml>
    {
        public override string Tela => "BRIDGE_CONFIG_BOT_XML";
        public bool Ativo { get; set; } = false;
        public int IntervaloAtualizacao { get; set; }
        [JsonIgnore]
        public DateTime BotXmlLastSync { get; set; }
        public List<BridgeConfigBotXmlFilial> Filiais { get; set; }
        [JsonIgnore]
        public List<BridgeConfigBotXmlFilial> FiliaisOnlyActive => Filiais.Where(i => i.TipoBotXml.isGreaterThanZero()).ToList();
        /// <summary>
        /// Static, so one value is shared by every instance, and Json.NET does not serialize it
        /// with the settings.
        /// </summary>
        public static bool ForcarEnvio = false;
        public BridgeConfigBotXml()
        {
            this.Ativo = false;
            this.IntervaloAtualizacao = 0;
            this.BotXmlLastSync = Util.Tool.getDefaultDateTime();
            this.Filiais = new List<BridgeConfigBotXmlFilial>();
        }
    }
}
