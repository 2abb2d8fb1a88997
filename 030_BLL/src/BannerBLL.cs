/*
 * Returns the locally stored banner configuration, refreshing it from a back-office service at
 * most once a day when the refresh is saved. The service receives the serial and the last change
 * date, and the partner banner and the VR banner are each merged according to their change flags.
 * A 404 clears the partner banner. Any other non-success status or any exception returns the local
 * configuration as it was read, unless an exception is thrown partway through the merge.
 */
using DAL.DataRecords;
using Entity;
using Entity.Input;
using Entity.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Entity.Configs;
using Util.Extensions;
using Util.Enumerators;
using ConstantManager.Messages;

namespace BLL
{
    public class BannerBLL
    {
        public static BannerConfig fetchPartnerBannerBackOffice()
        {
            // Lê a data da última sincronização do banco de configração local 
            var localBanner = BLL.Configs.BannerConfigBLL.get() ?? new BannerConfig();

            // Se a sincronização já foi feita hoje, retorna o banner local
            if (localBanner.DataAlteracao.Date >= DateTime.Now.Date)
                return localBanner;

            // Envia a data da última sincronização para o backoffice
            var requestBannerDto = new BannerInputModel
            {
                Serial = Login.get.SerialPrincipal.Serie,
                DataAlteracao = localBanner.DataAlteracao,
            };

            var obj = new HttpClient();
            try
            {
                // Using backoffice url
                string backOfficeUrl = "https://service-b.example/mibevio/banner";
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                obj.BaseAddress = new Uri(backOfficeUrl);
                obj.DefaultRequestHeaders.Accept.Clear();
                obj.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue(ContentType.JSON.toStringDescription()));
                // The request is authorized with a fixed constant token rather than a per-login
                // value.
                obj.DefaultRequestHeaders.Add("Authorization", BackOfficeMessageConstant.TokenComunicacaoBackOffice.ToString());
                obj.Timeout = TimeSpan.FromSeconds(90);

                var requestBody = JsonConvert.SerializeObject(requestBannerDto);
                var content = new StringContent(requestBody, Encoding.UTF8, ContentType.JSON.toStringDescription());

                HttpResponseMessage response = obj.PostAsync(backOfficeUrl, content).Result;

                if (response.IsSuccessStatusCode)
                {
                    HttpContent responseContent = response.Content;
                    string result = responseContent.ReadAsStringAsync().Result;


                    // The response is parsed with camel-case property names and without type-name
                    // handling.
                    JsonSerializerSettings settings = new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.None,
                        ContractResolver = new CamelCasePropertyNamesContractResolver(),
                        Formatting = Formatting.None
                    };

                    // Deserializa o JSON atualizado
                    var bannerBackOffice = JsonConvert.DeserializeObject<BannerViewModel>(result, settings);

                    // The partner banner is copied only when it changed and the client is not a VR
                    // client.
                    if (!bannerBackOffice.NoChanged && !bannerBackOffice.ClienteVr)
                    {
                        localBanner.Imagem = bannerBackOffice.Imagem;
                        localBanner.UrlBanner = bannerBackOffice.UrlBanner.Trim();
                    }

                    // For a VR client, a changed VR banner is copied. An unchanged one whose
                    // incoming image is empty still overwrites the local image with that empty
                    // value, in memory only unless the save below runs.
                    if (!bannerBackOffice.NoChangedVr && bannerBackOffice.ClienteVr)
                    {
                        localBanner.ImagemBannerVr = bannerBackOffice.ImagemBannerVr;
                        localBanner.UrlBannerVr = bannerBackOffice.UrlBannerVr.Trim();
                    }
                    else if (bannerBackOffice.NoChangedVr && bannerBackOffice.ClienteVr && bannerBackOffice.ImagemBannerVr.isEmpty())
                    {
                        localBanner.ImagemBannerVr = bannerBackOffice.ImagemBannerVr ;
                    }



                    // The banner is saved, with the date stamped, only when something changed or
                    // was deleted. For example, with both NoChanged flags true and no deletions,
                    // nothing is saved and DataAlteracao keeps its old date, so every later call
                    // that day asks the service again.
                    if (!bannerBackOffice.NoChanged || !bannerBackOffice.NoChangedVr || bannerBackOffice.DeletedPartner || bannerBackOffice.DeletedVr)
                    {
                        localBanner.ClienteVr = bannerBackOffice.ClienteVr;
                        localBanner.DataAlteracao = DateTime.Now;
                        localBanner.DeletedPartner = bannerBackOffice.DeletedPartner;
                        localBanner.DeletedVr = bannerBackOffice.DeletedVr;

                        BLL.Configs.BannerConfigBLL.save(localBanner);
                    }


                    return localBanner;
                }

                // A 404 clears the partner image and URL and stamps today's date, so no new
                // request is made until the next day.
                if (response.StatusCode.Equals(System.Net.HttpStatusCode.NotFound))
                {
                    var bannerConfig = localBanner;
                    bannerConfig.Imagem = null;
                    bannerConfig.UrlBanner = string.Empty;
                    bannerConfig.DataAlteracao = DateTime.Now;
                    BLL.Configs.BannerConfigBLL.save(bannerConfig);

                    return bannerConfig;
                }

                return localBanner;
            }
            catch (Exception)
            {
                // Fields merged before the exception stay on the returned object but are not
                // saved.
                return localBanner;
            }
            finally
            {
                obj.Dispose();
            }
        }
    }
}
