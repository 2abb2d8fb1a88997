/*
 * Shows a search dialog for Banco records that pages results into a grid and hands back the chosen
 * record through bancoSelecionado. callBuscar stores the search text in a static field, builds a
 * new infinite source whose static FetchRows reads that field page by page, and binds it to the
 * grid. Picking a row by double click, Enter or the select button reloads the record by code and
 * hides the window. The caller can then read the result before disposing, which closes the window.
 */
using System;
using System.Collections.Generic;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.RecebiveisUIs.BancoUIs {
  public partial class BancoUISearch: IDisposable {
    /// <summary>
    /// Static so the static FetchRows can read it; every instance of the dialog shares this value,
    /// and the latest search wins.
    /// </summary>
    private static string searchCriterio {get; set;}
    public Entity.Banco bancoSelecionado {get; private set;}
    private DevExpress.Xpf.Data.InfiniteSource infiniteSource;
    public BancoUISearch(string filtro) {
      DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Entity.Login.@get.User.getTheme());
      this.InitializeComponent();
      // Disposes whichever source is current when the window unloads; callBuscar disposes the ones
      // it replaces.
      this.Unloaded                     += delegate { this.infiniteSource?.Dispose(); };
      this.txtBuscar.EditValue          = filtro;
      // Starts as an empty Banco, so a caller that gets no selection still receives a non-null
      // object.
      this.bancoSelecionado             = new Entity.Banco();
      
      if (filtro.isNotEmpty()) {
        callBuscar();
        this.gridControl.Focus();
      } else {
        // Deferred to ContextIdle so focus and selection are applied after the window has finished
        // loading.
        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(delegate {
          this.txtBuscar.focusAndSelectAll();
        }));
      }

      //esc = fecha
      PreviewKeyDown += new System.Windows.Input.KeyEventHandler(HandleEsc);
    }
    void HandleEsc(object sender, System.Windows.Input.KeyEventArgs e) {
      if (e.Key.Equals(System.Windows.Input.Key.Escape)) {
        // Escape hides rather than closes, leaving bancoSelecionado readable by the caller.
        this.Hide();
      }
    }
    public void Dispose() {
      this.Close();
    }

    private void callBuscar() {
      this.bStatus.Content                  = String.Empty;
      searchCriterio                        = this.txtBuscar.getStringValue();

      //comando para buscar o banco de dados
      DevExpress.Xpf.Data.InfiniteSource source       = new DevExpress.Xpf.Data.InfiniteSource();
      source.ElementType                              = typeof(Entity.Banco);
      source.FetchRows                                += delegate(object o, DevExpress.Xpf.Data.FetchRowsEventArgs e) {
                                                                                                                          DevExpress.Xpf.Data.FetchRowsResult fetchRowsResult = FetchRows(e);
                                                                                                                          e.Result = fetchRowsResult.Rows;
                                                                                                                          e.HasMoreRows = fetchRowsResult.HasMoreRows;
                                                                                                                        };
      this.gridControl.ItemsSource          = source;
      this.infiniteSource?.Dispose();
      this.infiniteSource                   = source;

      // Runs at Loaded priority so the grid can report its visible rows before the first one is
      // selected.
      Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(delegate { 
        if (this.gridControl.VisibleRowCount.isGreaterThanZero()) Entity.Extensions.selectFirstItem(this.gridControl);
      }));
    }
    /// <summary>
    /// Fetches one page of User.Linhas rows from e.Skip, and a full page reports that more rows may
    /// follow. With Linhas 50, a 50-row page triggers a fetch at Skip 50, while a 37-row page ends
    /// the list.
    /// </summary>
    static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e) {
      List<Entity.Banco> bancos     = BLL.BancoBLL.list(searchCriterio, e.getOrderBy(""), e.Skip, Entity.Login.@get.User.Linhas);
      return new DevExpress.Xpf.Data.FetchRowsResult(bancos.ToArray(), bancos.Count.Equals(Entity.Login.@get.User.Linhas));
    }

    private void btnBuscar_Click(object sender, System.Windows.RoutedEventArgs e) {
      this.callBuscar();
    }
    private void selectedRowDataGrid() {
      try {
        Entity.Extensions.validSelectedRow(this.tableView1.Grid);
        int     codigo              = this.gridControl.getValueFromRow<int>(tableView1, nameof(Entity.Banco.Codigo), -1);
        // A code of zero leaves the earlier bancoSelecionado in place, yet the window still hides.
        if (codigo.isNotZero()) bancoSelecionado = BLL.BancoBLL.get(codigo);
        this.Hide();
      } catch (Exception ex) {
        this.bStatus.Content = ex.getExceptionMessage();
      }
    }

    private void txtBuscar_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
      if (e.Key.Equals(System.Windows.Input.Key.Return)) callBuscar();
    }

    private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      this.selectedRowDataGrid();
    }

    private void gridControl_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
      if (e.Key.Equals(System.Windows.Input.Key.Return)) this.selectedRowDataGrid();
    }

    private void btnFechar_Click(object sender, System.Windows.RoutedEventArgs e) {
      this.Close();
    }

    private void btnSelecoinar_Click(object sender, System.Windows.RoutedEventArgs e) { 
      this.selectedRowDataGrid();
    }
  }
}
