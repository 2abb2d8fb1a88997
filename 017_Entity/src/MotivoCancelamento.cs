using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A reason the user picks when cancelling, discounting or deleting; Tipo says where it is offered.
    /// </summary>
    [Serializable]
    public class MotivoCancelamento
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public int Tipo { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public MotivoCancelamento()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            Tipo = 0;
            Inativo = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
