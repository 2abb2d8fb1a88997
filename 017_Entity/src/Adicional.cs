/*
 * Describes an extra item offered with a product, with its settings and the values a WPF tile
 * binds to display it. The extra's own product (ProdutoAdicional) supplies the photo and the table
 * price. Tipo says whether the extra is charged. Tipo and the logged-in Gourmet settings together
 * decide whether a price is shown, and that choice drives the tile's row heights and margins.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.Serialization;
using Util;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    [DataContract]
    public class Adicional
    {
        /// <summary>
        /// Several names share one value, so once a value is stored in the int Tipo field an alias
        /// such as Incremento cannot be told apart from COM. Only the number survives.
        /// </summary>
        public enum TIPO_ADICIONAL { [Description("Com/Sem")] COM_SEM = 0, [Description("Com")] COM = 1, [Description("Sem")] SEM = 2,
            // The names callers also use for these values.
            [Description("Com/Sem")] Normal = COM_SEM,
            // The iFood sync sends the extras the iFood import writes as COM; the sales report with
            // add-ons keeps the plain lines (0) and the charged extras, not the removed ones (SEM).
            [Description("Com")] Obrigatório = COM,
            [Description("Com/Sem")] Desconto = COM_SEM,
            [Description("Com")] Incremento = COM,
            /// <summary>
            /// QTDE and SELECAO lie outside 0–2, so isTipoCom and isTipoComSem both return false
            /// for them, and showPreco treats them as not SEM.
            /// </summary>
            [Description("QTDE")] QTDE = 1002,
            [Description("SELECAO")] SELECAO = 1004,
            // The names the PDV's extras screens use: a plain extra is charged (Com), a combined one
            // asks whether it is charged (Com/Sem).
            [Description("Com")] ADICIONAL = COM,
            [Description("Com/Sem")] COMBINADO = COM_SEM,
            [Description("Com/Sem")] PERGUNTAR = COM_SEM,
            [Description("Com")] COBRAR = COM,
            [Description("Sem")] NAO_COBRAR = SEM }
        /// <summary>
        /// Normal, MIX, Produto and PRODUTO all equal ADICIONAL (0), and Kit equals KIT (1).
        /// TipoAdc stores the int.
        /// </summary>
        public enum MODELO_ADICIONAL { [Description("Adicional")] ADICIONAL = 0, [Description("Kit")] KIT = 1,
            // The names callers also use for these values.
            [Description("Adicional")] Normal = ADICIONAL,
            [Description("Kit")] Kit = KIT,
            [Description("Adicional")] MIX = ADICIONAL,
            [Description("Adicional")] Produto = ADICIONAL,
    [System.ComponentModel.Description("Adicional")] PRODUTO = ADICIONAL }

        public Guid Ide { get; set; }
        /// <summary>
        /// These flat properties read and write through the nested objects, so ProdutoAdicional,
        /// Produto and ClassificacaoMercadologica must be non-null. The constructor creates all
        /// three.
        /// </summary>
        public string Adicional__Codigo { get => ProdutoAdicional.Codigo; set => ProdutoAdicional.Codigo = value; }
        public Guid Adicional__Ide { get => ProdutoAdicional.Ide; set => ProdutoAdicional.Ide = value; }

        [DataMember]
        public Produto ProdutoAdicional { get; set; }

        [DataMember]
        public bool SolicitarObservacao { get; set; }

        [DataMember]
        public bool SolicitarQtde { get; set; }

        [DataMember]
        public int Ordem { get; set; }

        [DataMember]
        public int Tipo { get; set; }

        public int Id { get; set; }

        public string Produto__Codigo { get => Produto.Codigo; set => Produto.Codigo = value; }
        public Guid Produto__Ide { get => Produto.Ide; set => Produto.Ide = value; }
        public Produto Produto { get; set; }

        public Guid ClassificacaoMercadologica__Ide { get => ClassificacaoMercadologica.Ide; set => ClassificacaoMercadologica.Ide = value; }
        public Classificacao_Mercadologica ClassificacaoMercadologica { get; set; }

        public int TipoAdc { get; set; }
        public int QtdeMin { get; set; }
        public int QtdeMax { get; set; }
        public decimal Valor { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        public bool AutoIncluir { get; set; }
        public bool PermiteRemover { get; set; }

        public bool SaveWeb { get; set; }

        public Adicional()
        {
            Ide = Guid.Empty;
            ProdutoAdicional = new Produto();
            SolicitarObservacao = false;
            SolicitarQtde = false;
            Ordem = 0;
            Tipo = 0;

            Produto = new Produto();
            ClassificacaoMercadologica = new Classificacao_Mercadologica();
            TipoAdc = (int)MODELO_ADICIONAL.ADICIONAL;
            QtdeMin = QtdeMax = 0;
            Valor = 0;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = (int)Registro.Status.Atual;
            AutoIncluir = false;
            PermiteRemover = false;
            SaveWeb = false;
        }

        public Foto AdicionalFoto { get; set; }

        /// <summary>
        /// The three photo-dependent values switch together. With no photo bytes, the name row
        /// takes the remaining space (*) and the image row is sized to content and collapsed. With
        /// a photo, the image row takes the space instead.
        /// </summary>
        public string getHeightClassifMercGourmet => (getFoto == null || getFoto.Length.isZero()) ? "*" : "auto";
        public string getHeightImgClassifMercGourmet => (getFoto == null || getFoto.Length.isZero()) ? "auto" : "*";
        public string getVisibilitytImage => (getFoto == null || getFoto.Length.isZero()) ? "Collapsed" : "Visible";

        /// <summary>
        /// When no price is shown, the price row shrinks to height 0 and the name gets margins of
        /// 10 above and below instead of 5 and 0.
        /// </summary>
        public string getHeightClassifMercGourmetPreco => showPreco ? "auto" : "0";
        public Thickness getMarginClassMercNome => showPreco ? new Thickness(1, 5, 1, 0) : new Thickness(1, 10, 1, 10);
        /// <summary>
        /// Each read parses the hex string and returns a new brush.
        /// </summary>
        public Brush getBackgroundColor => (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");
        public Brush getForegroundColor => (SolidColorBrush)new BrushConverter().ConvertFromString("#4e4d4d");
        public Brush getBackgroundColorMouseOver => (SolidColorBrush)new BrushConverter().ConvertFromString("#008542");
        public Brush getForegroundColorMouseOver => (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");

        public BitmapImage getBitmap
        {
            get
            {
                // The photo bytes are decoded again on every read. A missing or empty array gives
                // null, so no image is shown.
                var array = getFoto;
                if (array == null || array.Length == 0)
                    return null;

                var img = new BitmapImage();
                using (var ms = new System.IO.MemoryStream(array))
                {
                    ms.Position = 0;
                    img.BeginInit();
                    img.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    // OnLoad reads the whole stream during EndInit, which lets the MemoryStream be
                    // disposed when the using block ends.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.UriSource = null;
                    img.StreamSource = ms;
                    img.EndInit();
                }

                // Freezing makes the image immutable, so it can be used from threads other than
                // the one that built it.
                img.Freeze();
                return img;
            }
        }

        /// <summary>
        /// Null when the extra's product has no main photo.
        /// </summary>
        public Byte[] getFoto => ProdutoAdicional.FotoPrincipal?.Imagem;

        public bool isTipoComSem() => Tipo.Equals((int)TIPO_ADICIONAL.COM_SEM);
        public bool isTipoCom() => Tipo.Equals((int)TIPO_ADICIONAL.COM);
        public string getStringTipo => ((TIPO_ADICIONAL)Tipo).toStringDescription();

        /// <summary>
        /// Returns the formatted price from the Gourmet default price table, or an empty string
        /// when showPreco is false.
        /// </summary>
        [DataMember]
        public string getPreco
        {
            get
            {
                if (showPreco is false)
                    return string.Empty;

                return ProdutoAdicional.getPrecoTabela(Login.get.Gourmet.TabelaPadraoObj, true).ToString(Produto.getMaskValor);

            }
            // Incoming values are discarded, so after deserialization the getter recomputes the
            // price from the current login.
            set
            {

            }
        }

        /// <summary>
        /// All four conditions must hold: Gourmet mode, the show-prices setting, a non-zero table
        /// price, and a type other than SEM. Evaluation stops at the first false condition, so the
        /// price lookup runs only when the first two pass. Example: a COM extra priced 5.00 shows
        /// its price, while the same extra as SEM does not.
        /// </summary>
        public bool showPreco => Login.get.isGourmet() && Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles && ProdutoAdicional.getPrecoTabela(Login.get.Gourmet.TabelaPadraoObj, true).isNotZero() && Tipo.isNotEquals((int)TIPO_ADICIONAL.SEM);
    }
}
