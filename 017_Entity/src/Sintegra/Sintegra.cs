/*
 * Gathers all register objects of one SINTEGRA set: single records 10, 11, 88Sme and 88Sms, plus a
 * list for each repeating register type, all created empty by the constructor. QuantRegistros
 * totals them, counting each list by its length and each single record by its own QuantRegistro.
 * Two nested enums carry the codes and description texts for document situation and operation
 * nature, each with extra names that reuse existing values.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Util.Extensions;

namespace Entity.Sintegra
{
    public class Sintegra
    {
        #region ENUMERATORS
        /// <summary>
        /// Codigos da situação do documento fiscal
        /// </summary>
        public enum SITUACAO_DOC_FISCAL
        {
            /// <summary>
            /// N - Normal
            /// </summary>
            [Description("N")]
            NORMAL = 1,
            /// <summary>
            /// S - Cancelada
            /// </summary>
            [Description("S")]
            CANCELADA = 2,
            /// <summary>
            /// E - Extemporanea Normal
            /// </summary>
            [Description("E")]
            EXTEMPORANEO_NORMAL = 3,
            /// <summary>
            /// X - Extemporanea Cancelada
            /// </summary>
            [Description("X")]
            EXTEMPORANEO_CANCELADO = 4,
            /// <summary>
            /// 2 - Denegada
            /// </summary>
            [Description("2")]
            DENEGADA = 5,
            /// <summary>
            /// 4 - Inutilizada
            /// </summary>
            [Description("4")]
            INUTILIZADA = 6,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("N")]
            Emitida = NORMAL,
            /// <summary>
            /// Each extra name repeats the Description of the member it equals, so a description
            /// lookup by value gives the same code whichever equal-valued name it resolves;
            /// Enum.ToString or GetName on such a value may return either name.
            /// </summary>
            [Description("S")]
            xmlCancelado = CANCELADA,
            [Description("4")]
            DANFE_Inutilizada = INUTILIZADA,
        }
        /// <summary>
        /// Operation scope with values 1 to 3; the names after TODAS_OPERACOES add no new values.
        /// </summary>
        public enum TIPO_NATUREZA_OPERACAO
        {
            [Description("Interestaduais - somente operações sujeitas ao regime de ST")]
            INTERESTADUAL_COM_ST = 1,
            [Description("Interestaduais - operações com ou sem ST")]
            INTERESTADUAL_COM_OU_SEM_ST = 2,
            [Description("Totalidade das operações do informante")]
            TODAS_OPERACOES = 3,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("Totalidade das operações do informante")]
            Todas = TODAS_OPERACOES,
            /// <summary>
            /// Entrada and INTERNACIONAL both equal INTERESTADUAL_COM_ST, so three names share
            /// value 1 and one Description, and an equality test against any of them matches the
            /// others.
            /// </summary>
            [Description("Interestaduais - somente operações sujeitas ao regime de ST")]
            Entrada = INTERESTADUAL_COM_ST,
            [Description("Interestaduais - operações com ou sem ST")]
            INTERESTADUAL = INTERESTADUAL_COM_OU_SEM_ST,
            [Description("Interestaduais - somente operações sujeitas ao regime de ST")]
            INTERNACIONAL = INTERESTADUAL_COM_ST,
        }
        #endregion

        /// <summary>
        /// The single records are non-null from the constructor and must stay so, because
        /// QuantRegistros reads their QuantRegistro without checks.
        /// </summary>
        public Registro10 Registro10 { set; get; }
        public Registro11 Registro11 { set; get; }
        /// <summary>
        /// Every list starts empty; its Count is what QuantRegistros adds for that register type,
        /// so assigning null here makes the total throw.
        /// </summary>
        public List<Registro50> ListRegistro50 { set; get; }
        public List<Registro51> ListRegistro51 { set; get; }
        public List<Registro53> ListRegistro53 { set; get; }
        public List<Registro54> ListRegistro54 { set; get; }
        public List<Registro55> ListRegistro55 { set; get; }
        public List<Registro61> ListRegistro61 { set; get; }
        public List<Registro61R> ListRegistro61R { set; get; }
        public List<Registro70> ListRegistro70 { set; get; }
        public List<Registro74> ListRegistro74 { set; get; }
        public List<Registro75> ListRegistro75 { set; get; }
        /// <summary>
        /// Counted through QuantRegistro, which is 0 while Tipo.isZero() holds, so an untouched
        /// 88Sme or 88Sms adds nothing to the total.
        /// </summary>
        public Registro88Sme Registro88Sme { set; get; }
        public Registro88Sms Registro88Sms { set; get; }
        public List<Registro88Stes> ListRegistro88Stes { set; get; }
        public List<Registro88Stitnf> ListRegistro88Stitnf { set; get; }
        public List<Registro88Ean> ListRegistro88Ean { set; get; }
        public List<Registro90> ListRegistro90 { set; get; }

        /// <summary>
        /// Example: Registro10 and Registro11 reporting 1 each, three Registro50 entries, two
        /// Registro54 and one Registro90, with every other list empty and both 88 singles at Tipo
        /// 0, totals 1 + 1 + 3 + 2 + 1 = 8.
        /// </summary>
        public int QuantRegistros
        {
            get => this.Registro10.QuantRegistro +
                    this.Registro11.QuantRegistro +
                    this.ListRegistro50.Count +
                    this.ListRegistro51.Count +
                    this.ListRegistro53.Count +
                    this.ListRegistro54.Count +
                    this.ListRegistro61.Count +
                    this.ListRegistro61R.Count +
                    this.ListRegistro70.Count +
                    this.ListRegistro74.Count +
                    this.ListRegistro75.Count +
                    this.Registro88Sme.QuantRegistro +
                    this.Registro88Sms.QuantRegistro +
                    this.ListRegistro88Ean.Count +
                    this.ListRegistro88Stes.Count +
                    this.ListRegistro88Stitnf.Count +
                    this.ListRegistro90.Count +
                    this.ListRegistro55.Count;
        }

        /// <summary>
        /// Creates every member QuantRegistros reads, so the total can be taken right after
        /// construction and starts from the single records' own counts.
        /// </summary>
        public Sintegra()
        {
            this.Registro10 = new Registro10();
            this.Registro11 = new Registro11();
            this.ListRegistro50 = new List<Registro50>();
            this.ListRegistro51 = new List<Registro51>();
            this.ListRegistro53 = new List<Registro53>();
            this.ListRegistro54 = new List<Registro54>();
            this.ListRegistro55 = new List<Registro55>();
            this.ListRegistro61 = new List<Registro61>();
            this.ListRegistro61R = new List<Registro61R>();
            this.ListRegistro70 = new List<Registro70>();
            this.ListRegistro74 = new List<Registro74>();
            this.ListRegistro75 = new List<Registro75>();
            this.Registro88Sme = new Registro88Sme();
            this.Registro88Sms = new Registro88Sms();
            this.ListRegistro88Stes = new List<Registro88Stes>();
            this.ListRegistro88Stitnf = new List<Registro88Stitnf>();
            this.ListRegistro88Ean = new List<Registro88Ean>();
            this.ListRegistro90 = new List<Registro90>();
        }

    }
}
