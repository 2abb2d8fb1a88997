/*
 * Product group with code, name, sync fields and an attached photo. Read-only getters turn whether
 * the photo bytes are empty into XAML-style layout values and a frozen WPF `BitmapImage`.
 */
using System;
using System.Windows.Media.Imaging;
using Util.Extensions;
using System.Runtime.Serialization;
using Util;

namespace Entity
{
    /// <summary>
    /// Only `Codigo` and `Nome` carry `[DataMember]`, so the data-contract format holds just those
    /// two.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Grupo
    {
        /// <summary>
        /// Validation and delete-blocking messages shown to the user. They are in Portuguese, like
        /// the rest of the entity.
        /// </summary>
        public const String EXCEPTION_CODIGO_EMPTY = "Código é obrigatório.";
        public const String EXCEPTION_NOME_EMPTY = "Nome é obrigatório.";
        public const String EXCEPTION_PRODUTO_RELACIONADO = "Não é possível apagar o Grupo, pois existe produto relacionado";
        public const String EXCEPTION_CLASSIFICACAO_MERCADOLOGICA_RELACIONADA = "Não é possível apagar o grupo, pois existe classificação mercadológica relacionada.";

        [DataMember]
        public int Codigo { get; set; }

        [DataMember]
        public String Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Grupo_Foto Grupo_Foto { get; set; }
        public int Status { get; set; }
        public Int64 IdNuvemShop { get; set; }
        public Guid Ide { get; set; }
        public Boolean SaveWeb { get; set; }
        public int Id { get; set; }

        public Grupo()
        {
            Codigo = 0;
            Nome = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Grupo_Foto = new Grupo_Foto();
            Status = 0;
            IdNuvemShop = 0;
            Ide = Guid.Empty;
            SaveWeb = false;
            Id = 0;
        }

        public Boolean AlreadySyncedNuvemShop { get; set; }

        /// <summary>
        /// The three layout getters share one test: a null or zero-length `Foto` means no image.
        /// Without an image, the text row takes "*", the image row "auto", and the image is
        /// "Collapsed". With an image, each value is reversed.
        /// </summary>
        public String getHeightClassifMercGourmet
        {
            get
            {
                return (Grupo_Foto.Foto == null || Grupo_Foto.Foto.Length == 0) ? "*" : "auto";
            }
        }

        public String getHeightImgClassifMercGourmet
        {
            get
            {
                return (Grupo_Foto.Foto == null || Grupo_Foto.Foto.Length == 0) ? "auto" : "*";
            }
        }

        public String getVisibilityClassifMercGourmetImg
        {
            get
            {
                return (Grupo_Foto.Foto == null || Grupo_Foto.Foto.Length == 0) ? "Collapsed" : "Visible";
            }
        }

        /// <summary>
        /// Each read decodes a new bitmap from the stored bytes, and null is returned when there is
        /// no image.
        /// </summary>
        public BitmapImage getBitmap
        {
            get
            {
                if (Grupo_Foto.Foto == null || Grupo_Foto.Foto.Length == 0)
                    return null;
                else
                {
                    BitmapImage bitmap;
                    using (var mem = new System.IO.MemoryStream(Grupo_Foto.Foto))
                    {
                        mem.Position = 0;

                        bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        bitmap.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        // `OnLoad` makes `EndInit` read the whole stream immediately. That is what
                        // allows the `MemoryStream` to be disposed when the using block ends.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.UriSource = null;
                        bitmap.StreamSource = mem;
                        bitmap.EndInit();
                    }

                    // Freezing makes the bitmap immutable, so it can be used from threads other
                    // than the one that built it.
                    bitmap.Freeze();

                    return bitmap;
                }
            }
        }
    }
}
