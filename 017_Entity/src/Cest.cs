/*
 * Holds a CEST code with its NCM, name and inactive flag, plus the Ide, Id, change date, Status
 * and SaveWeb fields; it has no behaviour beyond constructor defaults.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Cest
    {        
        public Guid Ide { get; set; }
        /// <summary>
        /// Codigo and NCM are strings, so they are kept as text rather than numbers, and any
        /// leading zeros are preserved.
        /// </summary>
        public string Codigo { get; set; }
        public string NCM { get; set; }
        public string Nome { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }        

        public int Id { get; set; }
        public bool SaveWeb { get; set; }

        public Cest()
        {
            Ide = Guid.Empty;
            Codigo = string.Empty;
            NCM = string.Empty;
            Nome = string.Empty;            
            Inativo = false;
            DataAlteracao = Tool.getDefaultDateTime();
            // Starts as ATIVO, independent of the Inativo flag.
            Status = Registro.Status.ATIVO.toInt();
            Id = 0;
            SaveWeb = false;
        }
    }
}
