using System.Collections.Generic;

namespace Entity.MenuFiscal
{
    /// <summary>
    /// Relatorio controle dav
    /// </summary>
    public class RelatorioControleDav
    {
        /// <summary>
        /// idenfitication Usuario property
        /// </summary>
        public IdentificacaoUsuarioOuDesenvolvedora IdenfiticacaoUsuario { get; set; }

        /// <summary>
        /// V2 dataset
        /// </summary>
        public List<RelacaoDav> V2 { get; set; }

        /// <summary>
        /// V3 dataset
        /// </summary>
        public List<RelacaoDav> V3 { get; set; }

        /// <summary>
        /// V4 property
        /// </summary>
        public RegistroV4 V4 { get; set; }

        /// <summary>
        /// The relatorio controle dav
        /// </summary>
        public RelatorioControleDav()
        {
            // Every part is created up front, so the report never exposes a null section.
            IdenfiticacaoUsuario = new IdentificacaoUsuarioOuDesenvolvedora();
            // V2 and V3 each get their own list instance, so adding to one does not show up in the
            // other.
            V2 = new List<RelacaoDav>();
            V3 = new List<RelacaoDav>();
            // V4 reports DateTime.Now each time it is read, not the time the report was built.
            V4 = new RegistroV4();
        }
    }
}
