/*
 * Holds one XML document, its file name and a flag; fromDfe fills it from a DFe view model, and
 * getRequestToLog renders it as text for logging.
 */
using Entity.Models.View.BotXmlViewModels;
using Newtonsoft.Json;
using System;

namespace Entity.Models.Input.BotXmlInputModels
{
    public class DominioInputModel
    {
        [JsonIgnore]
        public string Xml { get; set; }

        [JsonIgnore]
        public string FileName { get; set; }

        public bool boxeFile { get; set; }


        public static DominioInputModel fromDfe(DfeXmlViewModel viewModel) => new DominioInputModel()
        {
            Xml = viewModel.Xml,
            FileName = viewModel.ChaveXml + viewModel.TipoEnvio + ".xml"
        };

        /// <summary>
        /// The query JSON holds only boxeFile, because Xml and FileName are JSON-ignored, so the
        /// XML text appears once, under file[].
        /// </summary>
        public string getRequestToLog() => "file[] = " + Xml + " " + Environment.NewLine +
        "query = " + JsonConvert.SerializeObject(this) + " " + Environment.NewLine;
    }
}
