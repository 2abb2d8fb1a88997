/*
 * Provides a reusable field for choosing a Grupo record, made of a code editor and a name label. A
 * record reaches the control through the Grupo property, through a GrupoBLL lookup of the typed
 * code when the editor loses focus, or through a GrupoSearchUI dialog opened by the down arrow or
 * the search button. Each route stores the record and calls fillGrupo to show its code and name.
 */
using BLL;
using MibeVio.Estoque.GrupoUIs;
using DevExpress.Xpf.LayoutControl;
using Entity;
using DevExpress.Xpf.Editors;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using Util;
using Util.Extensions;
using System;

namespace MibeVio.Configuracoes.Components
{
    /// <summary>
    /// Interação lógica para GrupoComponent.xaml
    /// </summary>
    public partial class GrupoComponent : UserControl
    {
        private Entity.Grupo grupo;
        public Entity.Grupo Grupo
        {
            get { return grupo; }
            // The setter refreshes the display immediately, so an assigned record shows without
            // further calls.
            set { grupo = value; fillGrupo(); }
        }

        /// <summary>
        /// Blocks on the modal dialog, filtered by the editor's text. The dialog's selectedObject
        /// then becomes the current Grupo, and the dialog is disposed by the using block.
        /// </summary>
        private void callGrupoSearch(string start_filtro)
        {
            using (GrupoSearchUI c = new GrupoSearchUI(start_filtro))
            {
                c.ShowDialog();
                this.grupo = c.selectedObject;
                fillGrupo();
            }
        }

        /// <summary>
        /// Button editor width exposed as a dependency property for XAML, defaulting to 90.
        /// </summary>
        public static readonly DependencyProperty buttonEditWidthProperty = DependencyProperty.Register
            ("buttonEditWidth", typeof(double), typeof(GrupoComponent), new FrameworkPropertyMetadata(90d));

        public double buttonEditWidth
        {
            get { return (double)GetValue(buttonEditWidthProperty); }
            set { SetValue(buttonEditWidthProperty, value); }
        }


        public static readonly DependencyProperty addButtonVisibilityProperty = DependencyProperty.Register
            ("addButtonVisibility", typeof(Visibility), typeof(GrupoComponent), new PropertyMetadata(Visibility.Collapsed));

        public Visibility addButtonVisibility
        {
            get { return (Visibility)GetValue(addButtonVisibilityProperty); }
            set { SetValue(addButtonVisibilityProperty, value); }
        }

        private Window owner;
        public GrupoComponent()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Resolved on load, once the control sits inside a window. Until then the owner is
            // null.
            owner = Window.GetWindow(this);
        }

        private void txtGrupo_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The typed code is passed to GrupoBLL, and its result replaces the stored record.
                // Exceptions are turned into a setStatus call on the owner window.
                grupo = GrupoBLL.get(txtGrupo.getIntValue());
                fillGrupo();
            }
            catch (Exception err)
            {
                owner.callWithParameter("setStatus", err.getExceptionMessage());
            }
        }

        private void fillGrupo()
        {
            // Reads through the Grupo property, which returns the same grupo field the other paths
            // assign.
            txtGrupo.EditValue = Grupo.Codigo.emptyIfZero();
            lblGrupo__Nome.Label = Grupo.Nome;
        }

        private void txtGrupo_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down))
                callGrupoSearch(txtGrupo.getStringValue());
        }

        private void searchGrupo_Click(object sender, RoutedEventArgs e)
        {
            callGrupoSearch(txtGrupo.getStringValue());
        }
    }
}
