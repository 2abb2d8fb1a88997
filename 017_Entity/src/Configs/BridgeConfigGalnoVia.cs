/*
 * Holds the settings for the GalnoVia bridge: tokens, host, sync interval, last-sync dates and
 * which tables may be synced. The table list is stored as the comma string TabelaForSyncGalnoVia.
 * TabelaForSyncStringVirgula converts that string to and from a list of ints. isAllowSync and
 * isNotAllowSync read the list to decide each table.
 */
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity.Configs
{
    public class BridgeConfigGalnoVia: BaseConfig<BridgeConfigGalnoVia>
    {
        public const int DateDefaultMinDiaSyncGestor = 5;

        public override string Tela { get { return "BRIDGE_CONFIG_GALNOVIA"; } }

        public Guid PrivateTokenBridgeGalnoVia { get; set; }

        /// <summary>
        /// Json.NET skips this property, so it is neither written nor read when the config is
        /// serialized with it.
        /// </summary>
        [JsonIgnore]
        public DateTime GalnoViaLastSync { get; set; }

        public Int32 IntervaloAtualizacaoGalnoVia { get; set; }

        public String TabelaForSyncGalnoVia { get; set; }

        public Guid PublicTokenGalnoVia { get; set; }

        public String HostGalnoVia { get; set; }

        public DateTime DataLastSync { get; set; }

        public Int32 DiaSyncGestor { get; set; }

        public DateTime DataLastSyncFinanceiro { get; set; }

        public BridgeConfigGalnoVia()
        {
            PrivateTokenBridgeGalnoVia = Guid.Empty;
            GalnoViaLastSync = Util.Tool.getDefaultDateTime();
            IntervaloAtualizacaoGalnoVia = 30;
            TabelaForSyncGalnoVia = string.Empty;
            PublicTokenGalnoVia = Guid.Empty;
            HostGalnoVia = String.Empty;
            DataLastSync = Util.Tool.getDefaultDateTime();
            DiaSyncGestor = DateDefaultMinDiaSyncGestor;
            DataLastSyncFinanceiro = Util.Tool.getDefaultDateTime();
        }

        /// <summary>
        /// String: 1,2,3,4
        /// object: [1,2,3,4]
        /// </summary>
        public List<Int32> TabelaForSyncStringVirgula
        {
            get
            {
                // Splitting leaves empty pieces at the wrapping commas, and the filter drops them:
                // ",2,5," yields [2,5].
                return TabelaForSyncGalnoVia
                    .Split(',')
                    .Where(i => i.isNotEmpty())
                    .Select(i => i.toInt())
                    .ToList();
            }
            set
            {
                // A list holding 0 collapses to "0" whatever else it holds. Other lists are
                // wrapped in commas, so [2,5] becomes ",2,5,".
                if (value.isEmpty())                    TabelaForSyncGalnoVia = string.Empty;
                else if (value.Contains(0))             TabelaForSyncGalnoVia = 0.ToString();
                else                                    TabelaForSyncGalnoVia = "," + string.Join(",", value) + ",";
            }
        }

        public Boolean isAllowSync(TabelaSyncGalnoVia tabela)
        {
            // All returns true on an empty list, so an empty table string, like "0", allows every
            // table. Otherwise the table's int value must be listed.
            return TabelaForSyncStringVirgula.Contains(tabela.toInt())
                 || TabelaForSyncStringVirgula.All(i => i.Equals(0));
        }

        public Boolean isNotAllowSync(TabelaSyncGalnoVia tabela)
        {
            return !isAllowSync(tabela);
        }
    }
}
