using Entity.Configs;
using Entity.Enumerators.BridgeEnumerators.BotXmlEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static System.Environment;
using Util.Extensions;

namespace Entity.Models.Input.BotXmlInputModels
{
    /// <summary>
    /// Questor input model
    /// </summary>
    public class QuestorInputModel
    {
        /// <summary>
        /// cnpj Cliente dataset
        /// </summary>
        public string cnpjCliente { get; set; }

        /// <summary>
        /// entrada Saida enum dataset
        /// </summary>
        public int entradaSaidaEnum { get; set; }

        /// <summary>
        /// tipo Doc Fiscal dataset
        /// </summary>
        public int tipoDocFiscal { get; set; }

        /// <summary>
        /// data Documento dataset
        /// </summary>
        public string dataDocumento { get; set; }

        /// <summary>
        /// permissao dataset
        /// </summary>
        public List<string> permissao { get; set; }

        /// <summary>
        /// xmls dataset
        /// </summary>
        public List<string> xmls { get; set; }

        /// <summary>
        /// movimento Nfe Ides property
        /// </summary>
        [JsonIgnore]
        public List<Guid> MovimentoNfe__Ide { get; set; }

        /// <summary>
        /// is manifesto 屬性
        /// </summary>
        [JsonIgnore]
        public bool IsManifesto { get; set; }

        /// <summary>
        /// From dfe
        /// </summary>
        /// <param name="data"></param>
        /// <param name="modelo"></param>
        /// <param name="xml"></param>
        /// <param name="isEntrada"></param>
        /// <returns></returns>
        public static QuestorInputModel fromDfe(BridgeConfigBotXmlFilial configFilial, DateTime data,
            int modelo, List<string> xml, bool isEntrada, List<Guid> movimentoNfe__ide, bool isManifesto = false)
            => new QuestorInputModel()
            {
                cnpjCliente = configFilial.Filial.CNPJ,
                entradaSaidaEnum = isEntrada ? QuestorEntradaSaidaEnumerator.Entrada.toInt() : QuestorEntradaSaidaEnumerator.Saida.toInt(),
                tipoDocFiscal = modelo,
                dataDocumento = data.toStringDateOrEmpty(),
                permissao = new List<string>() { configFilial.ConfigIntegracaoQuestor.Cnpj },
                xmls = xml,
                MovimentoNfe__Ide = movimentoNfe__ide,
                IsManifesto = isManifesto
            };

        /// <summary>
        /// Gets the ides for exception
        /// </summary>
        /// <returns></returns>
        public string getIdesForException() => MovimentoNfe__Ide.join(NewLine);
    }
}
