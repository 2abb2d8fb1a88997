/*
 * Window that lists the users connected under one license type and shows how many the license
 * allows. The constructor applies the logged-in user's theme, then loads the list for the type.
 * For CAIXA it also includes CAIXA_FRENTE. The window refuses every close, so it can only be left
 * through Encerrar or by disconnecting everyone. Both of these shut the application down.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using static Entity.Keys;
using Util.CustomClasses;
using Util.Exceptions;

namespace MibeVio.Configuracoes
{
    /// <summary>
    /// Interaction logic for Usuarios_AtivosUI.xaml
    /// </summary>
    public partial class Usuarios_AtivosUI : ThemedWindow
    {
        Funcionario Funcionario = new Funcionario();
        TIPO tipo;

        public Usuarios_AtivosUI(TIPO tipo)
        {
            // Needs Login.get.User to be set before this window is built.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            this.InitializeComponent();
            this.tipo = tipo;
            setMensagem();
            List<TIPO> tipos = new List<TIPO> { tipo };
            // Example: CAIXA gives [CAIXA, CAIXA_FRENTE], and any other type gives only itself.
            // The same grouping is used when disconnecting.
            if (tipo.Equals(TIPO.CAIXA)) tipos.Add(TIPO.CAIXA_FRENTE);
            this.gridControl.DataContext = Usuarios_AtivosBLL.listAll(tipos);
            this.gridControl.RefreshData();
        }

        private void setMensagem()
        {
            // The licensed count uses only tipo, even when the list also holds CAIXA_FRENTE.
            lblMensagem.Text = "Você possui licença para " + KeysBLL.countRedes(tipo, 0) + " usuários ativos. Abaixo uma lista de usuários conectados:";
        }

        private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling every close makes the title-bar close do nothing.
            e.Cancel = true;
        }

        private void biEncerrar_ItemClick(object sender, ItemClickEventArgs e)
        {
            Application.Current.Shutdown();
        }

        private void biDesconectarTodos_ItemClick(object sender, ItemClickEventArgs e)
        {
            MessageBoxResult msgResult = MessageBox.Show("Ao desconectar, todos os usuários irão perder o acesso ao sistema e o mesmo será encerrado.", "Você tem certeza?", MessageBoxButton.YesNo);
            if (msgResult == MessageBoxResult.Yes)
            {
                try
                {
                    if (tipo.Equals(TIPO.CAIXA))
                    {
                        // Deletes run in sequence. If the second throws, the first deletion has
                        // already happened and the application keeps running.
                        Usuarios_AtivosBLL.delAll(TIPO.CAIXA);
                        Usuarios_AtivosBLL.delAll(TIPO.CAIXA_FRENTE);
                    }
                    else Usuarios_AtivosBLL.delAll(tipo);
                    Application.Current.Shutdown();
                }
                catch (ExceptionFP ex)
                {
                    MessageBox.Show(ex.getExceptionMessage());
                }
            }
        }

        private void biAjuda_ItemClick(object sender, ItemClickEventArgs e)
        {
            AbrirNavegador.padrao("https://help.example/publico/post/usuarios-ativos/d8429df1-ea02-419f-ab85-b220f9e47146");
        }
    }
}
