/*
 * Holds a record with code, name, photo and two external ids, and turns the photo into a WPF image
 * and layout values. Only Codigo and Nome carry DataMember, so DataContract serialization writes
 * just those two. The height, visibility and bitmap properties each check whether Classe_Foto.Foto
 * is null or empty and switch their result on it, and they need Classe_Foto to be non-null, as the
 * constructor sets it.
 */
using System;
using Util;
using Util.Extensions;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.Serialization;

namespace Entity
{
    [Serializable]
    [DataContract]
    public class Classe
    {
        [DataMember]
        public int Codigo { get; set; }
        [DataMember]
        public string Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Classe_Foto Classe_Foto { get; set; }
        public int Status { get; set; }


        public int IdMercos { get; set; }
        public long IdNuvemShop { get; set; }
        public bool SaveWeb { get; set; }

        public Guid Ide { get; set; }
        public int Id { get; set; }


        public Classe()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Classe_Foto = new Classe_Foto();
            Status = 0;
            IdMercos = 0;
            IdNuvemShop = 0;
            SaveWeb = false;
            Id = 0;
        }

        public bool AlreadySyncedNuvemShop { get; set; }

        /// <summary>
        /// With no photo the row height is "*" and the image height "auto"; with a photo the two
        /// swap.
        /// </summary>
        public string getHeightClassifMercGourmet
        {
            get
            {
                return Classe_Foto.Foto == null || Classe_Foto.Foto.Length == 0 ? "*" : "auto";
            }
        }

        public string getHeightImgClassifMercGourmet
        {
            get
            {
                return Classe_Foto.Foto == null || Classe_Foto.Foto.Length == 0 ? "auto" : "*";
            }
        }

        /// <summary>
        /// The image element is collapsed whenever there are no photo bytes.
        /// </summary>
        public string getVisibilityClassifMercGourmetImg
        {
            get
            {
                return Classe_Foto.Foto == null || Classe_Foto.Foto.Length == 0 ? "Collapsed" : "Visible";
            }
        }

        /// <summary>
        /// Returns null when there are no photo bytes; otherwise decodes them into a new frozen
        /// BitmapImage on every read, and bytes that are not an image make EndInit throw.
        /// </summary>
        public BitmapImage getBitmap
        {
            get
            {
                if (Classe_Foto.Foto == null || Classe_Foto.Foto.Length == 0)
                    return null;
                else
                {
                    BitmapImage imagem = new BitmapImage();
                    using (MemoryStream ms = new MemoryStream(Classe_Foto.Foto))
                    {
                        ms.Position = 0;
                        imagem.BeginInit();
                        imagem.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        // OnLoad reads the whole stream during EndInit, which lets the using block
                        // dispose the stream before the image is returned.
                        imagem.CacheOption = BitmapCacheOption.OnLoad;
                        imagem.UriSource = null;
                        imagem.StreamSource = ms;
                        imagem.EndInit();
                    }
                    // Freezing makes the image read-only so it can be used from threads other than
                    // the one that created it.
                    imagem.Freeze();
                    return imagem;
                }
            }
        }
    }
}
