/*
 * Lists, edits and saves the photos of a movement, or shows a product's photos read-only.
 * listFotos is the shared working list. The form's edit (selFoto, the image editor and the URL
 * box) is merged into it by addOrUpdateFoto or taken out by removerFotoLista. fillListFotos then
 * rebuilds the thumbnail panel from the list. Nothing is persisted until saveForm writes the whole
 * list in one transaction. previewFoto holds the image that opens full screen when the editor is
 * clicked.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using WpfKb;
using System.Windows.Media.Imaging;
using System.Collections.ObjectModel;
using System.IO;
using TipoTabela = Entity.Enumerators.TipoTabela;
namespace MibeVio.Comercial.SaidaUIs
{
    public partial class FotoMovimentoUI : ThemedWindow
    {
        #region Fields

        /// <summary>
        /// The photo now loaded in the form. A fresh Foto stands for a new entry that the OK button
        /// adds to the list.
        /// </summary>
        Foto selFoto = new Foto();
        public Movimento movimento;
        List<Foto> listFotos = new List<Foto>();
        /// <summary>
        /// Bitmap passed to FotoFullScreenUI. While it is null, clicking the editor reports an
        /// error instead of opening the viewer.
        /// </summary>
        BitmapImage previewFoto;
        /// <summary>
        /// Set only by the product constructor. Its presence stops the Delete key from removing
        /// photos.
        /// </summary>
        Produto produto;

        #endregion Fields

        #region Constructors

        public FotoMovimentoUI(Movimento movimento)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();

            this.movimento = movimento;

            // Photos are loaded by the movement's Ide, and the URL images are downloaded before
            // the panel is filled.
            listFotos = BLL.FotoBLL.list(movimento.Ide);

            fillTipoFotoChanged();
            fillFotos();
            setInterface();

          
        }

        /// <summary>
        /// Product mode shares the product's Fotos list and hides the editing controls, leaving
        /// browsing and the full-screen view.
        /// </summary>
        public FotoMovimentoUI(Produto produto)
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            this.produto = produto;
            this.listFotos = produto.Fotos;

            this.ribbon.Visibility = Visibility.Collapsed;
            this.llyTxtUrl.Visibility = Visibility.Collapsed;
            this.rbtFotoImagem.Visibility = Visibility.Collapsed;
            this.rbtFotoUrl.Visibility = Visibility.Collapsed;
            this.btnFotoNovo.Visibility = Visibility.Collapsed;
            this.btnFotoOk.Visibility = Visibility.Collapsed;
            this.imgMovimento.ShowMenu = false;

            fillListFotos();


        }

        #endregion Constructors

        #region Methods

        async private void fillFotos()
        {
            try
            {
                // The helper blocks inside Dispatcher.Invoke until the UI thread has run the
                // download, so the panel is filled only after that pass ends.
                await Task.Run(() => fillDownloadImagemNaoBaixada());
                fillListFotos();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        async private void fillDownloadImagemNaoBaixada()
        {
            // The download is marshalled to the UI thread at Background priority, so pending input
            // and rendering run first.
            this.Dispatcher.Invoke(() =>
            {
                BLL.FotoBLL.fillDownloadImagemUrl(listFotos);

            }, System.Windows.Threading.DispatcherPriority.Background);
        }

        private void imgMovimento_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            try
            {

                BitmapImage image = e.NewValue as BitmapImage;
                // Cleared values and values that are not bitmaps, such as the byte arrays that
                // other methods assign, pass through without changing previewFoto.
                if (image == null)
                    return;

                // The limit applies to the source stream length in bytes. A 2,500,000-byte file is
                // rejected, and a 1,900,000-byte file is accepted.
                if (image.StreamSource.Length > 2000000)
                {

                    // Cancelling keeps the previous image in the editor. The throw only carries
                    // the message to the status bar.
                    e.IsCancel = e.Handled = true;
                    throw new ExceptionFP("Imagem muito grande. O tamanho máximo permitido é 2 MB.");
                }
                else
                {
                    previewFoto = image;
                }


            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void fillFotoForEdit()
        {
            // The radio buttons follow the photo's type first, so fillTipoFotoChanged can show or
            // hide the URL box. It also clears the image, so the image and URL must be filled in
            // after it.
            rbtFotoUrl.IsChecked = selFoto.isTipoUrl();
            rbtFotoImagem.IsChecked = selFoto.isNotTipoUrl();

            fillTipoFotoChanged();

            imgMovimento.EditValue = selFoto.getImagem();
            txtUrl.EditValue = selFoto.FotoUrl;
        }

        private void ImageContainer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The thumbnail's Tag holds the photo's Ide. A tag with no match falls back to a new
            // Foto, which means an empty form.
            selFoto = listFotos.FirstOrDefault(i => i.Ide.Equals
            (((Entity.Designer.ImageContainer)sender).Tag.toGuidObject())) ?? new Entity.Foto();

            previewFoto = selFoto.ImagemBitmap;
            this.fillFotoForEdit();

        }

        private void fillListFotos()
        {
            // Only photos that pass onlyAtivos are shown, and listFotos itself is left unchanged.
            ObservableCollection<Foto> masterCollection = new ObservableCollection<Foto>(listFotos.onlyAtivos());
            flcImagemLista.ItemsSource = masterCollection;
            this.flcImagemLista.UpdateLayout();
            this.flcImagemLista.GetMaxSize();
        }

        private void fillTipoFotoChanged()
        {
            // Any change of type clears the image editor, and choosing image mode also empties the
            // URL text.
            imgMovimento.EditValue = null;
            if (rbtFotoImagem.IsChecked.Value)
            {
                llyTxtUrl.Visibility = Visibility.Collapsed;
                txtUrl.EditValue = string.Empty;
            }
            else
                if (rbtFotoUrl.IsChecked.Value)
                llyTxtUrl.Visibility = Visibility.Visible;
        }

        private void rbtTipoFoto_Click(object sender, RoutedEventArgs e)
        {
            fillTipoFotoChanged();
        }

        private void btnDownloadImagemUrl_Click(object sender, RoutedEventArgs e)
        {
            try
            {


                bStatus.resetContent();
                // The URL is stored on selFoto before the download, so the editor bytes and
                // previewFoto come from the same address. If the download throws, the editor keeps
                // its old value.
                selFoto.setFotoUrl(txtUrl.getStringValue());
                imgMovimento.EditValue = selFoto.getFotoArrayWithException();

                previewFoto = selFoto.ImagemDownloaded.toBitmapImage();

            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void clearFormFoto()
        {
            previewFoto = null;
            selFoto = new Foto();
            imgMovimento.EditValue = null;
            imgMovimento.IsEnabled = true;
            txtUrl.EditValue = string.Empty;
            llyTxtUrl.IsEnabled = true;
            // The form is reset to image mode with a new Foto. fillFotoForEdit then lines the
            // radio buttons up with that empty photo.
            rbtFotoImagem.IsChecked = true;
            fillFotoForEdit();

        }

        private void removerFoto()
        {
            try
            {
                // After the removal, the form is reset and the panel is rebuilt so that the
                // thumbnail disappears.
                Foto.removerFotoLista(listFotos, selFoto);

                previewFoto = null;
                clearFormFoto();
                fillListFotos();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void removerFoto_Click(object sender, RoutedEventArgs e)
        {
            removerFoto();
        }

        private void btnFotoNovo_Click(object sender, RoutedEventArgs e)
        {
            clearFormFoto();
        }

        private void btnFotoOk_Click(object sender, RoutedEventArgs e)
        {
            adicionaOrRemoveFoto();
        }

        private void imgFotoItemLista_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            ((Image)sender).Source = new BitmapImage(new Uri(@"/Resources/img/mibevio/naocarregada.bmp", UriKind.Relative));
        }

        private void btnRemoverImagemUrl_Click(object sender, RoutedEventArgs e)
        {
            removerFoto();
        }

        private void adicionaOrRemoveFoto()
        {
            try
            {
                // A new photo gets a Guid the first time it is confirmed, while an edited photo
                // keeps its Ide. The photo is then linked to the Movimento table and to this
                // movement's Ide, which only the movement constructor provides.
                selFoto.Ide = selFoto.Ide.genGuidIfEmpty();
                selFoto.Tabela = (int)TipoTabela.Movimento;
                selFoto.RelacionadoIde = selFoto.Tabela__Ide = movimento.Ide;


                if (rbtFotoImagem.IsChecked.Value)
                {
                    // A byte array is stored as it is. Any other value is cast to BitmapImage and
                    // re-encoded as JPEG bytes.
                    if (imgMovimento.EditValue is byte[])
                        selFoto.setImagem((byte[])imgMovimento.EditValue);
                    else
                    {
                        MemoryStream stream = new MemoryStream();
                        JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create((BitmapImage)imgMovimento.EditValue));
                        encoder.Save(stream);
                        selFoto.setImagem(stream.ToArray());
                    }
                }
                else if (rbtFotoUrl.IsChecked.Value)
                    selFoto.FotoUrl = txtUrl.DisplayText;

                // The photo is flagged as changed before it is merged into the working list.
                selFoto.FotoAtualizada = true;
                Foto.addOrUpdateFoto(listFotos, selFoto);

                clearFormFoto();
                fillListFotos();

            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void saveForm(bool close = false)
        {
            try
            {
                // With an empty list nothing is validated or written, but close still sets
                // DialogResult.
                if (listFotos.Any())
                {
                    // The movement check runs before the write, so a throw here skips the save and
                    // keeps the window open.
                    BLL.MovimentoBLL.validMovimentoEfetivadoOuMesclado(movimento, false);
                    BLL.FotoBLL.saveFotoTransaction(listFotos);


                    bStatus.Content = "Foto gravada com sucesso!";
                }
                if (close)
                    DialogResult = true;
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(true);
        }

        private void biSalvarContinue_ItemClick(object sender, ItemClickEventArgs e)
        {
            saveForm(false);
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao(@"https://ajuda.example/publico/post/gerenciamento-de-fotos/f6f02581-3655-4294-8d91-6ea7a51eb937");
        }

        private void flcImagemLista_ItemsSizeChanged(object sender, ValueChangedEventArgs<System.Windows.Size> e)
        {
            var size = flcImagemLista.MaximizedElementOriginalSize;

            // When the new width is finite, the height is set to NaN so that the maximized item
            // sizes its height by itself. Otherwise the width is released instead.
            if (!double.IsInfinity(e.NewValue.Width))
            {
                size.Height = double.NaN;
            }
            else { size.Width = double.NaN; }
            flcImagemLista.MaximizedElementOriginalSize = size;
        }

        void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 saves and closes, and F3 saves and stays open. Delete is ignored in product mode
            // and while the URL box has focus, so there it edits text.
            if (e.Key.Equals(Key.F2))
                saveForm(true);
            else if (e.Key.Equals(Key.F3))
                saveForm();
            else if (e.Key.Equals(Key.Delete) && produto == null && !txtUrl.IsKeyboardFocusWithin)
                removerFoto();
            else if (e.Key.Equals(Key.Escape))
                Close();

        }

        private void imgMovimento_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                callFotoFull();
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        private void callFotoFull()
        {
            if (previewFoto == null)
                throw new ExceptionFP("Por favor, selecione uma foto.");

            FotoFullScreenUI fotoFullScreenUI = new FotoFullScreenUI(previewFoto) { Owner = this };
            fotoFullScreenUI.ShowDialog();
        }
        void setInterface()
        {
            // The editing controls and the editor's menu are enabled only while
            // movimento.Desefetivado is false.
            this.rbtFotoImagem.IsEnabled = this.rbtFotoUrl.IsEnabled = this.txtUrl.IsEnabled = this.btnFotoNovo.IsEnabled =
         this.btnFotoOk.IsEnabled = this.imgMovimento.ShowMenu = !movimento.Desefetivado;

        }
        #endregion Methods
    }

}
