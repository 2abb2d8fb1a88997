/*
 * Shows the employees assigned to one permission group and assigns further employees to it. The
 * grid is filled from FuncionarioBLL.listByPermissaoGrupo when the window opens and again after
 * each assignment. Errors are shown in the status bar.
 */
using BLL;
using Entity;
using MibeVio.Components;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace MibeVio.Configuracoes.FuncionarioUIs.PermissaoUIs
{
    public partial class PermissaoGrupoFuncionarioUI : DevExpress.Xpf.Core.ThemedWindow
    {
        Permissao_Grupo grupoAtual;
        private List<Funcionario> funcionariosDoGrupo = new List<Funcionario>();

        public PermissaoGrupoFuncionarioUI(Permissao_Grupo grupo)
        {
            InitializeComponent();
            this.grupoAtual = grupo;
            this.Title = "Funcionários do grupo - " + grupo.Nome;
            this.fillList();
        }

        private void fillList()
        {
            try
            {
                // Queries by the group's Ide, then rebinds the grid so it reflects the latest
                // assignment.
                this.funcionariosDoGrupo = FuncionarioBLL.listByPermissaoGrupo(this.grupoAtual.Ide);

                this.gridFuncionario.ItemsSource = this.funcionariosDoGrupo;

                this.gridFuncionario.RefreshData();
            }
            catch (Exception ex)
            {
                setStatus(ex.getExceptionMessage());
            }
        }

        public void setStatus(string status = "")
        {
            this.bStatus.Content = status;
        }

        private void btnAssociarFuncionario_Click(object sender, RoutedEventArgs e)
        {
            this.associarFuncionario();
        }

        private void associarFuncionario()
        {
            try
            {
                // Clears any earlier message, so a stale error is not left showing after a
                // successful assignment.
                this.setStatus("");

                // An empty Ide means no employee is picked in the component.
                if (this.componentFuncionario.Funcionario.Ide.isEmpty())
                    throw new ExceptionFP("Selecione um funcionário para associar");

                // Writes the employee's group. The list is reloaded and the picker cleared only
                // after this call succeeds; on failure the selection stays for another try.
                FuncionarioBLL.updatePermissaoGrupoDoFuncionario(this.componentFuncionario.Funcionario.Ide, this.grupoAtual.Ide);

                this.fillList();
                this.componentFuncionario.clearContent();
            }
            catch (Exception ex)
            {
                setStatus(ex.getExceptionMessage());
            }
        }

        private void ThemedWindow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                this.Close();
        }
    }
}
