/*
 * Holds print layout settings: margins, horizontal and vertical pitch, width and height, three
 * text sizes, barcode height and module, and the paper type; the constructor fills in defaults.
 */
namespace Entity.Configs {
    public class Etiqueta_MalaDireta_Config {
        #region BIND       
        public int Margem_Superior { get; set; }
        public int Margem_Esquerda { get; set; }
        public int Horizonttal_Pitch { get; set; }
        public int Vertical_Pitch { get; set; }
        public int Largura { get; set; }
        public int Altura { get; set; }

        public float SizeNome { get; set; }
        public float SizeCodigo { get; set; }
        public float SizePreco { get; set; }
        public float AlturaBarCode { get; set; }
        public float ModuleBarCode { get; set; }

        public int TipoPapel { get; set; }
        #endregion
        public string TELA = "ETIQUETA_MALADIRETA";
        public Etiqueta_MalaDireta_Config() {
            // All six position and size values start at zero. Only the text sizes, the barcode
            // values and the paper type get non-zero defaults.
            Margem_Superior = 0;
            Margem_Esquerda = 0;
            Horizonttal_Pitch = 0;
            Vertical_Pitch = 0;
            Largura = 0;
            Altura = 0;
            SizeNome = 9;
            SizeCodigo = 10;
            SizePreco = 12;
            AlturaBarCode = 90;
            ModuleBarCode = 2.9f;
            // The paper type is kept as the enum's int value, so CARTA is stored as 2 and A4 as 1.
            TipoPapel = (int)TIPO_PAPEL.CARTA;
        }
        public enum TIPO_PAPEL {
            A4 = 1,
            CARTA = 2
        }
    }
}
