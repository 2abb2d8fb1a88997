using System;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// The measures of one eye (OLHO) of an optical prescription, for distance (Longe) and near
    /// (Perto) vision.
    /// </summary>
    [Serializable]
    public class PessoaReceituarioDetalhes
    {
        public enum OLHO
        {
            // The names callers also use for these values.
            OD = DIREITO,
            OE = ESQUERDO,
            DIREITO = 1,
            ESQUERDO = 2
        }

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid PessoaReceituario__Ide { get; set; }
        public int Olho { get; set; }
        public string EsfLonge { get; set; }
        public string CilLonge { get; set; }
        public string EixoLonge { get; set; }
        public string DnpLonge { get; set; }
        public string AltLonge { get; set; }
        public string EsfPerto { get; set; }
        public string CilPerto { get; set; }
        public string EixoPerto { get; set; }
        public string DnpPerto { get; set; }
        public string AltPerto { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public PessoaReceituarioDetalhes()
        {
            Ide = Guid.Empty;
            PessoaReceituario__Ide = Guid.Empty;
            EsfLonge = CilLonge = EixoLonge = DnpLonge = AltLonge = string.Empty;
            EsfPerto = CilPerto = EixoPerto = DnpPerto = AltPerto = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
        }

        /// <summary>
        /// A detail is worth saving when at least one measure was filled in.
        /// </summary>
        public bool isValid() =>
            new[] { EsfLonge, CilLonge, EixoLonge, DnpLonge, AltLonge, EsfPerto, CilPerto, EixoPerto, DnpPerto, AltPerto }
                .Any(i => !string.IsNullOrWhiteSpace(i));
    }
}
