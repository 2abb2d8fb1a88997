/*
 * Lets the user pick the default cost, average-cost and sales price tables. Opening the window
 * checks the active user, the bridge-mode block and access permission, and logs the access. It
 * then loads the three table lists into their combos and preselects the saved defaults. Confirming
 * checks write permission, saves a new configuration built from the three selections, replaces the
 * copy held on the login and closes the window.
 */
using DevExpress.Xpf.Core;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Windows;
using Util.Exceptions;

namespace MibeVio.Estoque.TabelaPrecoUIs
{
    public partial class TabelaPrecoUIConfigCusto : ThemedWindow
    {
        public List<TabelaPreco> tabelasCusto = new List<TabelaPreco>();
        /// <summary>
        /// Starts with one blank TabelaPreco, and the loaded average-cost tables are appended after
        /// it, so that blank entry stays first in cbCustoMedio.
        /// </summary>
        public List<TabelaPreco> tabelasCustoMedio = new List<TabelaPreco>()
        {
            new TabelaPreco()
        };
        public List<TabelaPreco> tabelasPrecoVenda = new List<TabelaPreco>();

        public TabelaPrecoUIConfigCusto() => initializeWindow();

        private void initializeWindow()
        {
            InitializeComponent();

            App.valCurrentUserActive(Login.get.TipoSerial);
            BLL.CommonBLL.verifBlockedByModoBridge();

            // valida permissão que o usuário tem acesso a tela
            BLL.PermissionValidatorBLL.valPermissao(Tela.Tabela_Preco_Config_Custo);
            BLL.LogBLL.save(TipoPermissionEnumerator.Acessar, Tela.Tabela_Preco_Config_Custo.logAcessou(), Tela.Tabela_Preco_Config_Custo);
            
            txtFilial.EditValue = Login.get.Filial.Codigo;
            lblFilial__Nome.Label = Login.get.Filial.Nome;

            // busca as tabelas, do tipo custo
            tabelasCusto = BLL.TabelaPrecoBLL.listCustosAndCustoMedio(false);
            cbCusto.ItemsSource = tabelasCusto;
            cbCusto.RefreshData();

            // busca as tabelas, do tipo custo médio
            tabelasCustoMedio.AddRange(BLL.TabelaPrecoBLL.listCustosAndCustoMedio(false, true));
            cbCustoMedio.ItemsSource = tabelasCustoMedio;
            cbCustoMedio.RefreshData();

            // busca as tabelas, pelo modo venda
            tabelasPrecoVenda = BLL.TabelaPrecoBLL.listByModoTabela(Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators.ModoTabelaPrecoEnumerator.Preco_De_Venda);
            cbPreco.ItemsSource = tabelasPrecoVenda;
            cbPreco.RefreshData();

            // Must run after the three lists are loaded, because the preselection searches those
            // lists.
            fillForm();
        } // fim initializeWindow

        private void fillForm()
        {
            Tabela_Preco_Config c = BLL.Configs.Tabela_Preco_ConfigBLL.get();
            // Find returns null when the saved Ide matches no loaded table, which leaves the combo
            // with no selection.
            cbCusto.SelectedItem = tabelasCusto.Find(i => i.Ide.Equals(c.Tabela_Padrao_Custo));
            cbCustoMedio.SelectedItem = tabelasCustoMedio.Find(i => i.Ide.Equals(c.TabelaPadraoCustoMedio));
            cbPreco.SelectedItem = tabelasPrecoVenda.Find(i => i.Ide.Equals(c.TabelaPadraoVenda));
        }

        private void validForm()
        {
            // Only the cost combo is checked here; the ExceptionFP is caught in btnConfirmar_Click
            // and shown in the status bar.
            if ((TabelaPreco)cbCusto.SelectedItem == null) throw new ExceptionFP("Selecione um registro.");
        }

        private void btnConfirmar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                validForm();

                // valida permissão que o usuário tem acesso a tela
                BLL.PermissionValidatorBLL.valPermissao(Tela.Tabela_Preco_Config_Custo, TipoPermissionEnumerator.Gravar);

                Tabela_Preco_Config c = new Tabela_Preco_Config();
                c.Tabela_Padrao_Custo = cbCusto.toObj<TabelaPreco>().Ide;
                c.TabelaPadraoCustoMedio = cbCustoMedio.toObj<TabelaPreco>().Ide;
                c.TabelaPadraoVenda = cbPreco.toObj<TabelaPreco>().Ide;
                BLL.Configs.Tabela_Preco_ConfigBLL.save(c);
                // Replaces the configuration held on the login, so later reads in this session see
                // the new defaults.
                Login.get.TabelaPrecoConfig = c;
                BLL.LogBLL.save(TipoPermissionEnumerator.Permitir, "Gravou tabela de custo padrão", Tela.Tabela_Preco_Config_Custo);

                MessageBox.Show("Reinicie o sistema, no servidor e estações, para que as alterações tenham efeito.");
                Close();
            }
            catch (Exception ex)
            {
                // Validation, permission and save failures all end here, so the window stays open
                // with the error shown.
                bStatus.setExceptionMessage(ex);
            }
        } // fim btnConfirmar_Click
    } // fim TabelaPrecoUIConfigCusto

} // fim namespace MibeVio.Estoque.TabelaPrecoUIs
