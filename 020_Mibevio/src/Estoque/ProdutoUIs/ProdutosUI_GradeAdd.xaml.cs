/*
 * Lets the user pick sizes (Tamanho) and colours (Cor) from two grids and add or edit them inline.
 * The constructor loads every Tamanho and Cor into the grids, and then validVisibility removes
 * editing where the user lacks write permission. An inline edit passes through InitNewRow, which
 * assigns the next code, then ValidateCell, which checks fields and commits stored rows at once.
 * ValidateRow then checks for a duplicate code and saves, and RowUpdated refreshes the grid and
 * clears the lock. The isLocked flags are shared by the focus, update and Escape handlers. Confirm
 * turns the selected rows into entities in the public lists and closes the window.
 */
using BLL;
using DevExpress.Xpf.Data;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using static Entity.Extensions;
using static Util.Extensions.IntExtension;
using static Util.Extensions.ObjectExtension;
using static Util.Extensions.StringExtension;
using Util.Extensions;

namespace MibeVio.Estoque.ProdutoUIs {
	public partial class ProdutosUI_GradeAdd : DevExpress.Xpf.Core.ThemedWindow {

		/// <summary>
		/// Filled only by btnConfirmar_Click, with entities fetched again by code. The lists stay
		/// empty when the window closes any other way.
		/// </summary>
		public List<Tamanho> listTamSelected = new List<Tamanho>();
		public List<Cor> listCorSelected = new List<Cor>();

		/// <summary>
		/// These are the grids' backing lists. They are reloaded after the separate dialog creates
		/// an entry, and ValidateRow checks code clashes against them.
		/// </summary>
		private List<Tamanho> listAllTamanho = new List<Tamanho>();
		private List<Cor> listAllCor = new List<Cor>();

		/// <summary>
		/// Holds the row object last read by InitNewRow or ShowingEditor.
		/// </summary>
		private Cor newCor = new Cor();
		private Tamanho newTamanho = new Tamanho();

		/// <summary>
		/// Set once focus on the new-item row has started a new row, so the focus handler calls
		/// AddNewRow only once. RowUpdated or Escape clears it.
		/// </summary>
		private bool isLockedGridCor = false;
		private bool isLockedGridTamanho = false;

		/// <summary>
		/// Field names used as column keys in both grids, so each grid needs columns with these
		/// names.
		/// </summary>
		private string columnNome = "Nome";
		private string columnCodigo = "Codigo";

		public ProdutosUI_GradeAdd() {
			InitializeComponent();
			// The grids start with the full, unpaged lists. updateLinqCor and updateLinqTamanho
			// can later swap them for paged sources.
			gridControlTamanho.ItemsSource = listAllTamanho = TamanhoBLL.list(string.Empty);
			gridControlCor.ItemsSource = listAllCor = CorBLL.list(string.Empty);
			validVisibility();
			DataContext = this;
		}
		/// <summary>
		/// For each screen without write permission, the matching grid loses its new-item row and
		/// register button, and its Codigo and Nome columns become read-only.
		/// </summary>
		private void validVisibility() {
			if(!PermissionValidatorBLL.valPermissaoBool(Tela.Cor, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar)) {
				tableView1Cor.NewItemRowPosition = DevExpress.Xpf.Grid.NewItemRowPosition.None;
				btnCadastrarCor.Visibility = Visibility.Collapsed;
				DevExpress.Xpf.Grid.GridColumn nomeCor = (DevExpress.Xpf.Grid.GridColumn) gridControlCor.Columns[columnNome];
				// The chained assignment sets AllowEditing to False on both the Codigo and the
				// Nome column.
				gridControlCor.Columns[columnCodigo].AllowEditing = 
				nomeCor.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
			}
			if(!PermissionValidatorBLL.valPermissaoBool(Tela.Tamanho, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar)) {
				tableViewTamanho.NewItemRowPosition = DevExpress.Xpf.Grid.NewItemRowPosition.None;
				btnCadastrarTamanho.Visibility = Visibility.Collapsed;
				DevExpress.Xpf.Grid.GridColumn nomeTamanho = (DevExpress.Xpf.Grid.GridColumn)gridControlTamanho.Columns[columnNome];
				gridControlTamanho.Columns[columnCodigo].AllowEditing = 
				nomeTamanho.AllowEditing = DevExpress.Utils.DefaultBoolean.False;
			}
		}

