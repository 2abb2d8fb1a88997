/*
 * Holds the nutrition facts of one product: portion size and unit, a household measure, nutrient
 * amounts with their Vd figures, and extra text lines. Unit and measure fields store an enum
 * member's int as text, and the getters turn that text back into the enum's Description for
 * display. hasAnyInfo tells whether anything was filled in. The InfoAlto methods divide a nutrient
 * by the portion and compare the ratio with a threshold that depends on whether the unit is grams
 * or millilitres.
 */
using System;
using System.Runtime.Serialization;
using Util;
using Util.Enumerators;
using Util.Extensions;
using System.ComponentModel;

namespace Entity
{
    [Serializable]
    [DataContract]
    public class InformacaoNutricional
    {
        public static string SEPARATOR = "@";

        /// <summary>
        /// Saved in UnidadePorcao as the text of the member's int value, so GRAMA is "0" and
        /// MILILITRO "1"; reordering or inserting members changes what saved values mean.
        /// </summary>
        public enum UNIDADE_PORCAO
        {
            [Description("g")]
            GRAMA,
            [Description("ml")]
            MILILITRO,
            [Description("u")]
            UNIDADE
        }

        /// <summary>
        /// Stored by position as text in MedidaCaseiraDecimal, like UNIDADE_PORCAO, so the member
        /// order must stay fixed.
        /// </summary>
        public enum MEDIDA_CASEIRA_DECIMAL
        {
            [Description("Para 0")]
            PARA_0,
            [Description("Para 1/4")]
            PARA_14,
            [Description("Para 1/3")]
            PARA_13,
            [Description("Para 1/2")]
            PARA_12,
            [Description("Para 2/3")]
            PARA_23,
            [Description("Para 3/4")]
            PARA_34
        }

        /// <summary>
        /// Stored by position as text in MedidaCaseira; getMedidaCaseira shows the Description of
        /// the member at that position.
        /// </summary>
        public enum MEDIDA_CASEIRA
        {
            [Description("Colher(es) de Sopa")]
            COLHERES_SOPA,
            [Description("Colher(es) de Café")]
            COLHERES_CAFE,
            [Description("Colher(es) de Chá")]
            COLHERES_CHA,
            [Description("Xícara(s)")]
            XICARAS,
            [Description("De Xícara(s)")]
            DE_XICARAS,
            [Description("Unidade(s)")]
            UNIDADES,
            [Description("Pacote(s)")]
            PACOTES,
            [Description("Fatia(s)")]
            FATIAS,
            [Description("Fatia(s) Fina(s)")]
            FATIAS_FINAS,
            [Description("Pedaço(s)")]
            PEDACOS,
            [Description("Folha(s)")]
            FOLHAS,
            [Description("Pão(es)")]
            PAES,
            [Description("Biscoito(s)")]
            BISCOITOS,
            [Description("Bisnaguinha(s)")]
            BISNAGUINHAS,
            [Description(" Disco(s)")]
            DISCOS,
            [Description("Copo(s)")]
            COPOS,
            [Description("Porção(ões)")]
            PORCOES,
            [Description("Tablete(s)")]
            TABLETES,
            [Description("Sache(s)")]
            SACHES,
            [Description("Almôndega(s)")]
            ALMONDEGAS,
            [Description("Bife(s)")]
            BIFES,
            [Description("Filé(s)")]
            FILES,
            [Description("Concha(s)")]
            CONCHAS,
            [Description("Bala(s)")]
            BALAS,
            [Description("Prato(s) Fundo(s)")]
            PRATOS_FUNDOS,
            [Description("Pitada(s)")]
            PITADAS,
            [Description("Lata(s)")]
            LATAS
        }

        #region Basic
        public Guid
            Ide { get; set; }
        public int
            Id { get; set; }

        public int
            Porcao { get; set; }
        public string
            UnidadePorcao { get; set; }

        public int
            MedidaCaseiraInteira { get; set; }
        public string
            MedidaCaseiraDecimal { get; set; }
        public string
            MedidaCaseira { get; set; }

