/*
 * Holds one size record. The constructor sets a normal status, code 0, an empty name, the default
 * date and SaveWeb false.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Tamanho
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public String Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public Boolean SaveWeb { get; set; }

        /// <summary>
        /// Ide is not assigned here, so a new instance keeps Guid.Empty.
        /// </summary>
        public Tamanho()
        {
            Codigo = 0;
            DataAlteracao = Util.Tool.getDefaultDateTime();
            Nome = string.Empty;
            Status = Util.Enumerators.Registro.Status.Normal.toInt();
            SaveWeb = false;
        }
    }
}
