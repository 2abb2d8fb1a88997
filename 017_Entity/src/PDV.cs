/*
 * Serializable record of a machine name with a blocking reference kept both as an int
 * (Bloqueado_Por) and as a Guid (Bloqueado_Por__Ide); a new instance has them at 0 and Guid.Empty.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class PDV
    {
        public Guid Ide { get; set; }
        public string Machine_Name { get; set; }
        public int Bloqueado_Por { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public Guid Bloqueado_Por__Ide { get; set; }

        public PDV()
        {
            this.Ide = Guid.Empty;
            this.Machine_Name = string.Empty;
            this.Bloqueado_Por = 0;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Bloqueado_Por__Ide = Guid.Empty;
        }
    }
}
