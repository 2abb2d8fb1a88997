/*
 * Holds the raw photo bytes of a subclass, keyed by its code.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Subclasse_Foto
    {
        #region Propriedades
        public int CodigoSubclasse { get; set; }
        public byte[] Foto { get; set; }

        #endregion
        #region Construtor
        public Subclasse_Foto()
        {
            this.CodigoSubclasse = 0;
            // An empty array, not null, so the Length checks in Subclasse treat a new object as
            // having no photo.
            this.Foto = new byte[0];
        }

        #endregion
    }
}
