/*
 * Lists permission groups in a DevExpress grid fed by a LinqInstantFeedbackSource, filtered by the
 * name typed in txtSearch_Nome, and hosts the ribbon actions to create, edit, copy or delete a
 * group. updateLinq checks the view permission, stores the search text in strNome and builds a new
 * feedback source. The source's GetQueryable handler runs the query with that stored text and
 * keeps an ormDataContext in e.Tag until DismissQueryable disposes it. Edit, copy and delete first
 * require exactly one selected row and read the group's Ide from it. Messages go to the bResult
 * status bar of the Principal window passed in.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Entity;
using Entity.Enumerators;
using DevExpress.Xpf.Grid;
using Util;
using DevExpress.Xpf.Bars;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports;
using DevExpress.Xpf.Ribbon;
using Util.Exceptions;
using BLL;
using DevExpress.Xpf.WindowsUI;
using Util.CustomClasses;

namespace MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs
{
    public partial class Permissao_Grupo_View : System.Windows.Controls.UserControl
    {

        Funcionario_View winFunc;
        Principal winPai;
        /// <summary>
        /// Filter text captured by updateLinq; GetQueryable reads this field rather than the text
        /// box, so the query uses the text as it stood when the search ran.
        /// </summary>
        string strNome;
        public Permissao_Grupo_View(Funcionario_View fv, Principal p)
        {
            App.valCurrentUserActive(Login.get.TipoSerial);
            InitializeComponent();


            /***Faz herdar valores da janela que chamou***/
            this.winFunc = fv;
            this.winPai = p;
            this.strNome = string.Empty;
            // The grid is loaded here at once; the Loaded handler below reloads only after the
            // Unloaded handler has cleared ItemsSource, as when the control leaves the visual tree
            // and is shown again.
            updateLinq();
            this.Unloaded += (s, e) => { IDisposable src = this.gridControl.ItemsSource as IDisposable; this.gridControl.ItemsSource = null; src?.Dispose(); };
            this.Loaded += (s, e) => { if (this.gridControl.ItemsSource == null) updateLinq(); };

        }

        /// <summary>
        /// Throws ExceptionFP unless exactly one row is selected: zero rows give "Selecione um
        /// registro.", two or more give "Selecione apenas um registro".
        /// </summary>
        private void validSelectedRow()
        {
            if (tblGruposPermissoes.Grid.GetSelectedRowHandles().Length == 0)
                throw new ExceptionFP("Selecione um registro.");

            if (tblGruposPermissoes.Grid.GetSelectedRowHandles().Length > 1)
                throw new ExceptionFP("Selecione apenas um registro");
        }


        private void callNew()
        {
            try
            {
                setStatusBar(String.Empty);
                // Show is non-modal and returns at once, so the grid keeps its current rows until
                // updateLinq runs again, for example through btnBuscar.
                PermissaoGrupoUI win = new PermissaoGrupoUI();
                win.Show();

            }
            catch (Exception ex)
            {
                setStatusBar(ex.getExceptionMessage());

            }

        }

        private void callEdit()
        {
            try
            {
                validSelectedRow();

                setStatusBar(String.Empty);
                // Reads the nested path Permissao_Grupo.Ide, since grid rows are
                // Permissao_GrupoWrapper objects holding the entity in their Permissao_Grupo
                // property.
                Guid id = this.gridControl.getValueFromRow<Guid>(this.tblGruposPermissoes, "Permissao_Grupo.Ide", -1);

                PermissaoGrupoUI win = new PermissaoGrupoUI(id);
                win.Show();

            }
            catch (Exception ex)
            {
                setStatusBar(ex.getExceptionMessage());

            }
        }
        /// <summary>
        /// Checks run in order (bridge-mode block, single selection, then the Apagar permission on
        /// Grupo_Permissoes) before any row data is read. Nothing is deleted, logged or reloaded
        /// unless the user answers OK. ExceptionFP messages go to the status bar, other exceptions
        /// to a message box.
        /// </summary>
        private void callDelete()
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                this.validSelectedRow();
                setStatusBar(String.Empty);
                PermissionValidatorBLL.valPermissao(Tela.Grupo_Permissoes, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                Guid id = this.gridControl.getValueFromRow<Guid>(this.tblGruposPermissoes, "Permissao_Grupo.Ide", -1);
                int codigoId = this.gridControl.getValueFromRow<int>(this.tblGruposPermissoes, "Permissao_Grupo.Codigo", -1);
                string nomeGrupo = this.gridControl.getValueFromRow<string>(this.tblGruposPermissoes, "Permissao_Grupo.Nome", -1);
                if (WinUIMessageBox.Show(Window.GetWindow(this),
                                           String.Format("Grupo de permissões: {0} - {1}", codigoId, nomeGrupo),
                                           "Tem certeza que deseja remover o item?",
                                           MessageBoxButton.OKCancel,
                                           MessageBoxImage.Warning)
                                           .Equals(MessageBoxResult.OK))
                {

                    // The entity is fetched again by Ide and passed to del; the log entry records
                    // the Ide and group name, and updateLinq then reloads the grid.
                    PermissaoGrupoBLL.del(PermissaoGrupoBLL.get(id));
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Grupo_Permissoes.logApagou($"{id} - {nomeGrupo}"), Tela.Grupo_Permissoes, false);
                    updateLinq();
                }
            }
            catch (ExceptionFP ex)
            {
                setStatusBar(ex.getExceptionMessage());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
        private void setStatusBar(string msg = "")
        {
            winPai.bResult.Content = msg;
        }

        private void biHome_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                winPai.documentFrame.Navigate(new Funcionario_View(winPai, ViewTipo.Visualizacao, false, false));
            }
            catch (Exception ex)
            {
                setStatusBar(ex.getExceptionMessage());

            }
        }

        private void biNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            callNew();
        }

        private void biEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            callEdit();
        }

        private void biDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            callDelete();
        }

        private void btnBuscar_Click(object sender, RoutedEventArgs e)
        {
            updateLinq();
        }
        /// <summary>
        /// Assigns the new source before disposing the previous one, so the grid always points at a
        /// live source. KeyExpression "Ide" names the key property of Permissao_GrupoWrapper.
        /// </summary>
        public void getGridSource()
        {
            DevExpress.Data.Linq.LinqInstantFeedbackSource linq = new DevExpress.Data.Linq.LinqInstantFeedbackSource();
            linq.KeyExpression = "Ide";
            linq.GetQueryable += linq_GetQueryable;
            linq.DismissQueryable += linq_DismissQueryable;
            IDisposable oldSource = this.gridControl.ItemsSource as IDisposable;
            this.gridControl.ItemsSource = linq;
            oldSource?.Dispose();
        }

        public void updateLinq()
        {
            try
            {
                PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarGrupoPermissao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

                strNome = txtSearch_Nome.Text;

                // The finally block turns the panel off right after the source is assigned; while
                // the grid loads asynchronously, the AsyncOperationStarted and
                // AsyncOperationCompleted handlers show and hide it.
                gridControl.ShowLoadingPanel = true;
                getGridSource();
            }
            catch (ExceptionFP ex)
            {
                setStatusBar(ex.getExceptionMessage());

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
            finally
            {
                gridControl.ShowLoadingPanel = false;
            }
        }

        void linq_GetQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e)
        {
            // The context travels in e.Tag so linq_DismissQueryable can dispose it when the source
            // releases this queryable.
            ormDataContext context = new ormDataContext();
            e.QueryableSource = PermissaoGrupoBLL.list(strNome).Select(i => new Permissao_GrupoWrapper { Ide = i.Ide, Codigo = i.Codigo, Permissao_Grupo = i }).AsQueryable();
            e.Tag = context;
        }

        void linq_DismissQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e)
        {
            ((ormDataContext)e.Tag).Dispose();
        }

        private void gridControl_AsyncOperationCompleted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = false;
        }

        private void gridControl_AsyncOperationStarted(object sender, RoutedEventArgs e)
        {
            gridControl.ShowLoadingPanel = true;
        }

        private void tblCanais_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            callEdit();
        }

        private void biGrupoCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                setStatusBar("");
                validSelectedRow();
                Guid id = this.gridControl.getValueFromRow<Guid>(this.tblGruposPermissoes, "Permissao_Grupo.Ide", -1);


                // getJoin loads the group by Ide for the copy window; unlike delete, every
                // exception here goes to the status bar.
                Permissao_GrupoUI_Copy win = new Permissao_GrupoUI_Copy(PermissaoGrupoBLL.getJoin(id));
                win.Show();
            }
            catch (Exception ex)
            {
                winPai.bResult.Content = ex.getExceptionMessage();
            }
        }
    }

}
