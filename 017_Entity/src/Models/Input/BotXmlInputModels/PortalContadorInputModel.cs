using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Entity.Models.View.BotXmlViewModels;
using Newtonsoft.Json;
using System;
using System.Text;
using Util.Extensions;

namespace Entity.Models.Input.BotXmlInputModels
{
    /// <summary>
    /// Carries one file for the accountant portal, keyed by the branch CNPJ and by the year and
    /// month taken from Data. IsManifesto is marked JsonIgnore, so it never reaches the serialized
    /// request.
    /// </summary>
    public class PortalContadorInputModel
    {
        /// <summary>
        /// cnpj dataset
        /// </summary>
        public string Cnpj { get; set; }

        /// <summary>
        /// data dataset
        /// </summary>
        public DateTime Data { get; set; }

        /// <summary>
        /// year property
        /// </summary>
        public int Year { get => Data.Year; }

        /// <summary>
        /// month property
        /// </summary>
        public int Month { get => Data.Month; }

        /// <summary>
        /// file name dataset
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// file dataset
        /// </summary>
        public byte[] File { get; private set; }

        /// <summary>
        /// The portal contador input model
        /// </summary>
        public PortalContadorInputModel() { }

        /// <summary>
        /// From movimento nfe integracao view model
        /// </summary>
        /// <param name="viewModel"></param>
        /// <param name="tipoData"></param>
        /// <param name="tipoEnvio"></param>
        /// <param name="filial"></param>
        /// <returns></returns>
        public static PortalContadorInputModel fromMovimentoNfeIntegracaoViewModel(DfeIntegracaoBaseViewModel viewModel, int tipoData, int tipoEnvio,
            Filial filial, bool isManifesto)
            => new PortalContadorInputModel()
            {
                Cnpj = filial.getFormatCNPJ(),
                Data = viewModel.getData(tipoData),
                FileName = $"{(isManifesto ? "Manifesto" : string.Empty)}{viewModel.ChaveAcesso}{tipoEnvio.toEnum<TipoEnvioDfeBotXmlEnumerator>()}.xml",
                File = viewModel.getXmlByTipoEnvio(tipoEnvio).toFile()
            };

        /// <summary>
        /// Gets the request to log
        /// </summary>
        /// <returns></returns>
        public string getRequestToLog()
            => $"Cnpj = {Cnpj} " + Environment.NewLine +
            $"{nameof(Year)} = {Year} {Environment.NewLine}" +
            $"{nameof(Month)} = {Month} {Environment.NewLine}" +
            $"FileName = {FileName} " + Environment.NewLine +
            $"File = {Encoding.UTF8.GetString(File, 0, File.Length)}";

        /// <summary>
        /// From file relatorio
        /// </summary>
        /// <param name="filial"></param>
        /// <param name="nomeRelatorio"></param>
        /// <param name="bytes"></param>
        /// <param name="dataIn"></param>
        /// <returns></returns>
        public static PortalContadorInputModel fromFileRelatorio(Filial filial,
            string nomeRelatorio, byte[] bytes, DateTime dataIn)
            => new PortalContadorInputModel()
            {
                Cnpj = filial.getFormatCNPJ(),
                Data = dataIn,
                FileName = $"{nomeRelatorio}.pdf",
                File = bytes
            };

        /// <summary>
        /// is manifesto 屬性
        /// </summary>
        [JsonIgnore]
        public bool IsManifesto { get; set; }
    }
}
