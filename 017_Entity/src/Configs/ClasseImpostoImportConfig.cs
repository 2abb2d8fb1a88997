namespace Entity.Configs
{
    /// <summary>
    /// Tax-class import from a spreadsheet: the field chosen for each of its columns (Coluna0 to Coluna30), per branch.
    /// </summary>
    public class ClasseImpostoImportConfig
    {
        public int CodigoFilial { get; set; }

        public string Coluna0 { get; set; }
        public string Coluna1 { get; set; }
        public string Coluna2 { get; set; }
        public string Coluna3 { get; set; }
        public string Coluna4 { get; set; }
        public string Coluna5 { get; set; }
        public string Coluna6 { get; set; }
        public string Coluna7 { get; set; }
        public string Coluna8 { get; set; }
        public string Coluna9 { get; set; }
        public string Coluna10 { get; set; }
        public string Coluna11 { get; set; }
        public string Coluna12 { get; set; }
        public string Coluna13 { get; set; }
        public string Coluna14 { get; set; }
        public string Coluna15 { get; set; }
        public string Coluna16 { get; set; }
        public string Coluna17 { get; set; }
        public string Coluna18 { get; set; }
        public string Coluna19 { get; set; }
        public string Coluna20 { get; set; }
        public string Coluna21 { get; set; }
        public string Coluna22 { get; set; }
        public string Coluna23 { get; set; }
        public string Coluna24 { get; set; }
        public string Coluna25 { get; set; }
        public string Coluna26 { get; set; }
        public string Coluna27 { get; set; }
        public string Coluna28 { get; set; }
        public string Coluna29 { get; set; }
        public string Coluna30 { get; set; }

        public string TELA = "CLASSEIMPOSTOIMPORT_CONFIG";

        public ClasseImpostoImportConfig()
        {
            CodigoFilial = 0;
            Coluna0 = string.Empty;
            Coluna1 = string.Empty;
            Coluna2 = string.Empty;
            Coluna3 = string.Empty;
            Coluna4 = string.Empty;
            Coluna5 = string.Empty;
            Coluna6 = string.Empty;
            Coluna7 = string.Empty;
            Coluna8 = string.Empty;
            Coluna9 = string.Empty;
            Coluna10 = string.Empty;
            Coluna11 = string.Empty;
            Coluna12 = string.Empty;
            Coluna13 = string.Empty;
            Coluna14 = string.Empty;
            Coluna15 = string.Empty;
            Coluna16 = string.Empty;
            Coluna17 = string.Empty;
            Coluna18 = string.Empty;
            Coluna19 = string.Empty;
            Coluna20 = string.Empty;
            Coluna21 = string.Empty;
            Coluna22 = string.Empty;
            Coluna23 = string.Empty;
            Coluna24 = string.Empty;
            Coluna25 = string.Empty;
            Coluna26 = string.Empty;
            Coluna27 = string.Empty;
            Coluna28 = string.Empty;
            Coluna29 = string.Empty;
            Coluna30 = string.Empty;
        }

        /// <summary>
        /// Configuration key of each column: the property's name.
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
        public string getNomeColuna30() => nameof(Coluna30);
    }
}
