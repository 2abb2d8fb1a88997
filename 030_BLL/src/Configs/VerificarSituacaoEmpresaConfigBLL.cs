/*
 * Caches a branch's blocked status, taken from a remote back-office service, in a single
 * configuration row. save stores the whole config object as JSON under the
 * VERIFICAR_SITUACAO_EMPRESA screen with the name BLOQUEADO. get reads it back and gives a blank
 * object when no row exists. verificarUltimaSituacao uses the cached copy unless it was last
 * checked before today or a check is forced. In that case it queries the service by serial number
 * and stores the new flag along with the time of the check.
 */
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Models.View.BackOfficeViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Util.Extensions;

namespace BLL.Configs
{
    public class VerificarSituacaoEmpresaConfigBLL
    {
        public static void save(VerificarSituacaoEmpresaConfig obj, Filial filial)
        {
            Configuracao config = new Configuracao();
            config.Filial = filial.Codigo;
            config.Tela = "VERIFICAR_SITUACAO_EMPRESA";
            config.Config = "BLOQUEADO";
            config.Valor = JsonConvert.SerializeObject(obj);
            ConfiguracaoBLL.save(config);
        }

        public static VerificarSituacaoEmpresaConfig get(Filial filial)
        {
            List<Configuracao> list = ConfiguracaoBLL.listByTelaFilialPadrao(filial.Codigo, "VERIFICAR_SITUACAO_EMPRESA");
            VerificarSituacaoEmpresaConfig p = new VerificarSituacaoEmpresaConfig();

            // Only the first row returned is deserialized; the instance created on the line above
            // is discarded.
            p = list.isEmpty() ? new VerificarSituacaoEmpresaConfig() : JsonConvert.DeserializeObject<VerificarSituacaoEmpresaConfig>(list.FirstOrDefault().Valor);

            return p;
        }

        public static VerificarSituacaoEmpresaConfig verificarUltimaSituacao(Filial filial, bool forceVerificar = false, Keys serialPrincipal = null)
        {
            try
            {
                VerificarSituacaoEmpresaConfig situacaoEmpresaConfig = get(filial);
                
                // Only dates are compared, so there is at most one remote check per calendar day.
                // For example, a check made at 23:59 stays current until midnight.
                if (situacaoEmpresaConfig.UltimaVerificacao.Date < DateTime.Now.Date || forceVerificar)
                {
                    HttpClient client = new HttpClient();
                    var serial = Login.get.SerialPrincipal.Serie;
                    // A serial passed by the caller takes precedence over the logged-in principal
                    // serial.
                    if (serialPrincipal != null)
                        serial = serialPrincipal.Serie;
                        
                    // Without a serial, no request is made and the cached config is returned.
                    if (serial.isNotEmpty())
                    {
                        var url = $"https://api.backoffice-service.example/mibevio/client/situation/{serial}";

                        // Sets TLS 1.2 for the whole process through ServicePointManager before
                        // the request is sent.
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        client.BaseAddress = new Uri(url);
                        client.DefaultRequestHeaders.Accept.Clear();
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        client.DefaultRequestHeaders.Add("Authorization", ConstantManager.Messages.BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());

                        client.Timeout = TimeSpan.FromSeconds(90);

                        // Blocks on the async call. A non-success status leaves the cached values
                        // unchanged, and nothing is saved.
                        var response = client.GetAsync(url).Result;
                        if (response.IsSuccessStatusCode)
                        {
                            var content = response.Content;
                            var responseString = content.ReadAsStringAsync().Result;

                            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
                            jsonSerializerSettings.TypeNameHandling = TypeNameHandling.None;
                            jsonSerializerSettings.ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver();
                            jsonSerializerSettings.Formatting = Formatting.None;

                            VerificarSituacaoClienteBloqueadoViewModel situacaoCliente =
                                JsonConvert.DeserializeObject<VerificarSituacaoClienteBloqueadoViewModel>(responseString,
                                jsonSerializerSettings);

                            // A null body or a missing flag is treated as not blocked.
                            situacaoEmpresaConfig.BloquearPartner = situacaoCliente?.BloqueadoPartner ?? false;
                            situacaoEmpresaConfig.UltimaVerificacao = DateTime.Now;

                            save(situacaoEmpresaConfig, filial);
                        }

                        client.Dispose();
                    }
                }

                return situacaoEmpresaConfig;
            }
            catch
            {
                // Any exception, including a timeout after the 90-second limit or a parse failure,
                // returns a fresh default config instead of the cached one.
                return new VerificarSituacaoEmpresaConfig();
            }
        }
    }
}
