/*
 * Loads the stored expedition settings into a mode combo box and writes the chosen mode back when
 * the save button is clicked. The combo is filled from ModoTelaExpedicaoEnumerator before the
 * stored Modo integer is selected, and the save button changes and saves the config object loaded
 * in the constructor.
 */
using BLL.Configs;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.ExpedicaoEnumerators;
using System;
using System.Windows;

namespace MibeVio.Comercial.SaidaUIs
{
    public partial class ExpedicaoUIConfig : ThemedWindow
    {
        #region Fields

        ExpedicaoConfig config = new ExpedicaoConfig();

        #endregion Fields

        #region Constructors

        public ExpedicaoUIConfig()
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());

            InitializeComponent();

            cbModoExpedicao.fillByEnum<ModoTelaExpedicaoEnumerator>();
            cbModoExpedicao.RefreshData();

            // The stored instance replaces the default one, so the save button changes the loaded
            // settings rather than a blank object.
            config = ExpedicaoConfigBLL.get();
            cbModoExpedicao.selectIndexFromIntValue(config.Modo);
        }

        #endregion Constructors

        #region Methods

        private void btnSalvar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Failures while reading the combo or saving are shown in the status bar and do
                // not propagate.
                config.Modo = cbModoExpedicao.getIntValue();

                ExpedicaoConfigBLL.save(config);

                bStatus.Content = "Configurações salvas!";
            }
            catch (Exception ex)
            {
                bStatus.setExceptionMessage(ex);
            }
        }

        #endregion Methods
    }
}
