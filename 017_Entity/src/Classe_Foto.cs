/*
 * Holds a class code and its photo bytes; Foto starts as an empty array, which Classe treats as
 * having no photo.
 */
using System;

namespace Entity
{    
    [Serializable]
    public class Classe_Foto
    {
        public int CodigoClasse { get; set; }
        public byte[] Foto { get; set; }                

        public Classe_Foto()
        {
            CodigoClasse = 0;
            this.Foto = new byte[0];
        }
    }
}
