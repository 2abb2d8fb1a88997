/*
 * Serializable record of a card brand with a code, a name, a Status integer and change-tracking
 * fields. It holds data only and has no behaviour beyond its defaults.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class BandeiraCartao
    {
        public System.Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public int Status { get; set; }
        public System.DateTime DataAlteracao { get; set; }
        public bool SaveWeb { get; set; }

        //METODO CONSTRUTOR
        public BandeiraCartao()
        {
            Ide = System.Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            // A new brand starts in the NORMAL registry status, stored as an int. DataAlteracao
            // starts at the current time rather than a default date, and Id stays 0.
            Status = Registro.Status.NORMAL.toInt();
            DataAlteracao = DateTime.Now;
            SaveWeb = false;
        }
    }
}
