/*
 * Holds a group's image bytes by group code. `Foto` starts as an empty array, not null, and
 * `Grupo` treats that as having no image.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Grupo_Foto
    {
        public int CodigoGrupo { get; set; }
        public Byte[] Foto { get; set; }

        public Grupo_Foto()
        {
            CodigoGrupo = 0;
            Foto = new byte[0];
        }
    }
}
