using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// An optical prescription of a person: its number, dates and the details of each eye.
    /// </summary>
    [Serializable]
    public class PessoaReceituario
    {
        public Guid Ide { get; set; }
        public Guid Pessoa__Ide { get; set; }
        public int Num { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataEntrega { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public PessoaReceituario()
        {
            Ide = Guid.Empty;
            Pessoa__Ide = Guid.Empty;
            Num = 0;
            Data = Tool.getDefaultDateTime();
            DataEntrega = Tool.getDefaultDateTime();
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
