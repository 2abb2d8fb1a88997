/*
 * Describes a subclass with an optional photo, plus helpers that turn that photo into WPF layout
 * strings and a BitmapImage. Each helper first checks whether Subclasse_Foto.Foto is non-null and
 * non-empty. The constructor always creates Subclasse_Foto, so those checks only need to cover the
 * byte array. Only Codigo and Nome are marked DataMember, so a DataContractSerializer writes just
 * those two.
 */
using Util;
using Util.Extensions;
using System;
using System.Runtime.Serialization;
using System.Windows.Media.Imaging;
using System.IO;

namespace Entity
{
    [Serializable]
    [DataContract]
    public class Subclasse
    {
        #region Propriedades

        #region Properties

        [DataMember]
        public int Codigo { get; set; }
        [DataMember]
        public String Nome { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public Subclasse_Foto Subclasse_Foto { get; set; }
        public long IdNuvemShop { get; set; }
        public Guid Ide { get; set; }
        public bool SaveWeb { get; set; }
        public int Id { get; set; }

        #endregion

        #endregion

        #region Construtor
        public Subclasse()
        {
            this.Nome = string.Empty;
            this.Codigo = 0;
            this.DataAlteracao = Tool.getDefaultDateTime();
            // Must not be null: every photo getter below reads Subclasse_Foto.Foto directly.
            this.Subclasse_Foto = new Subclasse_Foto();
            this.Status = (int)Util.Enumerators.Registro.Status.Ativo;
            this.IdNuvemShop = 0;
            this.Ide = Guid.Empty;
            this.SaveWeb = false;
            this.Id = 0;
        }

        #endregion

        #region Administração

        /// <summary>
        /// Rrtorna se a sincronização ocorreu com êxito
        /// </summary>
        public bool AlreadySyncedNuvemShop { get; set; }

        #endregion

        #region utils

        /// <summary>
        /// Customização da classificação
        /// </summary>
        public string getHeightClassifNorvaTia
        {
            get
            {
                // With a photo this returns "auto" and the image row returns "*"; without one the
                // two swap, so the text row takes the free space.
                return (this.Subclasse_Foto.Foto != null && this.Subclasse_Foto.Foto.Length > 0) ? "auto" : "*";
            }
        }

        /// <summary>
        /// Customização da classificação
        /// </summary>
        public string getHeightImgClassifNorvaTia
        {
            get
            {
                return (this.Subclasse_Foto.Foto != null && this.Subclasse_Foto.Foto.Length > 0) ? "*" : "auto";
            }
        }

        /// <summary>
        /// Customização da classificação
        /// </summary>
        public string getVisibilityClassifNorvaTiaImg
        {
            get
            {
                // Returns a name of a WPF Visibility value, so the image element is collapsed when
                // there is no photo.
                return (this.Subclasse_Foto.Foto != null && this.Subclasse_Foto.Foto.Length > 0) ? "Visible" : "Collapsed";
            }
        }
        public BitmapImage getBitmap
        {
            get
            {
                // Returns null, not an empty image, when there is no photo; callers binding to
                // this must accept null.
                if (this.Subclasse_Foto.Foto == null || this.Subclasse_Foto.Foto.Length == 0)
                    return null;

                BitmapImage img = new BitmapImage();
                using (MemoryStream ms = new MemoryStream(this.Subclasse_Foto.Foto))
                {
                    ms.Position = 0;
                    img.BeginInit();
                    img.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                    // OnLoad makes EndInit read the whole stream, so the image stays valid after
                    // the using block disposes the MemoryStream.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.UriSource = null;
                    img.StreamSource = ms;
                    img.EndInit();
                }
                // Freezing makes the bitmap read-only, so it can be used from threads other than
                // the one that built it; a new image is decoded on every access.
                img.Freeze();

                return img;
            }
        }

        #endregion
    }
}
