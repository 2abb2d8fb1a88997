/*
 * A serializable record of one optical prescription, with the header fields as properties and the
 * measures of each eye as PessoaReceituarioDetalhes rows in Detalhes. The constructor gives the
 * keys Guid.Empty and the three dates Tool.getDefaultDateTime(), and marks the record active. The
 * string properties start empty through their initializers, and getStringTipoDependente turns the
 * stored kinship integer into text.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// An optical prescription of a person: its number, dates and the details of each eye.
    /// </summary>
    [Serializable]
    public class PessoaReceituario
    {
        public Guid Ide { get; set; }
        /// <summary>
        /// Link to the owning person; it stays Guid.Empty until a caller sets it.
        /// </summary>
        public Guid Pessoa__Ide { get; set; }
        public int Num { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataEntrega { get; set; }
        public string Obs { get; set; } = string.Empty;
        public string MedicoNome { get; set; } = string.Empty;
        public string AroHorizontal { get; set; } = string.Empty;
        public string AroVertical { get; set; } = string.Empty;
        public string MaiorDiagonalEd { get; set; } = string.Empty;
        public string Ponte { get; set; } = string.Empty;
        public string ArmacaoDetalhe { get; set; } = string.Empty;
        public string LenteDetalhe { get; set; } = string.Empty;
        public string DependenteNome { get; set; } = string.Empty;
        /// <summary>
        /// The kinship is stored as a plain int and is cast to TipoParentesco only when read. In
        /// C#, an int with no matching member still casts without error.
        /// </summary>
        public int DependenteTipo { get; set; }
        /// <summary>The dependent's kinship (DependenteTipo as a TipoParentesco), as printed on the prescription.</summary>
        public string getStringTipoDependente => ((Util.Enumerators.TipoParentesco)DependenteTipo).toStringDescription();
        public string Adicao { get; set; } = string.Empty;
        public bool Imprimir { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        /// <summary>
        /// The measures of each eye.
        /// </summary>
        public System.Collections.Generic.List<PessoaReceituarioDetalhes> Detalhes { get; set; } = new System.Collections.Generic.List<PessoaReceituarioDetalhes>();

        public PessoaReceituario()
        {
            Ide = Guid.Empty;
            Pessoa__Ide = Guid.Empty;
            Num = 0;
            // All three dates start at Tool.getDefaultDateTime() rather than default(DateTime).
            Data = Tool.getDefaultDateTime();
            DataEntrega = Tool.getDefaultDateTime();
            DataAlteracao = Tool.getDefaultDateTime();
            // A new prescription starts as Registro.Status.Ativo, and SaveWeb starts false.
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }
    }
}
