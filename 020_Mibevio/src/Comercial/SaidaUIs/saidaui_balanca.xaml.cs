/*
 * A modal dialog that reads a weight from the serial scale configured in Impressoras as soon as it
 * is built, shows it in an editable box, and asks for a product code. Enter or the confirm button
 * runs confirmForm. It checks the weight and code through validForm, looks the product up, and
 * closes only when the product exists and is fractionable. When any step fails it resets
 * selProduto to a new Produto and returns focus to the code box. Callers read dcmPeso and
 * selProduto once the window has closed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Editors;

using Entity;

using Util.Exceptions;

using BLL;

namespace MibeVio.Comercial.SaidaUIs {
	public partial class SaidaUI_Balanca : IDisposable {

		/// <summary>
		/// Weight read from the scale when the dialog opens; validForm replaces it with the
		/// weight confirmed in the box.
		/// </summary>
		public decimal dcmPeso = 0;

		/// <summary>
		/// Static, so it is shared by every instance of this dialog and survives after a window
		/// closes.
		/// </summary>
		private static bool bSelectAllRegistrado = false;
		public Produto selProduto = new Produto();

		private delegate void SimpleDelegate();

		public void Dispose() {
		}

		public SaidaUI_Balanca() {
			InitializeComponent();

			dcmPeso = BLL.Toledo.ToledoP05.getPeso(Impressoras.balancaPorta, Impressoras.balancaBaundRate, Impressoras.balancaDataBits, Impressoras.balancaParidade);

			txtPeso.EditValue = dcmPeso;

			txtCodigo.Focus();

			// Registered for every TextEdit in the application, not only this window, and added
			// only once per application run.
			if (!bSelectAllRegistrado) {
				bSelectAllRegistrado = true;
				// SelectAll is queued on the dispatcher, so it runs after the GotFocus handling
				// returns rather than inside it.
				EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) => {
					((TextEdit)s).Dispatcher.BeginInvoke(new SimpleDelegate(((TextEdit)s).SelectAll));
				}));
			}
		}

		private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
			confirmForm();
		}

		private void confirmForm() {
			try {
				validForm();

				selProduto = ProdutoBLL.getAllCodigoForMovimento(txtCodigo.Text);

				// A lookup that finds nothing is detected by an empty Codigo on the returned
				// Produto.
				if (String.IsNullOrEmpty(selProduto.Codigo)) throw new ExceptionFP("Produto não encontrado");

				if (!selProduto.Fracionado) throw new ExceptionFP("Produto não possui fracionamento");

				Close();
			} catch (ExceptionFP o) {
				// Reset so a failed attempt never leaves the product from an earlier lookup for
				// the caller to read.
				selProduto = new Produto();

				bStatus.Content = o.getExceptionMessage();

				txtCodigo.Focus();
			} catch (Exception ex) {
				selProduto = new Produto();

				MessageBox.Show(ex.getExceptionMessage());

				txtCodigo.Focus();
			}
		}

		private void validForm() {

			if (String.IsNullOrEmpty(txtPeso.DisplayText)) throw new ExceptionFP("Peso em branco");

			if (String.IsNullOrEmpty(txtCodigo.Text)) throw new ExceptionFP("Código do produto em branco");

			// This local shadows the field, so the field changes only after every check below has
			// passed.
			decimal dcmPeso = 0;

			if (!decimal.TryParse(txtPeso.DisplayText, out dcmPeso)) throw new ExceptionFP("Erro ao capturar o peso: formato incorreto");

			// The positive-weight check reads the display text through App.getDecimalTextBox, not
			// the value TryParse produced.
			if (App.getDecimalTextBox(txtPeso.DisplayText) <= 0) throw new ExceptionFP("Peso deve ser maior que zero");

			this.dcmPeso = dcmPeso;
		}

		private void btnCancelar_Click(object sender, RoutedEventArgs e) {
			Close();
		}

		private void DXWindow_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key == Key.Return) confirmForm();
			else if (e.Key == Key.Escape) Close();
		}
	}
}
