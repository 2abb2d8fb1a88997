/*
 * Serializable photo record keyed by a branch code that stores raw image bytes along with a change
 * date and a SaveWeb flag.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Filial_Foto
    {
        public int Filial { get; set; }

        public byte[] Foto { get; set; }

        public DateTime Data_Alteracao { get; set; }
        public bool SaveWeb { get; set; }
        
        public Filial_Foto()
        {
            Filial = 0;
            // Foto starts as an empty array, so readers get length zero rather than null.
            Foto = new byte[0];
            Data_Alteracao = Util.Tool.getDefaultDateTime();

            //Registro
            SaveWeb = false;
        }
    }
}
