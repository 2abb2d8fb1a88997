using DevExpress.Xpf.Editors;
using Entity;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Util.Exceptions;

namespace MibeVio.Estoque
{
    /// <summary>
    /// The photos tab of the product register: the list of the product's photos, and the form
    /// that adds, replaces or removes one (an image file or an address), as the movement photo
    /// screen does.
    /// </summary>
    public partial class ProdutoUI
    {
        private void fillListFotos()
        {
            // Removed photos stay in obj.Fotos (their deletion is saved) but leave the view.
            flcImagemLista.ItemsSource = new ObservableCollection<Foto>(obj.Fotos.onlyAtivos());
            flcImagemLista.UpdateLayout();
        }

        /// <summary>
        /// Address photos are downloaded once per product, when the photos tab is first opened.
        /// </summary>
        private void fillOnlyImagemUrl()
        {
            if (loadFotosUrl) return;
            BLL.FotoBLL.fillDownloadImagemUrl(obj.Fotos);
            loadFotosUrl = true;
            fillListFotos();
        }

        private void fillTipoFotoChanged()
        {
            imgProduto.EditValue = null;
            if (rbtFotoImagem.IsChecked.Value)
            {
                llyTxtUrl.Visibility = Visibility.Collapsed;
                txtUrl.EditValue = string.Empty;
            }
            else if (rbtFotoUrl.IsChecked.Value)
                llyTxtUrl.Visibility = Visibility.Visible;
        }

        private void rbtTipoFoto_Click(object sender, RoutedEventArgs e) => fillTipoFotoChanged();

        private void clearFormFoto()
        {
            selFoto = new Foto();
            fotoToDelete = new Foto();
            chkFotoPrincipal.IsChecked = false;
            rbtFotoImagem.IsChecked = true;
            fillTipoFotoChanged();
        }

        private void btnFotoNovo_Click(object sender, RoutedEventArgs e) => clearFormFoto();

        /// <summary>
        /// Images over 2 MB are refused and the editor keeps the previous one.
        /// </summary>
        private void imgProduto_EditValueChanging(object sender, EditValueChangingEventArgs e)
        {
            try
            {
                if (e.NewValue is BitmapImage image && image.StreamSource != null && image.StreamSource.Length > 2000000)
                {
                    e.IsCancel = e.Handled = true;
                    throw new ExceptionFP("Imagem muito grande. O tamanho máximo permitido é 2 MB.");
                }
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnDownloadImagemUrl_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Content = string.Empty;
                selFoto.setFotoUrl(txtUrl.getStringValue());
                imgProduto.EditValue = selFoto.getFotoArrayWithException();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }

        private void btnRemoverImagemUrl_Click(object sender, RoutedEventArgs e)
        {
            fotoToDelete = selFoto;
            Foto.removerFotoLista(obj.Fotos, fotoToDelete);
            clearFormFoto();
            fillListFotos();
        }

        /// <summary>
        /// Adds the photo of the form to the product (or replaces the one being edited); the
        /// product's save writes it.
        /// </summary>
        private void btnFotoOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                obj.Foto__RelacionadoIde = obj.Foto__RelacionadoIde.genGuidIfEmpty();
                selFoto.Ide = selFoto.Ide.genGuidIfEmpty();
                selFoto.RelacionadoIde = obj.Foto__RelacionadoIde;
                selFoto.Tabela__Ide = obj.Ide;
                selFoto.Tabela = (int)Entity.Enumerators.TipoTabela.PRODUTO;
                selFoto.Principal = chkFotoPrincipal.IsChecked == true;

                if (rbtFotoImagem.IsChecked.Value)
                {
                    if (imgProduto.EditValue is byte[] bytes)
                        selFoto.setImagem(bytes);
                    else if (imgProduto.EditValue is BitmapImage bitmap)
                    {
                        var stream = new MemoryStream();
                        var encoder = new JpegBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(bitmap));
                        encoder.Save(stream);
                        selFoto.setImagem(stream.ToArray());
                    }
                }
                else if (rbtFotoUrl.IsChecked.Value)
                    selFoto.FotoUrl = txtUrl.DisplayText;

                selFoto.FotoAtualizada = true;
                Foto.addOrUpdateFoto(obj.Fotos, selFoto);

                clearFormFoto();
                fillListFotos();
            }
            catch (Exception ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
        }
    }
}
