/*
 * Describes one configurable field: its name, whether it must be filled, its data type and an
 * ApiPlacas type, and turns the data type into editor settings. Tipo holds a CAMPO_TIPO number as
 * text, so every helper converts it back with toInt and compares it with an enum member. getMask,
 * getMaskType and getPlaceHolder together give the pattern, DevExpress mask kind and placeholder
 * for one editor, so a new type needs a matching branch in all three.
 */
using Entity.Enumerators;
using System;
using Util.Extensions;

namespace Entity
{
    public class CampoConfigOs
    {
        public string CampoNome { get; set; }
        public bool CampoObrigatorio { get; set; }
        public string Tipo { get; set; }
        /// <summary>
        /// Holds the number of an ApiPlacasEnumerator member; a new instance starts at None.
        /// </summary>
        public int ApiPlacasTipo { get; set; }

        public CampoConfigOs()
        {
            CampoNome = string.Empty;
            CampoObrigatorio = false;
            // Tipo is the enum number written as text, so a new field starts as "1" (STRING), for
            // which the mask helpers give no pattern and MaskType.None.
            Tipo = CAMPO_TIPO.STRING.toInt().ToString();
            ApiPlacasTipo = Entity.Enumerators.ApiPlacasEnumerators.ApiPlacasEnumerator.None.toInt();
        }

        /// <summary>
        /// An alias member takes the number of the member it names, so INTEIRO equals INT, DATA
        /// equals DATE, and both DATA_E_HORA and DATAHORA equal DATE_TIME; helpers that test the
        /// primary members therefore match the aliases too.
        /// </summary>
        public enum CAMPO_TIPO
        {
            // The names callers also use for these values.
            [System.ComponentModel.Description("Número inteiro")]
            INTEIRO = INT,
            [System.ComponentModel.Description("Data")]
            DATA = DATE,
            [System.ComponentModel.Description("Data e hora")]
            DATA_E_HORA = DATE_TIME,
            [System.ComponentModel.Description("Texto")] STRING = 1,
            [System.ComponentModel.Description("Número inteiro")] INT = 2,
            [System.ComponentModel.Description("Número decimal")] DECIMAL = 3,
            [System.ComponentModel.Description("Data")] DATE = 4,
            [System.ComponentModel.Description("Data e hora")] DATE_TIME = 5,

            [System.ComponentModel.Description("Data e hora")] DATAHORA = DATE_TIME
        }

        /// <summary>
        /// Returns "n0" for whole numbers, "n2" for two decimal places and day/month/year patterns
        /// for the date types; STRING and any number outside the enum give an empty string.
        /// </summary>
        public string getMask()
        {
            if (Tipo.toInt().Equals(CAMPO_TIPO.INT.toInt()))
                return "n0";
            if (Tipo.toInt().Equals(CAMPO_TIPO.DECIMAL.toInt()))
                return "n2";
            else if (Tipo.toInt().Equals(CAMPO_TIPO.DATE.toInt()))
                return "dd/MM/yyyy";
            else if (Tipo.toInt().Equals(CAMPO_TIPO.DATE_TIME.toInt()))
                return "dd/MM/yyyy HH:mm:ss";
            else
                return "";
        }

        /// <summary>
        /// Kept in step with getMask: Numeric for INT and DECIMAL, DateTime for DATE and DATE_TIME,
        /// None for everything else.
        /// </summary>
        public DevExpress.Xpf.Editors.MaskType getMaskType()
        {
            if (Tipo.toInt().Equals(CAMPO_TIPO.INT.toInt()))
                return DevExpress.Xpf.Editors.MaskType.Numeric;
            if (Tipo.toInt().Equals(CAMPO_TIPO.DECIMAL.toInt()))
                return DevExpress.Xpf.Editors.MaskType.Numeric;
            else if (Tipo.toInt().Equals(CAMPO_TIPO.DATE.toInt()))
                return DevExpress.Xpf.Editors.MaskType.DateTime;
            else if (Tipo.toInt().Equals(CAMPO_TIPO.DATE_TIME.toInt()))
                return DevExpress.Xpf.Editors.MaskType.DateTime;
            else
                return DevExpress.Xpf.Editors.MaskType.None;
        }

        /// <summary>
        /// Date masks mark unfilled positions with '_'; numeric and text editors use a space.
        /// </summary>
        public char getPlaceHolder()
        {
            if (Tipo.toInt().Equals(CAMPO_TIPO.INT.toInt()))
                return ' ';
            if (Tipo.toInt().Equals(CAMPO_TIPO.DECIMAL.toInt()))
                return ' ';
            else if (Tipo.toInt().Equals(CAMPO_TIPO.DATE.toInt()))
                return '_';
            else if (Tipo.toInt().Equals(CAMPO_TIPO.DATE_TIME.toInt()))
                return '_';
            else
                return ' ';
        }

        /// <summary>
        /// For a Tipo holding a number from 1 to 5, exactly one of these five checks is true; other
        /// numbers make all of them false.
        /// </summary>
        public bool tipoIsString() => Tipo.toInt().Equals(CAMPO_TIPO.STRING.toInt());
        public bool tipoIsInt() => Tipo.toInt().Equals(CAMPO_TIPO.INT.toInt());
        public bool tipoIsDecimal() => Tipo.toInt().Equals(CAMPO_TIPO.DECIMAL.toInt());
        public bool tipoIsDate() => Tipo.toInt().Equals(CAMPO_TIPO.DATE.toInt());
        public bool tipoIsDateTime() => Tipo.toInt().Equals(CAMPO_TIPO.DATE_TIME.toInt());

    }
}
