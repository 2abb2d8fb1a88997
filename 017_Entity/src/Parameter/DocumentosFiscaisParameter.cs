/*
 * Carries four groups of fiscal-document state, Nfe, Nfce, Cfe and Nfse, each with an id,
 * situation text, number and a brush for a status label. The static setColorLabel maps a situation
 * text to one of five shared gradient brushes. Read-only properties turn the note numbers into
 * grouped text. Nothing ties a group's situation to its brush automatically: a caller passes the
 * situation to setColorLabel and stores the result in the matching GradientBrush property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators;
using Util;
using Util.Extensions;


namespace Entity.Parameter
{
    public class DocumentosFiscaisParameter
    {
        #region Atributos do NFe
        public Guid NfeIde { get; set; }
        public String NfeSituacao { get; set; }
        public int NfeSerie { get; set; }
        public int NfeNumeroNota { get; set; }
        public String NfeGetSituacao { get; set; }
        public String NfeChaveAcesso { get; set; }
        public String NfeProtocoloAutorizacao { get; set;}
        public LinearGradientBrush GradientBrushNfe { get; set; }
        #endregion

        #region Atributos do NFce
        public Guid NfceIde { get; set; }
        public String NfceSituacao { get; set; }
        public int NfceSerie { get; set; }
        public int NfceNumeroNota { get; set; }
        public String NfceGetSituacao { get; set; }
        public String NfceChaveAcesso { get; set; }
        public String NfceProtocoloAutorizacao { get; set;}
        public LinearGradientBrush GradientBrushNfce { get; set; }
        #endregion

        #region Atributos do CFe

        public Guid CfeIde { get; set; }
        public String CfeSituacao { get; set; }
        public int CfeSerie { get; set; }
        public int CfeNumeroNota { get; set; }
        /// <summary>
        /// Only the Cfe group keeps a separate cancellation number and cancellation access key.
        /// </summary>
        public Int32 CfeNumeroNotaCancelamento { get; set; }
        public String CfeGetSituacao { get; set; }
        public String CfeChaveAcesso { get; set; }
        public String CfeProtocoloAutorizacao { get; set;}
        public String CfeChaveAcessoCancelamento { get; set;}
        public LinearGradientBrush GradientBrushCfe { get; set; }
        
        #endregion

        #region Atributos do NFSe Avulso
        /// <summary>
        /// The Nfse group has no series, access key or protocol, only id, situation, number and
        /// brush.
        /// </summary>
        public Guid NfseIde { get; set; }
        public String NfseSituacao { get; set; }
        public int NfseNumeroNota { get; set; }
        public String NfseGetSituacao { get; set; }
        public LinearGradientBrush GradientBrushNfse { get; set; }
        #endregion

        /// <summary>
        /// Every Guid starts as Guid.Empty, every number as 0 and every string as string.Empty.
        /// Each of the four brush properties gets its own LinearGradientBrush with no gradient
        /// stops.
        /// </summary>
        public DocumentosFiscaisParameter()
        {
            NfeIde                          = Guid.Empty;
            NfeSituacao                     = string.Empty;
            NfeNumeroNota                   = NfeSerie = 0;
            NfeProtocoloAutorizacao         = NfeChaveAcesso = NfeGetSituacao = string.Empty;
            GradientBrushNfe                = new LinearGradientBrush();
            NfceIde                         = Guid.Empty;
            NfceSituacao                    = string.Empty;
            NfceNumeroNota                  = NfceSerie = 0;
            NfceProtocoloAutorizacao        = NfceChaveAcesso = NfceGetSituacao = string.Empty;
            GradientBrushNfce               = new LinearGradientBrush();
            CfeIde                          = Guid.Empty;
            CfeSituacao                     = string.Empty;
            CfeNumeroNota                   = CfeSerie = CfeNumeroNotaCancelamento = 0;
            CfeProtocoloAutorizacao         = CfeChaveAcesso = CfeGetSituacao = CfeChaveAcessoCancelamento = string.Empty;
            GradientBrushCfe                = new LinearGradientBrush();
            NfseIde                         = Guid.Empty;
            NfseSituacao                    = string.Empty;
            NfseNumeroNota                  = 0;
            NfseGetSituacao                 = string.Empty;
            GradientBrushNfse               = new LinearGradientBrush();
        }

        #region Métodos da classe
        /// <summary>
        /// Each brush blends two RGB colors along a vertical line from the centre (0.5, 0.5) to the
        /// bottom (0.5, 1) in relative coordinates. With the default pad spread, the upper half
        /// gets the first color. These static instances are shared by every label that
        /// setColorLabel returns them for.
        /// </summary>
        private static LinearGradientBrush brushSituacaoAutorizado  = new LinearGradientBrush(Color.FromRgb(44, 79, 37), Color.FromRgb(69, 112, 63), new Point(0.5, 0.5), new Point(0.5, 1));
        private static LinearGradientBrush brushSituacaoPendente    = new LinearGradientBrush(Color.FromRgb(255, 175, 75), Color.FromRgb(255, 146, 10), new Point(0.5, 0.5), new Point(0.5, 1));
        private static LinearGradientBrush brushSituacaoCancelada   = new LinearGradientBrush(Color.FromRgb(242, 0, 0), Color.FromRgb(201, 0, 0), new Point(0.5, 0.5), new Point(0.5, 1));
        private static LinearGradientBrush brushSituacaoInutilizada = new LinearGradientBrush(Color.FromRgb(69, 72, 77), Color.FromRgb(0, 0, 0), new Point(0.5, 0.5), new Point(0.5, 1));
        private static LinearGradientBrush brushSituacaoDenegada    = new LinearGradientBrush(Color.FromRgb(0, 0, 200), Color.FromRgb(0, 0, 255), new Point(0.5, 0.5), new Point(0.5, 1));

        /// <summary>
        /// Compares situacaoDocFiscal with the description text of five Movimento_NFe.SITUACAO
        /// values in turn and returns the matching shared brush. For example, the AUTORIZADA
        /// description yields brushSituacaoAutorizado. string.Equals is ordinal and case-sensitive,
        /// so any other text gets a new empty brush. A null situation throws NullReferenceException
        /// because Equals is called on it.
        /// </summary>
        public static LinearGradientBrush setColorLabel(LinearGradientBrush colorNotaFiscal, String situacaoDocFiscal)
        {
            if (situacaoDocFiscal.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                return brushSituacaoAutorizado;

            else if (situacaoDocFiscal.Equals(Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()))
                return brushSituacaoPendente;


            else if (situacaoDocFiscal.Equals(Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()))
                return brushSituacaoCancelada;


            else if (situacaoDocFiscal.Equals(Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription()))
                return brushSituacaoInutilizada;


            else if (situacaoDocFiscal.Equals(Movimento_NFe.SITUACAO.Denegada.toStringDescription()))
                return brushSituacaoDenegada;

            else
                return new LinearGradientBrush();
        }
        #endregion

        #region Metodos com propriedades calculadas
        /// <summary>
        /// Formats NfeNumeroNota through getNumeroNotaFormatada; the Nfce and Cfe properties below
        /// do the same for their own numbers.
        /// </summary>
        public string getNfeNumeroNotaFormat
        {
            get
            {
                return this.getNumeroNotaFormatada(this.NfeNumeroNota);
            }
        }

        public string getNfceNumeroNotaFormat
        {
            get
            {
                return this.getNumeroNotaFormatada(this.NfceNumeroNota);
            }
        }

        public string getCfeNumeroNotaFormat
        {
            get
            {
                return this.getNumeroNotaFormatada(this.CfeNumeroNota);
            }
        }

        /// <summary>
        /// Unlike the other three properties, this one uses the "n0" standard format. So 0 yields
        /// "0", and 1234 yields "1,234" under a culture whose group separator is a comma.
        /// </summary>
        public String getNfseNumeroNotaFormat {
            get
            {
                return this.NfseNumeroNota.ToString("n0");
            }
        }

        /// <summary>
        /// The custom pattern has only optional digit placeholders, so 0 formats as an empty
        /// string. 1234567 becomes "1,234,567", with the current culture's group separator in place
        /// of the comma, and negative numbers keep their minus sign.
        /// </summary>
        private String getNumeroNotaFormatada(int numeroNota)
        {
            return numeroNota.ToString("###,###,###");
        }
        #endregion
    } //End of class
} //End of namespace
