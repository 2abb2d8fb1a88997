/*
 * Edits the observation of a movement, or just displays a given text. Given a movement, btnSalvar
 * copies the text into the object only while the movement is editable. btnSalvarMovimento persists
 * the text for a movement that is not editable, and only when it has an Ide and existeDfe is
 * false. Given a string, Cancelar and SalvarMovimento are hidden and the save button works as OK.
 */
using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Windows;
using System.Windows.Input;
using Util.Exceptions;
using static Entity.Movimento_NFe;
using Util.Extensions;

namespace MibeVio.Comercial
{
  /// <summary>
  /// Lógica interna para SaidaUI_Obs.xaml
  /// </summary>
  public partial class SaidaUI_Obs : ThemedWindow
  {
    public Movimento selObj;

    /// <summary>
    /// Exactly one of the two save buttons is visible: btnSalvar while the movement is editable,
    /// btnSalvarMovimento otherwise.
    /// </summary>
    public SaidaUI_Obs(Movimento o)
    {
      MovimentoBLL.isValidOperacoesBridge(o);
      InitializeComponent();
      selObj = o;

      txtObs.EditValue = selObj.Observacao;
      txtObs.Focus();

      btnSalvar.Visibility = (!o.isNotEditable).toVisibility();
      btnSalvarMovimento.Visibility = (!btnSalvar.Visibility.isVisible()).toVisibility();

      btnSalvarMovimento.IsEnabled = o.Ide.isNotEmpty() && !o.existeDfe();
    }

    /// <summary>
    /// Display mode; the other methods detect it by a collapsed btnCancelar, and selObj stays null.
    /// </summary>
    public SaidaUI_Obs(string obs)
    {
      ThemeManager.SetThemeName(this, Login.get.User.getTheme());
      InitializeComponent();

      txtObs.EditValue = obs;

      btnCancelar.Visibility = Visibility.Collapsed;
      btnSalvarMovimento.Visibility = Visibility.Collapsed;

      btnSalvar.Content = "OK";
    }

    private void validForm()
    {
      if (selObj.isNotEditable)
        throw new ExceptionFP("Movimento já efetivado.");
    }

    private void btnSalvar_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      confirmForm();
    }

    private void btnSalvarMovimento_Click(object sender, RoutedEventArgs e)
    {
      saveMovimentoObs();
    }

    /// <summary>
    /// The Cancelar check must come first, because selObj is null in display mode.
    /// </summary>
    private void confirmForm()
    {
      try
      {
        if (btnCancelar.Visibility.Equals(Visibility.Collapsed))
          Close();
        else
        {
          validForm();

          selObj.Observacao = txtObs.getStringValue();

          Close();
        }
      }
      catch (Exception ex)
      {
        bStatus.setExceptionMessage(ex);
      }
    }

    /// <summary>
    /// Does not call validForm, since it serves movements that are no longer editable.
    /// </summary>
    private void saveMovimentoObs()
    {
      try
      {
        selObj.Observacao = txtObs.getStringValue();
        MovimentoBLL.saveObservacaoMovimentoEfetivado(selObj);

        Close();
      }
      catch (Exception ex)
      {
        bStatus.Content = ex.Message;
      }
    }

    private void btnCancelar_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Escape always closes; Return closes only in display mode.
    /// </summary>
    private void ThemedWindow_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key.Equals(Key.Escape) || (e.Key.Equals(Key.Return) && btnCancelar.Visibility.Equals(Visibility.Collapsed)))
        Close();
    }
  }
}