		/// <summary>
		/// Parses each selected row's first-column display text as a code and fetches the entity
		/// again by that code, so the lists hold fresh objects rather than the grid items. With
		/// nothing selected, the lists stay empty and the window still closes.
		/// </summary>
		private void btnConfirmar_Click(object sender, RoutedEventArgs e) {
			foreach(int rowHandle in tableViewTamanho.Grid.GetSelectedRowHandles()) {
				int codTamanho = gridControlTamanho.GetCellDisplayText(rowHandle, tableViewTamanho.Grid.Columns[0]).toInt();
				Tamanho tamanho = TamanhoBLL.get(codTamanho);
				listTamSelected.Add(tamanho);
			}
			foreach(int rowHandle in tableView1Cor.Grid.GetSelectedRowHandles()) {
				int codCor = gridControlCor.GetCellDisplayText(rowHandle, tableView1Cor.Grid.Columns[0]).toInt();
				Cor cor = CorBLL.get(codCor);
				listCorSelected.Add(cor);
			}
			Close();
		}

		private void btnVoltar_Click(object sender, RoutedEventArgs e) {
			Close();
		}
		#region Cor

		public void updateLinqCor() {
			try {
				// Replaces the full list with an InfiniteSource that fetches pages on demand. The
				// source is disposed when the window unloads.
				InfiniteSource source = new InfiniteSource();
				source.ElementType = typeof(Cor);
				Unloaded += (o, e) => { source.Dispose(); };  
				source.FetchRows += delegate (object o, FetchRowsEventArgs e) {
					var result = FetchRowsCor(e);
					e.Result = result.Rows;
					e.HasMoreRows = result.HasMoreRows;
				};
				gridControlCor.ItemsSource = source;
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}
		/// <summary>
		/// Fetches one page of Login.get.User.Linhas rows at offset e.Skip, in the grid's current
		/// sort order. A full page means more rows may follow. With 50 per page, a first fetch of
		/// 50 reports more, and a next fetch of 12 ends paging. If exactly 50 rows exist, the
		/// second fetch returns 0 and ends it.
		/// </summary>
		static FetchRowsResult FetchRowsCor(FetchRowsEventArgs e) {
			var res = CorBLL.list(string.Empty, order_by: e.getOrderBy(), skip: e.Skip, take: Login.get.User.Linhas);
			object[] lines = res.ToArray();
			return new FetchRowsResult(lines, res.Count == Login.get.User.Linhas);
		}
		private void btnCadastrarCor_Click(object sender, RoutedEventArgs e) {
			try {
				bStatus.resetContent();
				CorUI corUI = new CorUI();
				corUI.ShowDialog();
				// The grid is reloaded only when the dialog reports a created colour, so
				// cancelling the dialog leaves the grid unchanged.
				if(corUI.corCreated != null) gridControlCor.ItemsSource = listAllCor = CorBLL.list(string.Empty);
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void tableView1Cor_InitNewRow(object sender, DevExpress.Xpf.Grid.InitNewRowEventArgs e) {
			try {
				// Pre-fills the new row's Codigo cell with CorBLL's next code, which lets
				// ShowingEditor open editors on that row.
				newCor = tableView1Cor.toObjectFromRowIndex<Cor>(e.RowHandle);
				tableView1Cor.Grid.SetCellValue(e.RowHandle, tableView1Cor.Grid.Columns[columnCodigo], CorBLL.nextCodigo());
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void tableView1Cor_ValidateCell(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e) {
			DevExpress.Xpf.Grid.TableView tableView = sender as DevExpress.Xpf.Grid.TableView;
			try {
				bStatus.resetContent();
				// Nome must be non-null and non-empty, and Codigo must convert to a non-zero
				// number. A failed check cancels the whole row edit, shows the message and
				// refreshes the grid.
				if(e.Column.Equals(tableView.Grid.Columns[columnNome]) && (e.Value == null || e.Value.toString().isEmpty())) throw new ExceptionFP("Nome é obrigatório.");
				else if(e.Column.Equals(tableView.Grid.Columns[columnCodigo]) && e.Value.toInt().isZero()) throw new ExceptionFP("O código da cor é inválido");
				// Cells of rows other than the new-item row are committed on every valid edit. The
				// new-item row is left to commit when the row is finished.
				if(!e.RowHandle.Equals(DevExpress.Xpf.Grid.GridControl.NewItemRowHandle)) tableView.CommitEditing();
			} catch (Exception ex) {
				tableView.CancelRowEdit();
				bStatus.Content = ex.getExceptionMessage();
				tableView1Cor.Grid.RefreshData();
			}
		}

		private void tableView1Cor_ValidateRow(object sender, DevExpress.Xpf.Grid.GridRowValidationEventArgs e) {
			try {
				Cor cor = tableView1Cor.toObjectFromRowIndex<Cor>(e.RowHandle);
				// A clash counts only against loaded rows with a set change date, that is, rows
				// already stored. The row being edited is skipped, so it does not match itself.
				if(listAllCor.Any(i => !ReferenceEquals(i, cor) && i.Codigo.Equals(cor.Codigo) && i.DataAlteracao.isNotDefaultDate())) 
					throw new ExceptionFP("Código duplicado.");
				// A zero code gets the next free code before saving. A failure from the clash
				// check or from the save cancels the row edit and shows the message.
				if(cor.Codigo.isZero()) cor.Codigo = CorBLL.nextCodigo();
				CorBLL.save(cor);
			} catch (Exception ex) { 
				tableView1Cor.CancelRowEdit();
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void tableView1Cor_FocusedRowHandleChanged(object sender, DevExpress.Xpf.Grid.FocusedRowHandleChangedEventArgs e) {
			DevExpress.Xpf.Grid.TableView tableView = sender as DevExpress.Xpf.Grid.TableView;
			// Entering the new-item row starts a new row once and disables the register button
			// while it is open. Focusing any other row enables the button again.
			if(!isLockedGridCor && tableView.FocusedRowHandle.Equals(DevExpress.Xpf.Grid.GridControl.NewItemRowHandle)) {
				isLockedGridCor = true;
				tableView.AddNewRow();
				btnCadastrarCor.IsEnabled = false;
			} else btnCadastrarCor.IsEnabled = true;
		}

		private void tableView1Cor_RowUpdated(object sender, DevExpress.Xpf.Grid.RowEventArgs e) {
			DevExpress.Xpf.Grid.TableView tableView = sender as DevExpress.Xpf.Grid.TableView;
			// Refreshes the grid after a row update and clears the lock, so the next visit to the
			// new-item row starts another row.
			tableView.Grid.RefreshData();
			isLockedGridCor = false;
		}

		private void tableView1Cor_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e) {
			try {
				newCor = tableView1Cor.toObjectFromRowIndex<Cor>(e.RowHandle);
				// Editors are refused for rows with no object or with a zero code. Only rows that
				// got a code from InitNewRow or from storage can be edited.
				if(newCor == null || newCor.Codigo.isZero()) e.Cancel = true;
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void gridControlCor_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
			DevExpress.Xpf.Grid.GridControl control = (DevExpress.Xpf.Grid.GridControl)sender;
			// Escape drops the current edit, moves focus off every row and clears the lock, so
			// returning to the new-item row starts a fresh one.
			if(e.Key.Equals(Key.Escape)) {
				control.View.CancelRowEdit();
				control.View.FocusedRowHandle = DevExpress.Xpf.Grid.GridControl.InvalidRowHandle;
				e.Handled = true;
				isLockedGridCor = false;
			}
		}

		#endregion

		#region Tamanho

		/// <summary>
		/// Mirrors the Cor handlers for the size grid, with its own lock flag, backing list and
		/// TamanhoBLL calls.
		/// </summary>
		public void updateLinqTamanho() {
			try {
				InfiniteSource source = new InfiniteSource();
				source.ElementType = typeof(Tamanho);
				Unloaded += (o, e) => { source.Dispose(); };
				source.FetchRows += delegate (object o, FetchRowsEventArgs e) {
					var result = FetchRowsTamanho(e);
					e.Result = result.Rows;
					e.HasMoreRows = result.HasMoreRows;
				};
				gridControlTamanho.ItemsSource = source;
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}
		/// <summary>
		/// Same paging rule as FetchRowsCor: a page of exactly Login.get.User.Linhas rows reports
		/// that more may follow.
		/// </summary>
		static FetchRowsResult FetchRowsTamanho(FetchRowsEventArgs e) {
			var res = TamanhoBLL.list(string.Empty, order_by: e.getOrderBy(), skip: e.Skip, take: Login.get.User.Linhas);
			object[] lines = res.ToArray();
			return new FetchRowsResult(lines, res.Count == Login.get.User.Linhas);
		}
		private void btnCadastrarTamanho_Click(object sender, RoutedEventArgs e) {
			try {
				bStatus.resetContent();
				TamanhoUI tamanhoUI = new TamanhoUI();
				tamanhoUI.ShowDialog();
				// Reloads the grid only when the dialog reports a created size.
				if(tamanhoUI.tamanhoCreated != null) gridControlTamanho.ItemsSource = listAllTamanho = TamanhoBLL.list(string.Empty);
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void tableViewTamanho_InitNewRow(object sender, DevExpress.Xpf.Grid.InitNewRowEventArgs e) {
			try {
				newTamanho = tableViewTamanho.toObjectFromRowIndex<Tamanho>(e.RowHandle);
				// Pre-fills Codigo with TamanhoBLL's next code so the new row passes
				// ShowingEditor.
				tableViewTamanho.Grid.SetCellValue(e.RowHandle, tableViewTamanho.Grid.Columns[columnCodigo], TamanhoBLL.nextCodigo());
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void tableViewTamanho_ValidateCell(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e) {
			DevExpress.Xpf.Grid.TableView tableView = sender as DevExpress.Xpf.Grid.TableView;
			try {
				bStatus.resetContent();
				if(e.Column.Equals(tableView.Grid.Columns[columnNome]) && (e.Value == null || e.Value.toString().isEmpty())) throw new ExceptionFP("Nome é obrigatório");
				else if(e.Column.Equals(tableView.Grid.Columns[columnCodigo]) && e.Value.toInt().isZero()) throw new ExceptionFP("O código do tamanho é inválido");
				// As with colours, rows other than the new-item row commit on every valid cell.
				if(!e.RowHandle.Equals(DevExpress.Xpf.Grid.GridControl.NewItemRowHandle)) tableView.CommitEditing();
			} catch (Exception ex) {
				tableView.CancelRowEdit();
				bStatus.Content = ex.getExceptionMessage();
				tableViewTamanho.Grid.RefreshData();
			}
		}

		private void tableViewTamanho_ValidateRow(object sender, DevExpress.Xpf.Grid.GridRowValidationEventArgs e) {
			try {
				Tamanho tamanho = tableViewTamanho.toObjectFromRowIndex<Tamanho>(e.RowHandle);
				// Same clash rule as for colours: the code counts only against stored rows,
				// skipping the edited row itself.
				if(listAllTamanho.Any(i => !ReferenceEquals(i, tamanho) && i.Codigo.Equals(tamanho.Codigo) && i.DataAlteracao.isNotDefaultDate())) 
					throw new ExceptionFP("Código duplicado.");
				if(tamanho.Codigo.isZero()) tamanho.Codigo = TamanhoBLL.nextCodigo();
				TamanhoBLL.save(tamanho);
			} catch (Exception ex) {
				tableViewTamanho.CancelRowEdit();
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void tableViewTamanho_FocusedRowHandleChanged(object sender, DevExpress.Xpf.Grid.FocusedRowHandleChangedEventArgs e) {
			DevExpress.Xpf.Grid.TableView tableView = sender as DevExpress.Xpf.Grid.TableView;
			// The lock keeps AddNewRow to one call until RowUpdated or Escape clears it.
			if(!isLockedGridTamanho && tableView.FocusedRowHandle.Equals(DevExpress.Xpf.Grid.GridControl.NewItemRowHandle)) {
				isLockedGridTamanho = true;
				tableView.AddNewRow();
				btnCadastrarTamanho.IsEnabled = false;
			} else btnCadastrarTamanho.IsEnabled = true;
		}

		private void tableViewTamanho_RowUpdated(object sender, DevExpress.Xpf.Grid.RowEventArgs e) {
			DevExpress.Xpf.Grid.TableView tableView = sender as DevExpress.Xpf.Grid.TableView;
			tableView.Grid.RefreshData();
			isLockedGridTamanho = false;
		}

		private void tableViewTamanho_ShowingEditor(object sender, DevExpress.Xpf.Grid.ShowingEditorEventArgs e) {
			try {
				newTamanho = tableViewTamanho.toObjectFromRowIndex<Tamanho>(e.RowHandle);
				// A zero code or a missing row object cancels the editor.
				if(newTamanho == null || newTamanho.Codigo.isZero()) e.Cancel = true;
			} catch (Exception ex) {
				bStatus.Content = ex.getExceptionMessage();
			}
		}

		private void gridControlTamanho_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
			DevExpress.Xpf.Grid.GridControl control = (DevExpress.Xpf.Grid.GridControl)sender;
			if(e.Key.Equals(Key.Escape)) {
				control.View.CancelRowEdit();
				control.View.FocusedRowHandle = DevExpress.Xpf.Grid.GridControl.InvalidRowHandle;
				e.Handled = true;
				// Clearing the lock here lets the next focus on the new-item row start a new size.
				isLockedGridTamanho = false;
			}
		}

		#endregion
	}
}
