/*
 * Saves the monitor kds screen settings as a small XML file in the application base directory and
 * loads them back. The writer emits a MONITORKDS_CONFIG root with one child element per list, each
 * filled from the entity's string getters. The reader parses those same elements back into lists.
 * When the file is missing or empty, the reader first writes one from a freshly built entity, so
 * loading always has a document to read. Both methods take element names from Tool.GETNAME on the
 * same properties, which keeps writing and reading matched.
 */
using System;
using System.IO;
using System.Xml;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    /// <summary>
    /// Classe utilizada para configurar a tela do monitor kds
    /// </summary>
    public class MonitorKdsConfigBLL
    {
        private static string Tela = "MONITORKDS_CONFIG";
        static string monitorKdsConfigFileName = "MonitorKdsConfigs.txt";
        /// <summary>
        /// Resolved once, when the type is initialised, and shared by both methods.
        /// </summary>
        static string pathMonitorKdsConfig = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + monitorKdsConfigFileName);
        private static string writeCommentXml = "Arquivo utilizado para configurações padrões do monitor kds";


        public static void geraXmlMonitorKdsConfig(Entity.Configs.MonitorKdsConfig monitorConfig)
        {
            try
            {
                if (!File.Exists(pathMonitorKdsConfig))
                    File.Create(pathMonitorKdsConfig).Close();

                // Passing a null encoding makes XmlTextWriter write UTF-8 and leave the encoding
                // attribute out of the declaration.
                XmlTextWriter textWritter = new XmlTextWriter(pathMonitorKdsConfig, null);
                textWritter.WriteStartDocument();
                // Set before any element is written, so every element below is indented.
                textWritter.Formatting = Formatting.Indented;

                textWritter.WriteComment(writeCommentXml);
                textWritter.WriteStartElement(Tela);

                textWritter.WriteElementString(Tool.GETNAME(i => monitorConfig.Filiais), monitorConfig.getStrFiliais());
                textWritter.WriteElementString(Tool.GETNAME(i => monitorConfig.AreasImpressao), monitorConfig.getStrAreasImpressao());
                textWritter.WriteElementString(Tool.GETNAME(i => monitorConfig.Setores), monitorConfig.getStrSetores());

                textWritter.WriteEndElement();
                // Close ends the document and flushes it to disk, which the reader needs before it
                // can Load the file it just generated.
                textWritter.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static Entity.Configs.MonitorKdsConfig readXmlMonitorKds_Config()
        {
            var monitorConfig = new Entity.Configs.MonitorKdsConfig();

            if (!File.Exists(pathMonitorKdsConfig)
                || new FileInfo(pathMonitorKdsConfig).Length.isZero())
            {
                // The generated default gives Load below a root element to find.
                File.Create(pathMonitorKdsConfig).Close();
                geraXmlMonitorKdsConfig(monitorConfig);
            }

            XmlDocument xDocLocais = new XmlDocument();
            xDocLocais.Load(pathMonitorKdsConfig);

            var parentList = xDocLocais.GetElementsByTagName(Tela);

            var tbElementChild = ((XmlElement)parentList[0]).GetElementsByTagName(Tool.GETNAME(i => monitorConfig.Filiais));
            // Indexing an empty XmlNodeList returns null rather than throwing, so a missing
            // element keeps the entity's default list.
            if (tbElementChild[0] != null)
                monitorConfig.Filiais = tbElementChild[0].InnerText.splitStringWithVirgulaToListInt();
           
            tbElementChild = ((XmlElement)parentList[0]).GetElementsByTagName(Tool.GETNAME(i => monitorConfig.AreasImpressao));
            if (tbElementChild[0] != null)
                monitorConfig.AreasImpressao = tbElementChild[0].InnerText.splitStringWithVirgulaToListGuid();
            
            tbElementChild = ((XmlElement)parentList[0]).GetElementsByTagName(Tool.GETNAME(i => monitorConfig.Setores));
            if (tbElementChild[0] != null)
                monitorConfig.Setores = tbElementChild[0].InnerText.splitStringWithVirgulaToListGuid();

            return monitorConfig;
        }
    }
}
