using System;
using System.Windows.Media.Imaging;
using Util;
using Util.Extensions;
using Util.Exceptions;
using Entity.Enumerators;
using Util.Enumerators;
using System.Linq;
using System.Collections.Generic;

namespace Entity {
    [Serializable]
    public class Foto {
        public int Id { get; set; }
        public Guid Ide { get; set; }
        public Guid RelacionadoIde { get; set; }
        /// <summary>
        /// Por padrão este campo deve ficar como null; Sendo para ser utilizado somente para calculos. Deve-se usar a funcao getImagem() para ter acesso a imagem correta.
        /// </summary>
        public byte[] Imagem { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool Principal { get; set; }
        public string FotoUrl { get; set; }

        /// <summary>
        /// Usado para relacionar a foto corretamente para tal tabela.
        /// </summary>
        public Guid Tabela__Ide { get; set; }
        /// <summary>
        /// Usado para relacionar a foto corretamente para tal tabela.
        /// </summary>
        public int Tabela { get; set; }

        public long IdNuvemShop { get; set; }

        public bool SaveWeb { get; set; }

        public Foto() {
            Ide = System.Guid.Empty;
            RelacionadoIde = Ide;
            Imagem = new byte[0];
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Aberto.toInt();
            Principal = false;
            FotoUrl = string.Empty;
            Tabela__Ide = System.Guid.Empty;
            Tabela = TipoTabela.NONE.toInt();
            IdNuvemShop = 0;
            SaveWeb = false;
        }

        public byte[] ImagemDownloaded { get; set; }
        public bool FotoAtualizada = false;
        /// <summary>
        /// Retorna o array de bytes da imagem, caso seja tipo url retorna a imagem baixa pela url
        /// </summary>
        /// <returns></returns>
        public byte[] getImagem() {
            // Only the downloaded bytes count for a URL photo; they stay null until
            // getFotoArrayWithException fills them, since the constructor never sets
            // ImagemDownloaded.
            return ((this.isTipoUrl()) ? ImagemDownloaded : Imagem);
        }

        /// <summary>
        /// An empty image yields a blank BitmapImage rather than a conversion of zero bytes.
        /// </summary>
        public BitmapImage ImagemBitmap => (getImagem().isEmpty()) ? new BitmapImage() : getImagem().toBitmapImage();

        public bool isTipoUrl() {
            // A photo counts as a URL photo whenever FotoUrl has text, whatever Imagem holds.
            return FotoUrl.isNotEmpty();
        }
        public bool isNotTipoUrl() => !this.isTipoUrl();

        /// <summary>
        /// Retorna o array de bytes da imagem, caso seja tipo url baixa a imagem pela url
        /// </summary>
        /// <returns></returns>
        public byte[] getFotoArray() {
            // Download failures and empty responses both return an empty array, and the result is
            // not cached in ImagemDownloaded.
            if( this.isTipoUrl() ) {
                try {
                    byte[] imageBytes = Tool.downloadImage(FotoUrl);
                    if( imageBytes.isNotEmpty() )
                        return imageBytes;
                    return new byte[0];
                }
                catch {
                    return new byte[0];
                }
            } else
                return getImagem();
        }

        /// <summary>
        /// Unlike getFotoArray, this stores the download in ImagemDownloaded and throws when it
        /// comes back empty.
        /// </summary>
        public byte[] getFotoArrayWithException() {
            if( this.isTipoUrl() ) {
                ImagemDownloaded = Tool.downloadImage(FotoUrl);
                if( !ImagemDownloaded.isNotEmpty() )
                    throw new ExceptionFP("Url inválida! Por favor, tente novamente ou selecione uma imagem.");
                return ImagemDownloaded;
            } else
                return Imagem;
        }

        /// <summary>
        /// Setting a URL clears both byte arrays so the photo never holds a URL and local bytes at
        /// once.
        /// </summary>
        public void setFotoUrl(string url) {
            this.FotoUrl = url;
            this.Imagem = new byte[0];
            this.ImagemDownloaded = new byte[0];
        }

        /// <summary>
        /// Setting bytes clears the URL, which turns isTipoUrl false.
        /// </summary>
        public void setImagem(byte[] imagem) {
            this.Imagem = imagem;
            this.ImagemDownloaded = new byte[0];
            this.FotoUrl = string.Empty;
        }

        public static void addOrUpdateFoto(List<Foto> fotos, Foto fotoNova) {
            // A deleted photo may arrive with no image or URL; only a live photo without either is
            // rejected.
            if( fotoNova.Imagem.isEmpty() && fotoNova.FotoUrl.isEmpty() && fotoNova.Status.isNotApagado() )
                throw new ExceptionFP("Por favor, selecione uma foto.");

            // Photos are matched by Ide, so every new photo needs a distinct Ide before being
            // added.
            if( !fotos.Any(i => i.Ide.Equals(fotoNova.Ide)) ) {
                // At most one photo stays Principal; others lose the flag and are marked as
                // changed so they are saved again.
                if( fotoNova.Principal )
                    fotos.Where(i => i.Ide.isNotEquals(fotoNova.Ide) && i.Principal).ForEach(i => {
                        i.Principal = false;
                        i.FotoAtualizada = true;
                    });
                fotos.Add(fotoNova);
            } else {
                Foto fotoAtual = fotos.FirstOrDefault(i => i.Ide.Equals(fotoNova.Ide));
                // The existing object in the list is replaced by the new one.
                fotos[fotos.IndexOf(fotoAtual)] = fotoNova;

                if( fotoNova.Principal )
                    fotos.Where(i => i.Ide.isNotEquals(fotoNova.Ide) && i.Principal).ForEach(i => {
                        i.Principal = false;
                        i.FotoAtualizada = true;
                    });
            }
        }

        /// <summary>
        /// Removing only marks the photo as deleted and changed; it stays in the list so the
        /// deletion can be saved.
        /// </summary>
        public static void removerFotoLista(List<Foto> fotos, Foto foto) {
            if( fotos.Any(i => i.Ide.Equals(foto.Ide)) ) {
                fotos.FirstOrDefault(i => i.Ide.Equals(foto.Ide)).Status = Registro.Status.Deletado.toInt();
                fotos.FirstOrDefault(i => i.Ide.Equals(foto.Ide)).FotoAtualizada = true;
            }
        }
    }
}
