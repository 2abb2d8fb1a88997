/*
 * Holds one computer's inventory record: processor, memory, free disk, an SSD flag, Windows name
 * and install date, MAC address and IP, database size and connection strings, a bridge token and
 * the last login. The class has no behaviour. The constructor gives each field a neutral non-null
 * value so the record can be filled field by field.
 */
using System;

namespace Entity
{
    public class Machine
    {
        public const String LastSync = "LAST_SYNC_MACHINE";
        public Guid Ide {get; set;}
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public String NomeComputador { get; set; }
        public String Processador { get; set; }
        public long Memoria { get; set; }
        public String MacAddress { get; set; }
        public long BancoTamanho { get; set; }
        public Boolean Ssd { get; set; }
        public String VersaoMibevio { get; set; }
        public String ConexaoBanco { get; set; }
        public String ConexaoBancoServidorBridge { get; set; }
        public Guid TokenBridge { get; set; }
        public DateTime UltimoLogin { get; set; }
        public String Windows { get; set; }
        public DateTime DataInstalacaoWindows { get; set; }
        public String Ip { get; set; }
        public long HdLivre { get; set; }

        public Machine()
        {
            this.Ide = Guid.Empty;
            this.Id = this.Status = 0;
            this.BancoTamanho = this.HdLivre = 0;
            this.Memoria = 0;
            this.Ssd = false;
            // The three dates start at Util.Tool.getDefaultDateTime(), the same default the other
            // entities here use, rather than DateTime.MinValue.
            this.UltimoLogin = this.DataInstalacaoWindows = this.DataAlteracao = Util.Tool.getDefaultDateTime();
            // Strings start empty rather than null, so callers can concatenate or compare them
            // without null checks.
            this.Windows = this.Ip = this.ConexaoBancoServidorBridge = this.ConexaoBanco = this.VersaoMibevio = this.MacAddress = this.NomeComputador = string.Empty;
        }
    }
}
