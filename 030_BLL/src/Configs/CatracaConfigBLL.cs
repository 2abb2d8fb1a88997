/*
 * Keeps a list of CatracaTopData entries as one JSON-serialized value in a single CATRACA_CONFIG
 * row named Catraca. save keeps only the entries whose Status passes isNotApagado, stamps the
 * given port and connection type on them and writes under the logged-in branch. get deserializes
 * that value for the branch passed in.
 */
using Entity.Configs;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Configs
{
    public class CatracaConfigBLL
    {
        public static void save(CatracaConfig obj, int porta, int tipoConexao)
        {
            // Entries failing isNotApagado are left out of the JSON, so they are gone from storage
            // after this save.
            List<Entity.Catraca.CatracaTopData> catracasSalvarConfigurados = obj.catracasConfiguradas.Where(i => i.Status.isNotApagado()).ToList();
            foreach (Entity.Catraca.CatracaTopData catraca in catracasSalvarConfigurados)
            {
                // Every saved entry gets the same port and connection type, replacing any
                // per-entry values.
                catraca.Porta = porta;
                catraca.TipoConexao = tipoConexao;
            }

            Entity.Configuracao configuracao = new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = "CATRACA_CONFIG",
                Config = "Catraca",
                Valor = JsonConvert.SerializeObject(catracasSalvarConfigurados),
            };
            ConfiguracaoBLL.save(configuracao, true);
        }

        public static CatracaConfig get(int filialCodigo)
        {
            // filialCodigo selects the rows.
            List<Entity.Configuracao> list = ConfiguracaoBLL.listByTelaFilialPadrao(filialCodigo, "CATRACA_CONFIG");

            // An empty result gives an empty list. Otherwise only the first row's Valor is
            // deserialized, and any further rows are ignored.
            CatracaConfig obj = new CatracaConfig
            {
                catracasConfiguradas = list.isEmpty() ? new List<Entity.Catraca.CatracaTopData>() : JsonConvert.DeserializeObject<List<Entity.Catraca.CatracaTopData>>(list.FirstOrDefault().Valor)
            };

            return obj;
        }
    }
}
