/*
 * Direct-mail group with a code, a name and a change date, which the constructor sets to a fixed
 * sentinel value.
 */
using System;
namespace Entity
{
    [Serializable]
    public class Grupo_Mala_Direta
    {
        public Int32 Codigo { get; set; }
        public String Nome { get; set; }
        public DateTime Data_Alteracao { get; set; }

        public Grupo_Mala_Direta()
	    {
            Codigo = 0;
            Nome = String.Empty;
            Data_Alteracao = new DateTime(1900, 1, 1);
	    }
    }
}
