/*
 * A dialog for editing a free-text complement of up to 500 characters, prefilled with the given
 * value. The caller reads strComplemento after the window closes. Confirming copies the box into
 * strComplemento only when the length check passes. Escape or the back button closes without
 * copying, so the constructor's value remains. F12 or the import button appends the stored
 * observation, and a counter shows the length as "n/500".
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;

using Entity;

using Util.Exceptions;
using Util.Extensions;

namespace MibeVio.Comercial.SaidaUIs {
	/// <summary>
	/// Interaction logic for SaidaUI_Complemento.xaml
	/// </summary>
	public partial class SaidaUI_Complemento : IDisposable {

        public string strComplemento { get; set; }
		public string strObservacao { get; set; }

		public void Dispose() {
		}

		public SaidaUI_Complemento(String complemento, String observacao) {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            strComplemento = complemento;
			strObservacao = observacao;

			txtComplemento.EditValue = strComplemento;

			txtComplemento.Focus();
		}

        private void validForm() { 
			// The import at 165 limits only the appended observation, so the combined text can
			// still exceed this limit. For example, 100 characters plus a newline plus a
			// 500-character observation gives more than 500 and is rejected here.
			if (txtComplemento.Text.Length > 500) throw new Exception("Complemento não pode ser superior a 500 caracteres");
        }

        private void confirmForm() { 
			try {
                validForm();

				strComplemento = txtComplemento.Text;

				this.Close();

			} catch (Exception o) {
				bStatus.Content = o.getExceptionMessage();
			}
        }

		private void refreshObservacao() { 
			try {
				if (strObservacao.isEmpty()) throw new ExceptionFP("Produto não tem observação a ser importada");

				// An empty box receives just the observation; a box holding "A" with observation
				// "B" becomes "A", Environment.NewLine, "B".
				txtComplemento.EditValue = (txtComplemento.EditValue?.ToString() + (txtComplemento.getStringValue().isEmpty() ? strObservacao.formatMaxLenght(500) : (Environment.NewLine + strObservacao.formatMaxLenght(500))));

				lblCount.Content = txtComplemento.getStringValue().Length.ToString() + "/500";

				// Hiding the button also blocks F12, because the key handler checks
				// btnImportarObs.IsVisible, so the observation is imported at most once per
				// dialog.
				btnImportarObs.Visibility = Visibility.Collapsed;

			} catch (Exception o) {
				bStatus.setExceptionMessage(o);
			}
		}

		private void txtComplemento_KeyUp(object sender, KeyEventArgs e) {
			lblCount.Content = txtComplemento.getStringValue().Length.ToString() + "/500";
		}

		private void ThemedWindow_KeyDown(object sender, KeyEventArgs e) {
			if (e.Key.Equals(Key.Return)) {
				// Marked handled before confirming so the Enter key goes no further along its
				// route.
				e.Handled = true;
				confirmForm();

			} else if (e.Key.Equals(Key.F12) && btnImportarObs.IsVisible){
				e.Handled = true;
				refreshObservacao();
			}
		}

		private void btnConfirmar_Click(object sender, RoutedEventArgs e) => confirmForm();

		private void btnVoltar_Click(object sender, RoutedEventArgs e) => this.Close();

		private void btnImportarObs_Click(object sender, RoutedEventArgs e) => refreshObservacao();

		private void ThemedWindow_KeyUp(object sender, KeyEventArgs e) {
			Boolean fVal = true;
			if (e.Key.Equals(Key.Escape)) { e.Handled |= fVal; this.Close(); }
		}
	}
}