        public int
            ValorCalorico { get; set; }
        public decimal
            ValorCaloricoVd { get; set; }

        public decimal
            Carboidrato { get; set; }
        public decimal
            CarboidratoVd { get; set; }

        public decimal
            Proteina { get; set; }
        public decimal
            ProteinaVd { get; set; }

        public decimal
            GorduraTotal { get; set; }
        public decimal
            GorduraTotalVd { get; set; }

        public decimal
            GorduraSaturada { get; set; }
        public decimal
            GorduraSaturadaVd { get; set; }

        public decimal
            GorduraTrans { get; set; }
        public decimal
            GorduraTransVd { get; set; }

        public int
            Colesterol { get; set; }
        public decimal
            ColesterolVd { get; set; }

        public decimal
            Fibra { get; set; }
        public decimal
            FibraVd { get; set; }

        public decimal
            Calcio { get; set; }
        public decimal
            CalcioVd { get; set; }

        public decimal
            Ferro { get; set; }
        public decimal
            FerroVd { get; set; }

        public decimal
            Sodio { get; set; }
        public decimal
            SodioVd { get; set; }

        public int
            PorcaoPorEmbalagem { get; set; }

        public decimal
            AcucarTotal { get; set; }

        public decimal
            AcucarAdicionado { get; set; }

        public decimal
            Lactose { get; set; }
        public decimal
            Galactose { get; set; }
        public string
            ObservacaoInformacaoExtra { get; set; }
        public string
            LinhaInformacaoExtra { get; set; }

        public DateTime
            DataAlteracao { get; set; }
        public int
            Status { get; set; }
        #endregion /Basic

        #region Complement
        public InformacaoNutricional()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            // Text fields start empty rather than null, so the has* checks and getters begin from
            // empty text.
            this.ObservacaoInformacaoExtra = this.LinhaInformacaoExtra = this.MedidaCaseira = this.MedidaCaseiraDecimal = this.UnidadePorcao = string.Empty;
            this.Colesterol = this.PorcaoPorEmbalagem = this.ValorCalorico = this.Porcao = this.MedidaCaseiraInteira = 0;
            this.Galactose = this.Lactose = this.AcucarTotal = this.AcucarAdicionado = this.SodioVd = this.Sodio = this.FerroVd = this.Ferro = this.CalcioVd = this.Calcio = this.FibraVd = this.Fibra = this.ColesterolVd = this.GorduraTransVd = this.GorduraTrans = this.GorduraSaturadaVd = this.GorduraSaturada = this.GorduraTotalVd = this.GorduraTotal = this.ProteinaVd = this.Proteina = this.CarboidratoVd = this.Carboidrato = this.ValorCaloricoVd = 0;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
        }

        /// <summary>
        /// Fixed strings of five and four asterisks that do not depend on any field.
        /// </summary>
        public string get360DefaultValue => "*****";
        public string get360DefaultPerc => "****";
        public bool hasUnidadePorcao() => this.UnidadePorcao.isNotEmpty();
        public bool hasMedidaCaseiraDecimal() => this.MedidaCaseiraDecimal.isNotEmpty();
        public bool hasMedidaCaseira() => this.MedidaCaseira.isNotEmpty();
        /// <summary>
        /// True as soon as any field is nonzero or nonempty; the &amp;&amp; binds only to the last
        /// term, so a record whose sole content is LinhaInformacaoExtra counts only while
        /// isNotApagado holds for Status.
        /// </summary>
        public bool hasAnyInfo() => this.Porcao.isNotZero() || hasUnidadePorcao() || this.MedidaCaseiraInteira.isNotZero()
                || hasMedidaCaseiraDecimal() || hasMedidaCaseira() || this.ValorCalorico.isNotZero()
                || this.ValorCaloricoVd.isNotZero() || this.Carboidrato.isNotZero() || this.CarboidratoVd.isNotZero()
                || this.Proteina.isNotZero() || this.ProteinaVd.isNotZero() || this.GorduraTotal.isNotZero()
                || this.GorduraTotalVd.isNotZero() || this.GorduraSaturada.isNotZero() || this.GorduraSaturadaVd.isNotZero()
                || this.GorduraTrans.isNotZero() || this.GorduraTransVd.isNotZero() || this.Colesterol.isNotZero()
                || this.ColesterolVd.isNotZero() || this.Fibra.isNotZero() || this.FibraVd.isNotZero() || this.Calcio.isNotZero()
                || this.CalcioVd.isNotZero() || this.Ferro.isNotZero() || this.FerroVd.isNotZero() || this.Sodio.isNotZero()
                || this.SodioVd.isNotZero() || this.PorcaoPorEmbalagem.isNotZero() || this.AcucarTotal.isNotZero() || this.AcucarAdicionado.isNotZero()
                || this.Lactose.isNotZero() || this.Galactose.isNotZero() || this.ObservacaoInformacaoExtra.isNotEmpty()
                || (this.LinhaInformacaoExtra.isNotEmpty() && this.Status.isNotApagado());

