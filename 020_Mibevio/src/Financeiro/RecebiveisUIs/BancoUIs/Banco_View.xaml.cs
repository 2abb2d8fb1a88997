/*
 * Lists Banco records in a paged grid inside the main window and starts creating, editing and
 * deleting them. updateLinq checks the view permission, copies the name filter into a static field
 * and binds a new infinite source whose static FetchRows reads that field one page at a time. New
 * and edit open a BancoUI window. Delete checks permission and cheque use, asks for confirmation,
 * logs, removes the row and reloads. Errors go to the parent window's status bar, and Home
 * navigates to one of two views chosen at construction.
 */
using System;
using System.Collections.Generic;
using Entity;
using Util.Extensions;

namespace MibeVio.Financeiro.RecebiveisUIs.BancoUIs {
  public partial class Banco_View : System.Windows.Controls.UserControl {
    /// <summary>
    /// Parent window, used for its status bar and for its document frame when navigating home.
    /// </summary>
    Principal winPai;
    /// <summary>
    /// Chooses the Home target: true returns to Recebiveis_View, false to ContaBancariaView.
    /// </summary>
    bool origRecebiveis;
        
    private DevExpress.Data.Linq.LinqInstantFeedbackSource linq  = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
    /// <summary>
    /// The source the grid is bound to; updateLinq disposes it when replacing it, and disposeSource
    /// disposes it when the view unloads.
    /// </summary>
    private DevExpress.Xpf.Data.InfiniteSource currentSource;

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    public Banco_View(Principal p, bool origemRecebiveis) {
      App.valCurrentUserActive(Entity.Login.@get.TipoSerial);
      this.InitializeComponent();
      this.winPai                           = p;
      this.origRecebiveis                   = origemRecebiveis;

      // strNome is static and so shared with any other instance; updateLinq overwrites it from the
      // search box right after this.
      strNome                               = string.Empty;

      updateLinq();
    }
    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    static string       strNome {get; set;}
    public void updateLinq() {
      try {
        // If this check throws, the catch reports the message on the parent window and the grid
        // keeps its previous source.
        BLL.PermissionValidatorBLL.valPermissaoNegativa(Entity.Tela.NaoPermiteVisualizarBanco, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

        strNome                       = this.txtSearch_Nome.getStringValue();
        // From here the loading panel is switched on and off by the grid's AsyncOperationStarted
        // and AsyncOperationCompleted handlers.
        this.gridControl.ShowLoadingPanel  = false;

        //comando para buscar o banco de dados
        DevExpress.Xpf.Data.InfiniteSource source       = new DevExpress.Xpf.Data.InfiniteSource();
        source.ElementType                              = typeof(Entity.Banco);
        // A single Unloaded handler disposes the current source when the view unloads; each
        // refresh disposes the previous source.
        this.Unloaded                                   -= disposeSource;
        this.Unloaded                                   += disposeSource;
        source.FetchRows                                += delegate(object o, DevExpress.Xpf.Data.FetchRowsEventArgs e) {
                                                                                                                            DevExpress.Xpf.Data.FetchRowsResult fetchRowsResult = FetchRows(e);
                                                                                                                            e.Result            = fetchRowsResult.Rows;
                                                                                                                            e.HasMoreRows       = fetchRowsResult.HasMoreRows;
                                                                                                                          };
        this.gridControl.ItemsSource          = source;
        // The old source is disposed only after the grid is bound to the new one.
        this.currentSource?.Dispose();
        this.currentSource                    = source;
      } catch (Exception ex) {
        this.gridControl.ShowLoadingPanel     = false;
        this.winPai.bResult.Content           = ex.getExceptionMessage();
      }
    }
    private void disposeSource(object sender, System.Windows.RoutedEventArgs e) {
      this.currentSource?.Dispose();
      this.currentSource = null;
    }
    /// <summary>
    /// Returns one page of at most User.Linhas rows starting at e.Skip. A page exactly Linhas long
    /// tells the grid more rows may follow, so with Linhas 100 a list of 100 rows costs one extra,
    /// empty fetch.
    /// </summary>
    static DevExpress.Xpf.Data.FetchRowsResult FetchRows(DevExpress.Xpf.Data.FetchRowsEventArgs e) {
      List<Entity.Banco> bancos     = BLL.BancoBLL.list(strNome, e.getOrderBy(""), e.Skip, Entity.Login.@get.User.Linhas);
      return new DevExpress.Xpf.Data.FetchRowsResult(bancos.ToArray(), bancos.Count.Equals(Entity.Login.@get.User.Linhas));
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void biNew_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
      try {
        // BancoUI's constructor runs the user and Gravar permission checks, and any exception from
        // them is shown here.
        BancoUI janela               = new BancoUI();
        janela.Show();
      } catch (Exception ex) {
        this.winPai.bResult.Content   = ex.getExceptionMessage();
      }
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void callEdit() {
      try {
        Entity.Extensions.validSelectedRow(this.tableView1.Grid);

        var codigo                    = this.gridControl.getValueFromRow<int>(tableView1, nameof(Entity.Banco.Codigo), -1);
        // The record is reloaded from BancoBLL by code rather than taken from the grid row, and
        // the edit window opens without blocking this view.
        var selectedItemEntityObject  = BLL.BancoBLL.get(codigo);
        BancoUI janela                = new BancoUI(selectedItemEntityObject);
        janela.Show();
      } catch (Exception ex) {
        this.winPai.bResult.Content   = ex.getExceptionMessage();
      }
    }
    private void biEdit_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
      this.callEdit();
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void gridControl_AsyncOperationCompleted(object sender, System.Windows.RoutedEventArgs e) {
      this.gridControl.ShowLoadingPanel      = false;
    }
    private void gridControl_AsyncOperationStarted(object sender, System.Windows.RoutedEventArgs e) {
      this.gridControl.ShowLoadingPanel  = true;
    }

    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void gridControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
      this.callEdit();
    }
    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void biDelete_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
      try {
        // If the selection check throws, the catch reports it and nothing else runs.
        Entity.Extensions.validSelectedRow(this.tableView1.Grid);
        this.winPai.bResult.Content         = string.Empty;

        BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Banco, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
        //valida se existem pagamentos com cheque utilizando este banco.
        if (BLL.Financeiro_ContaBLL.existeFinanceiroContaByCheque(this.gridControl.getValueFromRow<int>(tableView1, nameof(Entity.Banco.Codigo), -1))) {
          var result = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(System.Windows.Window.GetWindow(this), $"{this.gridControl.getValueFromRow<int>(tableView1, nameof(Entity.Banco.Codigo), -1)} - {this.gridControl.getValueFromRow<string>(tableView1, nameof(Entity.Banco.Nome), -1)}", "Existem pagamentos com cheque utilizando este banco. Não foi possível excluir.", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand, System.Windows.MessageBoxResult.None, System.Windows.MessageBoxOptions.None);

        } else {
          // The box text is the row's code and name, with the question as its caption.
          var result = DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(System.Windows.Window.GetWindow(this), $"{this.gridControl.getValueFromRow<int>(tableView1, nameof(Entity.Banco.Codigo), -1)} - {this.gridControl.getValueFromRow<string>(tableView1, nameof(Entity.Banco.Nome), -1)}", "Tem certeza que deseja remover o item?", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.None, System.Windows.MessageBoxOptions.None);
          if (result.Equals(System.Windows.MessageBoxResult.OK)) {
            // Permission is checked again after the confirmation, just before logging and
            // deleting.
            BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Banco, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
            BLL.LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.Banco.logApagou(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide")), Entity.Tela.Banco);
            // Deletion goes by the row's Ide value, not by Codigo, and updateLinq then reloads the
            // grid with the current filter.
            BLL.BancoBLL.del(this.gridControl.getIdeFromSelectedItemAndValidateRow("Ide"));
            updateLinq();
          }
        }

      } catch (Exception ex) {
        this.winPai.bResult.Content   = ex.getExceptionMessage();
      }
    }
    //--------------------------------------------------------------------
    //--------------------------------------------------------------------
    private void txtSearch_Nome_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
      // Enter in the name box reruns the search, like the Buscar button.
      if (e.Key.Equals(System.Windows.Input.Key.Return)) this.updateLinq();
    }
    private void btnBuscar_Click(object sender, System.Windows.RoutedEventArgs e) {
      this.updateLinq();
    }
    private void biHome_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) {
      if (this.origRecebiveis) this.winPai.documentFrame.Navigate(new Recebiveis_View(this.winPai));
      else                     this.winPai.documentFrame.Navigate(new MibeVio.Financeiro.ContaBancariaUIs.ContaBancariaView(this.winPai));
    }
  }
}
