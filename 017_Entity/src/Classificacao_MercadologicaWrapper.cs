/*
 * Feeds one WPF display tile that, depending on Tipo, shows a Classe, Subclasse, Grupo, Familia or
 * a Produto (PRODUTO or FAVORITO). It supplies that tile's name, picture, colours, layout sizes
 * and price text. getFoto chooses the picture bytes by Tipo, and getBitmap and the height and
 * visibility properties all derive from it; showPreco gates the price text, the price row height
 * and the name margin. The Produto__ properties write through to the Produto object, and the
 * constructor creates the nested objects those paths and the photo lookups dereference. Each
 * computed property is worked out again on every read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static Util.Enumerators.Registro;
using Util.Extensions;

namespace Entity {
    [Serializable]
    [DataContract]
    public class Classificacao_MercadologicaWrapper {
        [DataMember]
        public Classificacao_Mercadologica.TIPO Tipo {
            // new TIPO() is the enum's zero value, CLASSE, so a new wrapper shows its Classe until
            // Tipo is set.
            get; set;
        } = new Classificacao_Mercadologica.TIPO();
        [DataMember]
        public Classe Classe {
            get; set;
        }
        public Classe_Foto Classe_Foto {
            get; set;
        }
        [DataMember]
        public Subclasse Subclasse {
            get; set;
        }
        public Subclasse_Foto Subclasse_Foto {
            get; set;
        }
        [DataMember]
        public Grupo Grupo {
            get; set;
        }
        public Grupo_Foto Grupo_Foto {
            get; set;
        }
        [DataMember]
        public Familia Familia {
            get; set;
        }
        /// <summary>
        /// A stored value of its own, not linked to Familia.Ide.
        /// </summary>
        public Guid Familia__Ide {
            get;set;
        }

        public Familia_Foto Familia_Foto {
            get; set;
        }
        [DataMember]
        public Produto Produto {
            get; set;
        }
        public Favorito_Produto Favorito {
            get; set;
        }
        public ProdutoPreco Produto_Preco {
            get; set;
        }
        public Classificacao_Mercadologica ClassificacaoMercadologica {
            get; set;
        }
        public List<Foto> Fotos {
            get; set;
        }

        public Classificacao_MercadologicaWrapper() {
            this.Classe = new Classe();
            this.Classe_Foto = new Classe_Foto();
            this.Subclasse = new Subclasse();
            this.Subclasse_Foto = new Subclasse_Foto();
            this.Grupo = new Grupo();
            this.Grupo_Foto = new Grupo_Foto();
            this.Familia = new Familia();
            this.Familia_Foto = new Familia_Foto();
            this.Produto = new Produto();
            this.Favorito = new Favorito_Produto();
            this.Produto_Preco = new ProdutoPreco();
            this.Fotos = new List<Foto>();
        }

        /// <summary>
        /// Retorna a foto principal não apagada. Caso não haja, retornará uma "nova instância".
        /// </summary>
        public Foto Produto_Foto {
            get {
                // Takes, in list order, the first photo flagged Principal whose Status passes
                // isNotApagado; with none, it returns a new Foto and adds nothing to Fotos.
                Foto photo = this.Fotos.Where(i => i.Principal && i.Status.isNotApagado()).FirstOrDefault() ?? new Foto();
                return photo;
            }
        }

        public Guid Produto_Classificacao__Ide {
            get; set;
        }

        /// <summary>
        /// Passes through to Produto.objClasse; this and the four properties below throw if Produto
        /// is null.
        /// </summary>
        public Classe Produto__Classe {
            get {
                return this.Produto.objClasse;
            }
            set {
                this.Produto.objClasse = value;
            }
        }
        public Subclasse Produto__Subclasse {
            get {
                return this.Produto.objSubclasse;
            }
            set {
                this.Produto.objSubclasse = value;
            }
        }
        public Grupo Produto__Grupo {
            get {
                return this.Produto.objGrupo;
            }
            set {
                this.Produto.objGrupo = value;
            }
        }
        public Familia Produto__Familia {
            get {
                return Produto.objFamilia;
            }
            set {
                this.Produto.objFamilia = value;
            }
        }
        public Marca Produto__Marca {
            get {
                return Produto.objMarca;
            }
            set {
                Produto.objMarca = value;
            }
        }

        /// <summary>
        /// Quando não tem imagem, deve usar "*" em Height para toda a div. Caso tenha imagem, usa "auto".
        /// </summary>
        public String getHeightClassifMercGourmet {
            // A picture counts as present only when getFoto is non-null and non-empty, and for
            // PRODUTO and FAVORITO without a photo getFoto returns an empty array, which counts as
            // absent. This property and the next return opposite values in the same case.
            get => getFoto != null && !getFoto.Length.isZero() ? "auto" : "*";
        }
        
        /// <summary>
        /// Quando não tem imagem, deve usar "auto" em Height para a div com a imagem. Caso tenha imagem, usa "*".
        /// </summary>
        public String getHeightImgClassifMercGourmet {
            get => getFoto != null && !getFoto.Length.isZero() ? "*" : "auto";
        }

        /// <summary>
        /// Reserva um espaço de altura para o campo de Preço: "auto" quando o preço é exibido, "0" caso contrário.
        /// </summary>
        public String getHeightClassifMercGourmetPreco {
            get => showPreco ? "auto":"0";   
        }

        /// <summary>
        /// Exibe o campo de foto somente quando há imagem; caso contrário, oculta-o.
        /// </summary>
        public String getVisibilityClassifMercGourmetImg {
            get => getFoto != null && !getFoto.Length.isZero() ? "Visible" : "Collapsed";  
        }

        /// <summary>
        /// Margin para dar afastamento das bordas do componente onde é exibido o nome da Classificacão. Caso não tenha preço (detectado através de ShowPreco) usa um número maior para centralizar o componente verticalmente. Caso ShowPreco seja true, reduz
        /// os valores de margin para dar mais espaço para o nome da classificação.
        /// </summary>
        public Thickness getMarginClassMercNome {
            get {
                // With a price, the top margin shrinks to 5 and the bottom to 0; without one, both
                // are 10.
                if (showPreco) return new Thickness(1, 5, 1, 0);
                else return new Thickness(1, 10, 1, 10);
            }
        }

        public System.Windows.Media.Brush getBackgroundColor {
            get {
                // Product and favourite tiles use one fixed palette and every other Tipo the
                // other; each read parses the hex string with a new BrushConverter and returns a
                // new brush, and the three brushes below follow the same rule.
                if (Tipo == Classificacao_Mercadologica.TIPO.FAVORITO || Tipo == Classificacao_Mercadologica.TIPO.PRODUTO)
                    return (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");
                else return (SolidColorBrush)new BrushConverter().ConvertFromString("#1b4478");
            }
        }

        public System.Windows.Media.Brush getForegroundColor {
            get {
                if (Tipo == Classificacao_Mercadologica.TIPO.FAVORITO || Tipo == Classificacao_Mercadologica.TIPO.PRODUTO)
                    return (SolidColorBrush)new BrushConverter().ConvertFromString("#4e4d4d");
                else return (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");
            }
        }

        public System.Windows.Media.Brush getBackgroundColorMouseOver {
            get {
                if (Tipo == Classificacao_Mercadologica.TIPO.FAVORITO || Tipo == Classificacao_Mercadologica.TIPO.PRODUTO)
                    return (SolidColorBrush)new BrushConverter().ConvertFromString("#008542");
                else return (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");
            }
        }

        public System.Windows.Media.Brush getForegroundColorMouseOver {
            get {
                if (Tipo == Classificacao_Mercadologica.TIPO.FAVORITO || Tipo == Classificacao_Mercadologica.TIPO.PRODUTO)
                    return (SolidColorBrush)new BrushConverter().ConvertFromString("#ffffff");
                else return (SolidColorBrush)new BrushConverter().ConvertFromString("#4e4d4d");
            }
        }

        public BitmapImage getBitmap {
            get {
                byte[] imageData = getFoto;

                // Verifica se a imagem está nula ou vazia
                if (imageData == null || imageData.Length == 0)
                    return null;
                

                // Converte os bytes em uma imagem WPF
                BitmapImage bitmapImage = new BitmapImage();
                // CacheOption OnLoad makes EndInit read the whole stream, so the MemoryStream can
                // be disposed when the using block ends; Freeze then makes the image read-only, so
                // it can be used across threads.
                using (var stream = new MemoryStream(imageData)) {
                    stream.Position = 0;
                    bitmapImage.BeginInit();
                    bitmapImage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.UriSource = null;
                    bitmapImage.StreamSource = stream;
                    bitmapImage.EndInit();
                }
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        public byte[] getFoto {
            get {
                // Level tiles return their photo object's bytes, or null when that object is null;
                // product tiles fall back to an empty array, and ITEM_KIT, MOVIMENTO_PRODUTO or
                // other values give null.
                if (Tipo == Classificacao_Mercadologica.TIPO.CLASSE) return Classe_Foto?.Foto;
                else if (Tipo == Classificacao_Mercadologica.TIPO.SUBCLASSE) return Subclasse_Foto?.Foto;
                else if (Tipo == Classificacao_Mercadologica.TIPO.GRUPO) return Grupo_Foto?.Foto;
                else if (Tipo == Classificacao_Mercadologica.TIPO.FAMILIA) return Familia_Foto?.Foto;
                else if (Tipo == Classificacao_Mercadologica.TIPO.FAVORITO || Tipo == Classificacao_Mercadologica.TIPO.PRODUTO)
                    return Produto_Foto.getFotoArray() ?? new byte[] {};
                else return null;
            }
        }

        /// <summary>
        /// Serialized as a computed value; the setter discards what it is given, so after
        /// deserialization the name still comes from the nested object that Tipo selects.
        /// </summary>
        [DataMember]
        public String Nome {
            get {
                if (Tipo == Classificacao_Mercadologica.TIPO.CLASSE) return Classe.Nome;
                else if (Tipo == Classificacao_Mercadologica.TIPO.SUBCLASSE) return Subclasse.Nome;
                else if (Tipo == Classificacao_Mercadologica.TIPO.GRUPO) return Grupo.Nome;
                else if (Tipo == Classificacao_Mercadologica.TIPO.FAMILIA) return Familia.Nome;
                else if (Tipo == Classificacao_Mercadologica.TIPO.FAVORITO || Tipo == Classificacao_Mercadologica.TIPO.PRODUTO) return Produto.Nome;
                else return string.Empty;
            }
            set {

            }
        }

        
        public String getPreco {
            get {
                // Formats Produto_Preco.getPreco() with the format from Produto.getMaskValor,
                // prefixed by "R$ "; when showPreco is false it returns an empty string.
                return showPreco ?  "R$ "+Produto_Preco.getPreco().ToString(Produto.getMaskValor): string.Empty;

            }
        }

        /// <summary>
        /// Like Nome, it is serialized from Produto_Preco.getPreco() and ignores assignment.
        /// </summary>
        [DataMember]
        public Decimal produtoPreco__Preco {
            get {
                return Produto_Preco.getPreco();
            }
            set {

            }
        }

        /// <summary>
        /// Campo booélano usado para controlar a exibição do campo Preco nas Classificacoes Mercadológicas dos produtos em listaConfigCM (busca no banco)
        /// </summary>
        public bool showPreco {
            // All four conditions must hold, and && stops at the first false one. The first reads
            // Login.get.Gourmet, so this touches the session for every Tipo. A zero Preco, a
            // product that isNotCombinadoOuKit rejects, or a level tile hides the price; that also
            // sets the price row height to "0" and the wider name margin.
            get => Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles
                && Produto_Preco.Preco.isNotZero() 
                && this.Produto.isNotCombinadoOuKit() && (this.Tipo.Equals(Classificacao_Mercadologica.TIPO.FAVORITO) || this.Tipo.Equals(Classificacao_Mercadologica.TIPO.PRODUTO));
        }
    }
}
