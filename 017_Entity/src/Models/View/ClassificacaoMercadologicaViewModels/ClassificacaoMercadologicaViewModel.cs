/*
 * Photo-bearing view models for four levels of a classification: class, subclass, group and
 * family. Each holds a name, a code and photo bytes. GrupoForGourmetViewModel adds its class and
 * subclass codes, and FamiliaForGourmetViewModel adds the group code as well, linking a row to its
 * parents by code. Every constructor sets codes to 0, names to empty strings and photos to empty
 * arrays, so no property starts null.
 */
using System;

namespace Entity.Models.View.ClassificacaoMercadologicaViewModels
{
    public class ClasseForGourmetViewModel
    {
        public int Codigo { get; set; }
        public String Nome { get; set; }
        public byte[] Foto { get; set; }
        public ClasseForGourmetViewModel()
        {
            this.Codigo = 0;
            this.Nome = string.Empty;
            // An empty array rather than null lets callers read Foto.Length without a null check.
            this.Foto = new byte[] { };
        }
    }

    public class FamiliaForGourmetViewModel
    {
        public String Nome { get; set; }
        public int Codigo { get; set; }
        public byte[] Foto { get; set; }
        public int ClasseCodigo { get; set; }
        public int SubclasseCodigo { get; set; }
        public int GrupoCodigo { get; set; }
        public FamiliaForGourmetViewModel()
        {
            this.Nome = string.Empty;
            this.Codigo = 0;
            this.Foto = new byte[] { };
            this.ClasseCodigo = 0;
            this.SubclasseCodigo = 0;
            this.GrupoCodigo = 0;
        }
    }

    public class GrupoForGourmetViewModel
    {
        public String Nome { get; set; }
        public int Codigo { get; set; }
        public byte[] Foto { get; set; }
        public int ClasseCodigo { get; set; }
        public int SubclasseCodigo { get; set; }
        public GrupoForGourmetViewModel()
        {
            this.Nome = string.Empty;
            this.Codigo = 0;
            this.Foto = new byte[] { };
            this.ClasseCodigo = 0;
            this.SubclasseCodigo = 0;
        }
    }

    public class SubclasseGourmetViewModel
    {
        public String Nome { get; set; }
        public int Codigo { get; set; }
        public byte[] Foto { get; set; }
        public SubclasseGourmetViewModel()
        {
            this.Nome = string.Empty;
            this.Codigo = 0;
            this.Foto = new byte[] { };
        }
    }
}
