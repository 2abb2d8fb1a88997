/*
 * Holds one configured endpoint of the electronic fiscal document web services. It keeps a URL for
 * a state (UF), an environment, a service and a layout version, plus an optional city code.
 * Servico_ID numbers the services across NF-e, NFC-e, MDF-e, NFS-e, NF-e contingency and CT-e, and
 * TIPO names the document family. The constructor leaves text empty and numbers at zero, marks the
 * record active, and gives each new instance its own Ide.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class NFe_WebService
    {
        /// <summary>
        /// Members are grouped by document family but numbered in one running sequence. A new
        /// service therefore goes after CTeRecepcaoEvento (42), so that existing numbers keep their
        /// meaning.
        /// </summary>
        public enum Servico_ID
        {
            Consulta = 0,
            Inutilizacao = 1,
            Autorizacao = 2,
            RetAutorizacao = 3,
            StatusServico = 4,
            RecepcaoEvento = 5,
            RecepcaoEventoNacional = 6,
            Destinados = 7,
            DownloadNFe = 8,

            ConsultaNFCe = 9,
            InutilizacaoNFCe = 10,
            AutorizacaoNFCe = 11,
            RetAutorizacaoNFCe = 12,
            StatusServicoNFCe = 13,
            RecepcaoEventoNFCe = 14,
            DestinadosNFCe = 15,
            DownloadNFCe = 16,
            QRcodeURL = 17,
            ChaveURL = 18,

            ConsultaMDFE = 19,
            InutilizacaoMDFE = 20,
            AutorizacaoMDFE = 21,
            RetAutorizacaoMDFE = 22,
            StatusServicoMDFE = 23,
            RecepcaoEventoMDFE = 24,
            DestinadosMDFE = 25,
            DownloadMDFE = 26,
            ConsultaNaoEncerradoMDFE = 27,
            QRCodeMdfe = 28,
            AutorizacaoNFSE = 29,
            InutilizacaoNFeContingencia = 30,
            ConsultaNFeContingencia = 31,
            StatusServicoNFeContingencia = 32,
            RecepcaoEventoNFeContingencia = 33,
            AutorizacaoNFeContingencia = 34,
            RetAutorizacaoNFeContingencia = 35,
            ConsultarGtin = 36,
            CTeConsulta = 37,
            CTeInutilizacao = 38,
            CTeAutorizacao = 39,
            CTeRetornoAutorizacao = 40,
            CTeStatusServico = 41,
            CTeRecepcaoEvento = 42
        }

        public enum TIPO
        {
            NFE = 0,
            NFCE = 1,
            MDFE = 2,
            NFSE=3,
            NFeContingencia=4,
            CTe = 5
        }

        public int ID { get; set; }
        public string UF { get; set; }
        public int Ambiente { get; set; }
        public string URL { get; set; }
        public string Servico { get; set; }        
        public decimal Versao { get; set; }        
        public DateTime Data_Alteracao { get; set; }
        public Guid Ide { get; set; }
        public int CodCidade { get; set; }
        public bool SaveWeb { get; set; }
        public int Status { get; set; }
        
        
        public NFe_WebService()
        {
            Ide = Guid.NewGuid();
            UF = string.Empty;
            Ambiente = 0;
            URL = string.Empty;
            Servico = string.Empty;
            Versao = 0;            
            // 1900-01-01 marks a record whose change date was never set.
            Data_Alteracao = new DateTime(1900, 1, 1);
            CodCidade = 0;
            SaveWeb = false;
            // Status is kept as an int, and Ativo is converted with toInt, as the other entities
            // here store it.
            Status = Util.Enumerators.Registro.Status.Ativo.toInt();
        }
    }
}
