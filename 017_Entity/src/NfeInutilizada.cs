/*
 * Describes a range of invoice numbers, from NotaInicial to NotaFinal, for one model and series.
 * It also holds a Justificativa text and status and sync fields, and has no behaviour.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    public class NfeInutilizada
    {
        public Guid Ide { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }

        public int Modelo { get; set; }
        public int Serie { get; set; }
        public int NotaInicial { get; set; }
        public int NotaFinal { get; set; }
        public string Justificativa { get; set; }
        

        public NfeInutilizada()
        {
            Ide = Guid.Empty;
            // Every numeric field starts at 0, including Status.
            NotaInicial = NotaFinal = Serie = Modelo = Status = 0; 
            SaveWeb = false;
            DataAlteracao = Util.Tool.getDefaultDateTime(); 
            Justificativa = string.Empty;
        }
    }
}
