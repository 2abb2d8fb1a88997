/*
 * Serializable bank record whose constructor gives every property a default: the current local
 * time for DataAlteracao, code zero, an empty name, the open status as an int, SaveWeb false and
 * Guid.Empty.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity {
    [Serializable]
    public class Banco {

        public int Codigo { get; set; }
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Ide { get; set; }
        public Banco() {
            DataAlteracao = DateTime.Now;
            Codigo = 0;
            Nome = string.Empty;
            Status = Registro.Status.Aberto.toInt();
            SaveWeb = false;
            Ide = Guid.Empty;
        }
    }
}
