/*
 * Describes a product family with its code, name, sync identifiers and a single photo, plus the
 * messages used when a deletion is refused. Familia_Foto carries the photo bytes, and its
 * constructor starts them as an empty array, so a family without a photo has length zero rather
 * than null. Derived properties read those bytes to pick layout strings and to build a frozen
 * bitmap for display.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;
using System.Runtime.Serialization;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    [DataContract]
    public class Familia
    {
        #region EXCEPTION MESSAGES
        public const string EXCEPTION_PRODUTO_RELACIONADO = "Não é possível apagar a Família, pois existe produto relacionado";
        public const string EXCEPTION_CLASSIFICACAO_MERCADOLOGICA_RELACIONADA = "Não é possível apagar a família, pois existe classificação mercadológica relacionada.";
        #endregion

        /// <summary>
        /// Mantémos o Código para ser usado na Library.
        /// </summary>
        [DataMember]
        public int Codigo { get; set; }
        
        [DataMember]
        public string Nome { get; set; }
        
        /// <summary>
        /// With DataContract on the class, a data-contract serializer writes only the DataMember
        /// members, here Codigo and Nome; this and the later properties are left out.
        /// </summary>
        public DateTime DataAlteracao { get; set; }

        /// <summary>
        /// Deprecado, mas mantido caso seja utilizado.
        /// Aqui estão dois métodos diferentes para identificar se o registro está desativado por completo (apagado),
        /// apenas ativado ou apenas desativado.
        /// </summary>
        public int Status { get; set; }

        /// <remarks>Uma família tem apenas uma foto</remarks>
        public Familia_Foto Familia_Foto { get; set; }

        public long IdNuvemShop { get; set; }
        public Guid Ide { get; set; }

        public bool SaveWeb { get; set; }

        //mantido no front-end para insert no banco
        public int Id { get; set; }

        #region CONSTRUTORES
        public Familia() : base()
        {
            Codigo = 0;
            Nome = String.Empty;
            DataAlteracao = Util.Tool.getDefaultDateTime();

            // The getters below read Familia_Foto.Foto without checking Familia_Foto itself, so
            // they rely on this instance being present.
            Familia_Foto = new Familia_Foto();

            Status = 0;
            IdNuvemShop = 0;
            Ide = Guid.Empty;

            SaveWeb = false;

            Id = 0;
        }
        #endregion

        public bool AlreadySyncedNuvemShop { get; set; }

        #region PROPRIEDADES ClassifMercGourmet
        /// <summary>
        /// With photo bytes the row sizes to content ("auto") and the image takes the rest ("*");
        /// with null or zero bytes the two values swap.
        /// </summary>
        public string getHeightClassifMercGourmet
        {
            get
            {
                if (Familia_Foto.Foto != null && Familia_Foto.Foto.Length > 0)
                    return "auto";
                return "*";
            }
        }

        public string getHeightImgClassifMercGourmet
        {
            get
            {
                if (Familia_Foto.Foto != null && Familia_Foto.Foto.Length > 0)
                    return "*";
                return "auto";
            }
        }

        public string getVisibilityClassifMercGourmetImg
        {
            get
            {
                if (Familia_Foto.Foto != null && Familia_Foto.Foto.Length > 0)
                    return "Visible";
                return "Collapsed";
            }
        }

        /// <summary>
        /// SOMENTE FRONT-END!
        /// </summary>
        public BitmapImage getBitmap
        {
            get
            {
                // Null and empty arrays are treated alike, and both give no image.
                if (Familia_Foto.Foto == null || Familia_Foto.Foto.Length == 0)
                    return null;

                BitmapImage bitmap = new BitmapImage();

                using (MemoryStream mStream = new MemoryStream(Familia_Foto.Foto))
                {
                    mStream.Position = 0;
                    bitmap.BeginInit();
                    bitmap.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    // OnLoad reads the whole stream during EndInit, so the bitmap keeps its pixels
                    // after the using block disposes the stream.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    bitmap.UriSource = null;
                    bitmap.StreamSource = mStream;
                    bitmap.EndInit();
                }

                // Freezing makes the bitmap read-only, so it can be used from threads other than
                // the one that built it.
                bitmap.Freeze();

                return bitmap;
            }
        }
        #endregion
    }

    [Serializable]
    public class Familia_Foto
    {
        public int CodigoFamilia { get; set; }

        public byte[] Foto { get; set; }

        #region CONSTRUTORES
        public Familia_Foto()
        {
            CodigoFamilia = 0;
            // Starts empty rather than null, so a new family counts as having no photo.
            Foto = new byte[0];
        }
        #endregion
    }
}
