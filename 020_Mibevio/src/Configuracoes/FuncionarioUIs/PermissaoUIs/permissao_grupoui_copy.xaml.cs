/*
 * Lets the user pick a second permission group and copy between it and the group passed in, by
 * calling PermissaoGrupoBLL.cloneGrupo. The constructor runs every guard before the window is
 * usable. It checks the active user, Bridge mode, the group's default flag and write permission,
 * then logs the access. The other group is chosen either by typing a code, which loadGrupo
 * resolves on Tab or focus loss, or through the Permissao_GrupoUI_Search dialog. Both paths set
 * selGrupo, which callClonar later reads.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Interfaces;
using static Entity.Keys;
using Util.Exceptions;
using System;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs
{
    public partial class Permissao_GrupoUI_Copy : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Group received by the constructor, passed as the second argument of cloneGrupo; the
        /// field initializers are replaced by the constructor or by the lookups.
        /// </summary>
        private Permissao_Grupo selGrupoCola = new Permissao_Grupo();
        private Permissao_Grupo selGrupo = new Permissao_Grupo();

        public Permissao_GrupoUI_Copy(Permissao_Grupo permissaoGrupo)
        {
            App.valCurrentUserActive(TIPO_SERIAL.PLUS);
            InitializeComponent();

            // Any ExceptionFP thrown here escapes the constructor, so the caller gets the
            // exception instead of a usable window.
            if (Login.get.ModoBridge)
                throw new ExceptionFP("Operação bloqueada no modo Bridge.");

            // Default groups are refused, so a default group can never be the group passed in.
            if (permissaoGrupo.Padrao)
                throw new ExceptionFP("Não é possível alterar os grupos de permissões padrão do sistema.");

            this.selGrupoCola = permissaoGrupo;

            PermissionValidatorBLL.valPermissao(Tela.Grupo_Permissoes, TipoPermissionEnumerator.Gravar, null);
            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Clonar_Grupo_Permissao.logAcessou(), Tela.Clonar_Grupo_Permissao, false);

            this.txtGrupoCola.EditValue = this.selGrupoCola.Codigo.ToString();
            this.lblGrupo_NomeCola.Label = this.selGrupoCola.Nome;

            this.txtGrupo.Focus();
        }

        private void callSearchGrupo(string start_filtro)
        {
            try
            {
                // Runs the search modally; if the dialog closes without a selection, selObject is
                // still the blank group it created, so the blank group's code and name are shown.
                using (Permissao_GrupoUI_Search search = new Permissao_GrupoUI_Search(start_filtro))
                {
                    search.ShowDialog();
                    this.selGrupo = search.selObject;
                    this.txtGrupo.EditValue = this.selGrupo.Codigo.ToString();
                    this.lblGrupo_Nome.Label = this.selGrupo.Nome;
                }
            }
            catch (Exception ex)
            {
                this.setStatusBar(ex.getExceptionMessage());
            }
        }

        private void txtGrupo_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Down opens the search with the typed text as its starting filter, and Tab resolves
            // the typed code directly.
            if (e.Key.Equals(Key.Down))
                this.callSearchGrupo(this.txtGrupo.getStringValue());
            else if (e.Key.Equals(Key.Tab))
                this.loadGrupo();
        }

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            this.loadGrupo();
        }

        private void loadGrupo()
        {
            try
            {
                // Resolves the code typed in txtGrupo; a lookup error leaves selGrupo unchanged
                // and only updates the status bar.
                this.selGrupo = PermissaoGrupoBLL.getWithLinq(this.txtGrupo.getIntValue());
                this.lblGrupo_Nome.Label = this.selGrupo.Nome;
            }
            catch (Exception ex)
            {
                this.setStatusBar(ex.getExceptionMessage());
            }
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callSearchGrupo(this.txtGrupo.getStringValue());
        }

        private void btnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            this.callClonar();
        }

        /// <summary>
        /// Reached from the save button and from F2. The window closes only when cloning succeeds;
        /// on failure it stays open with the message in the status bar.
        /// </summary>
        private void callClonar()
        {
            try
            {
                PermissaoGrupoBLL.cloneGrupo(this.selGrupo, this.selGrupoCola);
                this.Close();
            }
            catch (Exception ex)
            {
                this.setStatusBar(ex.getExceptionMessage());
            }
        }

        private void setStatusBar(string msg = "")
        {
            this.bStatus.Content = msg;
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.F2))
                this.callClonar();
        }
    }
}