        #region getters
        /// <summary>
        /// Parses the stored text with toInt and casts it to the enum, so "1" yields "ml"; empty
        /// text returns empty without parsing.
        /// </summary>
        public string getUnidadePorcao => this.UnidadePorcao.isEmpty() ? string.Empty : ((UNIDADE_PORCAO)this.UnidadePorcao.toInt()).toStringDescription();
        public string getMedidaCaseiraDecimal => this.MedidaCaseiraDecimal.isEmpty() ? string.Empty : ((MEDIDA_CASEIRA_DECIMAL)this.MedidaCaseiraDecimal.toInt()).toStringDescription();
        public string getMedidaCaseira => this.MedidaCaseira.isEmpty() ? string.Empty : ((MEDIDA_CASEIRA)this.MedidaCaseira.toInt()).toStringDescription();

        #endregion /getters


        #region InfoAlto
        /// <summary>
        /// Needs a readable unit and a nonzero Porcao; getCalculo checks this first, which also
        /// keeps its division by Porcao off zero.
        /// </summary>
        public bool hasInfoAltoEm() => this.getUnidadePorcao.isNotEmpty() && this.Porcao.isNotZero();
        /// <summary>
        /// Only "0" counts as solid and only "1" as liquid; a UNIDADE portion ("2") is neither, so
        /// getCalculo returns false for it.
        /// </summary>
        public bool isSolidoSemiSolido() => this.UnidadePorcao.Equals(((int)UNIDADE_PORCAO.GRAMA).ToString());
        public bool isLiquido() => this.UnidadePorcao.Equals(((int)UNIDADE_PORCAO.MILILITRO).ToString());
        /// <summary>
        /// Passes the nutrient amount and two per-portion thresholds, the first for grams and the
        /// second for millilitres.
        /// </summary>
        public bool getAltoEmAcucar() => getCalculo(this.AcucarAdicionado, 0.15M, 0.075M);
        public bool getAltoEmGorduraSaturada() => getCalculo(this.GorduraSaturada, 0.06M, 0.03M);
        public bool getAltoEmSodio() => getCalculo(this.Sodio, 6M, 3M);

        /// <summary>
        /// With AcucarAdicionado 20 and Porcao 100 in grams the ratio 0.2 meets 0.15 and returns
        /// true; with AcucarAdicionado 5 and Porcao 100 in millilitres the ratio 0.05 falls below
        /// 0.075 and returns false.
        /// </summary>
        private bool getCalculo(decimal valorDividir, decimal constanteValidarSolido, decimal constanteValidarLiquido)
        {
            if (!hasInfoAltoEm())
                return false;

            if (isSolidoSemiSolido() && (valorDividir / this.Porcao) >= constanteValidarSolido)
                return true;

            // Reached when the solid test failed; a solid portion under its threshold ends here
            // with false because isLiquido is false.
            return isLiquido() && (valorDividir / this.Porcao) >= constanteValidarLiquido;
        }
        #endregion /InfoAlto
        #endregion
    }
}
