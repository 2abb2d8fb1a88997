/*
 * Serializable person record with a Guid, an integer code, a name and a nickname; both strings
 * start empty and Ide starts as Guid.Empty.
 */
using System;

namespace EntityDroid
{
    [Serializable]
    public class FuncionarioDroid
    {
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public string Apelido { get; set; }

        public FuncionarioDroid()
        {
            this.Nome = string.Empty;
            this.Apelido = string.Empty;
        }
    }
}
