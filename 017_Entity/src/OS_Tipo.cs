/*
 * Holds an OS type record with name, status and sync flag, plus the Portuguese message texts for a
 * missing identifier, a type still in use and a missing name.
 */
using System;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class OS_Tipo
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Nome { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        //Errors
        public const string EXCEPTION_OS_TIPO_IDE = "Não foi gerado identificador para o tipo de OS.";
        public const string EXCEPTION_OS_TIPO_UTILIZADA = "Não é possível apagar o tipo de OS pois existe(m) OS(s) relacionada(as)";
        public const string EXCEPTION_OS_TIPO_NOME = "Nome é obrigatório.";

        public OS_Tipo()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.Nome = string.Empty;
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            // Status stores the ATIVO enum value cast straight to int, without toInt().
            this.Status = (int)Registro.Status.ATIVO;
            this.SaveWeb = false;
        }
    }
}
