using System;

namespace ApiDroid.Requests
{
    /// <summary>
    /// This type derives from ModelBaseDroid, unlike the other requests here, which derive from
    /// BaseEntity.
    /// </summary>
    public class CombinadoRequest : ModelBaseDroid
    {
        public Guid IdeCombinadoClassificacao { get; set; }
        public bool Combinado { get; set; }

        /// <summary>
        /// Lista os itens na classificacao de compato de 1 para + ou muitos de + para 1
        /// </summary>
        /// <param name="ide"></param>
        /// <param name="combinado"></param>
        /// <returns></returns>
        public static CombinadoRequest fillListCombinados(Guid ide, bool combinado) => new CombinadoRequest() { IdeCombinadoClassificacao = ide, Combinado = combinado };
    }
}
