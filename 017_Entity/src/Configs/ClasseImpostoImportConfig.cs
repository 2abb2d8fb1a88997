/*
 * Holds, for one branch, the field the user picked for each CSV column of the tax class import,
 * for 31 columns numbered 0 to 30. Each ColunaN property is paired with a getter that returns its
 * name as text. That name is the key of the column's row, so the property names and the stored
 * keys are one and the same.
 */
namespace Entity.Configs
{
    /// <summary>
    /// The column mapping of the tax class import from a CSV file: ColunaN holds the field chosen
    /// for the file's column N (the grid names its columns coluna0, coluna1, ...). Each is kept as
    /// a Configuracao row of the branch under TELA, keyed by getNomeColunaN.
    /// </summary>
    public class ClasseImpostoImportConfig
    {
        /// <summary>
        /// A plain instance field, not a constant. ProdutoImportConfig uses the same ColunaN key
        /// names, so this value is what keeps the two mappings' rows apart.
        /// </summary>
        public string TELA = "CLASSEIMPOSTOIMPORT_CONFIG";

        /// <summary>
        /// The branch these columns belong to; it stays 0 until it is set.
        /// </summary>
        public int CodigoFilial { get; set; }

        /// <summary>
        /// Every column starts as an empty string, so a fresh mapping holds no nulls and a column
        /// nothing was assigned to reads as empty text.
        /// </summary>
        public string Coluna0 { get; set; } = string.Empty;
        public string Coluna1 { get; set; } = string.Empty;
        public string Coluna2 { get; set; } = string.Empty;
        public string Coluna3 { get; set; } = string.Empty;
        public string Coluna4 { get; set; } = string.Empty;
        public string Coluna5 { get; set; } = string.Empty;
        public string Coluna6 { get; set; } = string.Empty;
        public string Coluna7 { get; set; } = string.Empty;
        public string Coluna8 { get; set; } = string.Empty;
        public string Coluna9 { get; set; } = string.Empty;
        public string Coluna10 { get; set; } = string.Empty;
        public string Coluna11 { get; set; } = string.Empty;
        public string Coluna12 { get; set; } = string.Empty;
        public string Coluna13 { get; set; } = string.Empty;
        public string Coluna14 { get; set; } = string.Empty;
        public string Coluna15 { get; set; } = string.Empty;
        public string Coluna16 { get; set; } = string.Empty;
        public string Coluna17 { get; set; } = string.Empty;
        public string Coluna18 { get; set; } = string.Empty;
        public string Coluna19 { get; set; } = string.Empty;
        public string Coluna20 { get; set; } = string.Empty;
        public string Coluna21 { get; set; } = string.Empty;
        public string Coluna22 { get; set; } = string.Empty;
        public string Coluna23 { get; set; } = string.Empty;
        public string Coluna24 { get; set; } = string.Empty;
        public string Coluna25 { get; set; } = string.Empty;
        public string Coluna26 { get; set; } = string.Empty;
        public string Coluna27 { get; set; } = string.Empty;
        public string Coluna28 { get; set; } = string.Empty;
        public string Coluna29 { get; set; } = string.Empty;
        /// <summary>
        /// Coluna30 is the highest index here; a file column past it has no property to hold its
        /// field.
        /// </summary>
        public string Coluna30 { get; set; } = string.Empty;

        /// <summary>
        /// nameof gives the property name at compile time (here "Coluna0"), so the key follows a
        /// rename of the property, and rows already stored under the old name would then no longer
        /// be found.
        /// </summary>
        public string getNomeColuna0() => nameof(Coluna0);
        public string getNomeColuna1() => nameof(Coluna1);
        public string getNomeColuna2() => nameof(Coluna2);
        public string getNomeColuna3() => nameof(Coluna3);
        public string getNomeColuna4() => nameof(Coluna4);
        public string getNomeColuna5() => nameof(Coluna5);
        public string getNomeColuna6() => nameof(Coluna6);
        public string getNomeColuna7() => nameof(Coluna7);
        public string getNomeColuna8() => nameof(Coluna8);
        public string getNomeColuna9() => nameof(Coluna9);
        public string getNomeColuna10() => nameof(Coluna10);
        public string getNomeColuna11() => nameof(Coluna11);
        public string getNomeColuna12() => nameof(Coluna12);
        public string getNomeColuna13() => nameof(Coluna13);
        public string getNomeColuna14() => nameof(Coluna14);
        public string getNomeColuna15() => nameof(Coluna15);
        public string getNomeColuna16() => nameof(Coluna16);
        public string getNomeColuna17() => nameof(Coluna17);
        public string getNomeColuna18() => nameof(Coluna18);
        public string getNomeColuna19() => nameof(Coluna19);
        public string getNomeColuna20() => nameof(Coluna20);
        public string getNomeColuna21() => nameof(Coluna21);
        public string getNomeColuna22() => nameof(Coluna22);
        public string getNomeColuna23() => nameof(Coluna23);
        public string getNomeColuna24() => nameof(Coluna24);
        public string getNomeColuna25() => nameof(Coluna25);
        public string getNomeColuna26() => nameof(Coluna26);
        public string getNomeColuna27() => nameof(Coluna27);
        public string getNomeColuna28() => nameof(Coluna28);
        public string getNomeColuna29() => nameof(Coluna29);
        /// <summary>
        /// The getters end at 30, one for each property above; a new column needs both a property
        /// and its getter.
        /// </summary>
        public string getNomeColuna30() => nameof(Coluna30);
    }
}
