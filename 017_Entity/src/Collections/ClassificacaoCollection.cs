using System;
using Util.Extensions;

namespace Entity.Collections
{
    /// <summary>
    /// The product classification a report or search filters by: class, subclass, group, family
    /// and brand. An entry with an empty Ide does not filter.
    /// </summary>
    [Serializable]
    public class ClassificacaoCollection
    {
        public Classe Classe { get; set; }
        public Subclasse Subclasse { get; set; }
        public Grupo Grupo { get; set; }
        public Familia Familia { get; set; }
        public Marca Marca { get; set; }

        public ClassificacaoCollection()
        {
            Classe = new Classe();
            Subclasse = new Subclasse();
            Grupo = new Grupo();
            Familia = new Familia();
            Marca = new Marca();
        }

        /// <summary>
        /// True when any of the five is chosen.
        /// </summary>
        public bool isNotVazio() => Classe.Ide.isNotEmpty() || Subclasse.Ide.isNotEmpty() || Grupo.Ide.isNotEmpty()
            || Familia.Ide.isNotEmpty() || Marca.Ide.isNotEmpty();
    }
}
