/*
 * Sends a request to the tax service to void (inutilizar) either one note or a range of unused
 * NF-e or NFC-e numbers, and records the outcome. btnEnviar_Click validates the form and copies
 * the series, range and clipboard text into fields. It then fills notasInutilizar with note number
 * to movement Ide and starts the BackgroundWorker. worker_DoWork runs callInutilizacao, which
 * builds, signs and sends the XML and, on success, marks and saves the listed movements and an
 * NfeInutilizada record. The worker reaches the UI only through strHistory and ReportProgress, and
 * the send button is re-enabled when the worker completes.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Util.Exceptions;
using static Entity.Movimento_NFe;
using Util.Extensions;

namespace MibeVio.Comercial
{
  public partial class SaidaUI_InutilizacaoNFe : ThemedWindow
  {
    /// <summary>
    /// Movement the window was opened for; it is sent directly when varUnicaNF is set.
    /// </summary>
    public Entity.Movimento selObj;
    /// <summary>
    /// Maps each note number queued in the current request to its movement Ide; entries whose Ide
    /// is empty are never marked or saved.
    /// </summary>
    Dictionary<int, Guid> notasInutilizar;
    /// <summary>
    /// Model used to look up, stamp and send every note; cbTipoNF changes it.
    /// </summary>
    Entity.Movimento_NFe.MODELO modelo;
    /// <summary>
    /// True in single-note mode: the range inputs are locked and selObj is sent instead of a
    /// looked-up range.
    /// </summary>
    bool varUnicaNF = false;

    /// <summary>
    /// Accepts a movement only when its situation text equals the description of AUTORIZADA or
    /// PENDENTE; in single-note mode a zero note number is also rejected. Throws ExceptionFP, which
    /// callers show or log.
    /// </summary>
    private void validOpen(Entity.Movimento mov)
    {
      if (varUnicaNF && mov.Dados_NFe.Numero_Nota.isZero())
        throw new ExceptionFP("Não conseguimos localizar o número da nota, verifique se gerou a nota.");
      if (!mov.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription())
        && !mov.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()))
        throw new ExceptionFP("Não é permitido inutilizar notas Canceladas, Autorizadas, já Inutilizadas ou Não Enviadas.");
    }

    /// <summary>
    /// Runs the request off the UI thread; its handlers are attached in the constructor.
    /// </summary>
    readonly BackgroundWorker worker = new BackgroundWorker();
    /// <summary>
    /// Progress log built on the worker thread and copied into lblHistorico by OnProgressChanged.
    /// </summary>
    string strHistory = string.Empty;
    string strJustificativa = string.Empty;

    /// <summary>
    /// Range and series are captured in btnEnviar_Click before the worker starts, so the worker
    /// never reads the text boxes. When both bounds are -666, worker_DoWork takes the clipboard
    /// batch path.
    /// </summary>
    int nfINI = 0;
    int nfFIN = 0;
    int serie = 0;
    /// <summary>
    /// Clipboard text captured on the UI thread; the worker reads only this copy.
    /// </summary>
    string clipboard = string.Empty;

    /// <summary>
    /// Prefills series and note numbers from obj when it has an Ide, using the NFe or NFCe fields
    /// that match its model; without an Ide, the branch NFe series is used and the numbers are left
    /// empty.
    /// </summary>
    public SaidaUI_InutilizacaoNFe(Entity.Movimento obj, bool unicaNF = true)
    {
      ThemeManager.SetThemeName(this, Login.get.User.getTheme());
      InitializeComponent();

      this.selObj = obj;
      this.varUnicaNF = unicaNF;
      this.modelo = obj.setTipo_NFe_Emissao;
      if (obj.Ide.isNotEmpty())
      {
        if (obj.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFe))
        {
          cbTipoNF.SelectedIndex = 0;
          txtSerie.Text = obj.NFe__Serie.ToString();
          txtNotaIni.Text = obj.NFe__Numero_Nota.ToString();
          txtNotaFin.Text = obj.NFe__Numero_Nota.ToString();
        } else if (obj.setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFCe))
        {
          cbTipoNF.SelectedIndex = 1;
          txtSerie.Text = obj.NFCe__Serie.ToString();
          txtNotaIni.Text = obj.NFCe__Numero_Nota.ToString();
          txtNotaFin.Text = obj.NFCe__Numero_Nota.ToString();
        }
      }
      else
      {
        cbTipoNF.SelectedIndex = 0;
        txtSerie.Text = Login.get.Filial.NFe_Serie.ToString();
        txtNotaIni.Text = string.Empty;
        txtNotaFin.Text = string.Empty;
      }


      // Single-note mode validates obj at once, so an invalid note makes the constructor throw.
      if (unicaNF)
      {
        txtSerie.IsEnabled = false;
        txtNotaIni.IsEnabled = false;
        txtNotaFin.IsEnabled = false;
        cbTipoNF.IsEnabled = false;
        validOpen(obj);
        txtJustificativa.Focus();
      }
      else
        txtSerie.Focus();

      gpbNFe_Status.Visibility = System.Windows.Visibility.Collapsed;
      lblHistorico.Text = string.Empty;
      strHistory = string.Empty;

      worker.DoWork += new DoWorkEventHandler(worker_DoWork);
      worker.WorkerReportsProgress = true;
      worker.ProgressChanged += new ProgressChangedEventHandler(OnProgressChanged);
      worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

      // For an already voided note, the window shows its protocol and date and hides the
      // justification input.
      if (obj.Dados_NFe.Inutilizada)
      {
        lblHistorico.Text = "*** ATENÇÃO ***" + Environment.NewLine + Environment.NewLine;
        lblHistorico.Text += ">  Nota fiscal já foi inutilizada" + Environment.NewLine;
        lblHistorico.Text += ">  Protocolo inutilização: " + obj.Dados_NFe.Protocolo_Inutilizada + Environment.NewLine;
        lblHistorico.Text += ">  Data inutilização: " + obj.Dados_NFe.Data_Inutilizada.ToString() + Environment.NewLine;
        gpbNFe_Status.Visibility = System.Windows.Visibility.Visible;
        llyJustificativa.Visibility = System.Windows.Visibility.Collapsed;
      }
    }

    /// <summary>
    /// int.Parse throws on empty or non-numeric text, and btnEnviar_Click catches that. The start
    /// may not exceed the end: 10 to 12 passes, 12 to 10 fails. A 14-character justification is
    /// rejected and one of 15 passes.
    /// </summary>
    private void validForm()
    {
      if (int.Parse(txtSerie.Text) < 0)
      {
        txtSerie.Focus();
        throw new ExceptionFP("Informe o numero da série");
      }
      else if (int.Parse(txtNotaIni.Text) > int.Parse(txtNotaFin.Text))
      {
        txtNotaIni.Focus();
        throw new ExceptionFP("Nota inicial deve ser menor ou igual á final");
      }
      else if (txtJustificativa.Text.Length < 15)
      {
        txtJustificativa.Focus();
        throw new ExceptionFP("Justificativa deve ter mais de 15 caracteres");
      }
    }


    private void worker_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        // Batch mode: each semicolon-separated number is looked up, validated and sent as its own
        // one-note request, so "101;105" gives two requests, 101 to 101 and 105 to 105.
        if (nfINI == -666 && nfFIN == -666)
        {
          string[] list_splits = clipboard.Split(';');

          foreach (string split in list_splits)
          {
            try
            {
              // A fresh dictionary per item makes each request hold one note, so the one-note
              // branches in callInutilizacao apply to it.
              notasInutilizar = new Dictionary<int, Guid>();
              int varIdNf = 0;
              // Non-numeric items are skipped, unless the text had no semicolon at all; then the
              // format error is logged.
              if(int.TryParse(split, out varIdNf))
              {
                  nfINI = int.Parse(split);
                  nfFIN = int.Parse(split);

                  strHistory += "1>   Carregando NF " + nfINI.ToString() + " a NF final " + nfFIN.ToString() + Environment.NewLine;
                  worker.ReportProgress(10);

                  Entity.Movimento mov = BLL.MovimentoBLL.get(Login.get.Filial.Codigo, modelo.toInt(), serie, varIdNf);
                  updateMovimentoInutilizar(mov);
                  if (mov.Ide.isNotEmpty())
                    validOpen(mov);

                  notasInutilizar[varIdNf] = mov.Ide;

                  this.callInutilizacao(mov);
              } else if (list_splits.Count() <= 1)
                throw new ExceptionFP("Hacker não está no formato correto, verifique nosso manual on-line para mais informações de como montar o Hacker de Inutilização em lote.");
            }
            catch (ExceptionFP ex)
            {
              // An error in one item is logged, and the loop moves on to the next item.
              strHistory += "Erro: " + ex.getExceptionMessage() + Environment.NewLine;
              worker.ReportProgress(100);
            }
          }
        }
        else if (varUnicaNF)
          this.callInutilizacao(selObj);
        else
          this.callInutilizacao();

      }
      catch (ExceptionFP ex)
      {
        // Errors outside the batch loop end the work; the message is logged and pushed to the UI
        // by a final progress report.
        strHistory += "Erro: " + ex.getExceptionMessage();

        worker.ReportProgress(100);
      }
      catch (Exception ex)
      {
        strHistory += "Error: " + ex.getExceptionMessage();
        worker.ReportProgress(100);
      }

    }
    /// <summary>
    /// Runs on the UI thread and replaces the label with the whole log each time.
    /// </summary>
    private void OnProgressChanged(object sender, ProgressChangedEventArgs e)
    {
      lblHistorico.Text = strHistory;
      scrollViewer1.ScrollToEnd();
    }
    private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      btnEnviar.IsEnabled = true;
    }

    /// <summary>
    /// Either the worker is started, or any error is shown and the button is enabled again.
    /// </summary>
    private void btnEnviar_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        validForm();

        notasInutilizar = new Dictionary<int, Guid>();

        nfINI = txtNotaIni.getIntValue();
        nfFIN = txtNotaFin.getIntValue();
        serie = txtSerie.getIntValue();
        clipboard = Clipboard.GetText();
        gpbNFe_Status.Visibility = System.Windows.Visibility.Visible;
        btnEnviar.IsEnabled = false;
        // Range mode looks up and checks every number before anything is sent, so one invalid note
        // stops the whole request; 5 to 7 fills keys 5, 6 and 7.
        if (varUnicaNF == false && nfINI != -666 && nfFIN != -666)
        {
          for (int i = nfINI; i <= nfFIN; i++)
          {
            Entity.Movimento mov = BLL.MovimentoBLL.get(Login.get.Filial.Codigo, modelo.toInt(), serie, i);
            updateMovimentoInutilizar(mov);
            if (mov.Ide.isNotEmpty())
              validOpen(mov);

            notasInutilizar[i] = mov.Ide;
          }
        }
        else if (varUnicaNF)
        {
          // Single-note mode queues selObj under its own note number.
          updateMovimentoInutilizar(selObj);
          notasInutilizar[selObj.Dados_NFe.Numero_Nota] = selObj.Ide;
        }


        strHistory = "1>  Preparando inutilização" + Environment.NewLine;
        lblHistorico.Text = strHistory;
        strJustificativa = txtJustificativa.Text.Trim();
        // Lets the UI show the first log line before the worker starts.
        App.DoEvents();
        worker.RunWorkerAsync();
      }
      catch (ExceptionFP ex)
      {
        MessageBox.Show(ex.getExceptionMessage());
      }
      catch (Exception ex)
      {
        // An exception whose message starts with this prefix is reported as an invalid number
        // format.
        if (ex.Message.StartsWith("A cadeia"))
        {
          txtNotaIni.Focus();
          MessageBox.Show("Formato de número inválido.");
        }
        else
          MessageBox.Show(ex.getExceptionMessage());
      }
      // Re-enabled here only when the worker is not running; otherwise worker_RunWorkerCompleted
      // re-enables it.
      if (!worker.IsBusy)
        btnEnviar.IsEnabled = true;
      App.DoEvents();
    }

    /// <summary>
    /// Stamps a movement with the window's model and series, a copy of the branch and that copy's
    /// environment for the model; this happens before the movement is used to build XML or is
    /// saved.
    /// </summary>
    private void updateMovimentoInutilizar(Entity.Movimento mov)
    {
      Filial filial_NFCE_NFE = Login.get.copyFilial;
      mov.setTipo_NFe_Emissao = modelo;
      mov.Dados_NFe.Serie = this.serie;
      mov.Dados_NFe.Tipo_Ambiente = filial_NFCE_NFE.getNFe_Ambiente(this.modelo);
      mov.Filial = filial_NFCE_NFE;
    }

    /// <summary>
    /// Sends one request covering nfINI to nfFIN. With no movement given, the first queued key is
    /// loaded to supply the XML data; First() throws if notasInutilizar is empty.
    /// </summary>
    private void callInutilizacao(Entity.Movimento primeiroMov = null)
    {
      strHistory += "2>   Gerando XML de inutilização NF inicial " + nfINI.ToString() + " a NF final " + nfFIN.ToString() + Environment.NewLine;
      worker.ReportProgress(10);

      if(primeiroMov == null)
      {
        primeiroMov = BLL.MovimentoBLL.get(Login.get.Filial.Codigo, modelo.toInt(), serie, notasInutilizar.First().Key);
        updateMovimentoInutilizar(primeiroMov);
      }

      string xmlInut = BLL.NFeBLL.getXML_Inutilizacao(this.strJustificativa, primeiroMov, nfINI, nfFIN);

      strHistory += "3>   Assinando XML" + Environment.NewLine;
      worker.ReportProgress(20);

      string xmlAssinado = BLL.NFe.XML.NfBLL.AssinarXML(Login.get.Filial, xmlInut, "infInut", primeiroMov, false);

      strHistory += "4>   Enviando pedido de inutilização" + Environment.NewLine;
      worker.ReportProgress(30);

      Movimento_NFe dados = BLL.NFeBLL.NFeInutilizacaoNFe(modelo, xmlAssinado);


      // Status 102, or 563 for a one-note request, is handled as success. Each queued movement
      // with an Ide is reloaded unless it is the one already held, then marked voided and saved.
      // After that, the range itself is saved.
      if (dados.Codigo_Status == 102 || (notasInutilizar.Count.Equals(1) && dados.Codigo_Status == 563))
      {
        foreach (var notaInut in notasInutilizar.Where(i => i.Value.isNotEmpty()))
        {
          if (primeiroMov.Ide.isNotEquals(notaInut.Value))
          {
            primeiroMov = BLL.MovimentoBLL.get(Login.get.Filial.Codigo, modelo.toInt(), serie, notaInut.Key);
            updateMovimentoInutilizar(primeiroMov);
          }

          primeiroMov.Dados_NFe.Inutilizada = true;
          primeiroMov.Dados_NFe.Protocolo_Inutilizada = dados.Protocolo_Cancelamento;
          // Data_Hora_Recebimento is read at fixed offsets 0, 5, 8, 11, 14 and 17, so it must
          // follow a yyyy?MM?dd?HH?mm?ss layout with any one-character separators; a shorter
          // string throws.
          primeiroMov.Dados_NFe.Data_Inutilizada = new DateTime(
            int.Parse(dados.Data_Hora_Recebimento.Substring(0, 4)), // ano
            int.Parse(dados.Data_Hora_Recebimento.Substring(5, 2)), // mes
            int.Parse(dados.Data_Hora_Recebimento.Substring(8, 2)), // dia
            int.Parse(dados.Data_Hora_Recebimento.Substring(11, 2)), // hora
            int.Parse(dados.Data_Hora_Recebimento.Substring(14, 2)), // minuto
            int.Parse(dados.Data_Hora_Recebimento.Substring(17, 2)) // segundo
            );
          primeiroMov.Dados_NFe.XML_Inutilizada = xmlAssinado;
          primeiroMov.Dados_NFe.XML_Retorno_Inutilizada = dados.XML_Retorno_Canc;

          if (primeiroMov.Ide.isNotEmpty())
            BLL.MovimentoBLL.saveNfeTransaction(primeiroMov,false);
        }

        NfeInutilizada nfInutilizada = new NfeInutilizada();
        nfInutilizada.Modelo = modelo.toInt();
        nfInutilizada.Serie = this.serie;
        nfInutilizada.NotaInicial = nfINI;
        nfInutilizada.NotaFinal = nfFIN;
        nfInutilizada.Justificativa = strJustificativa;

        BLL.NfeInutilizadaBLL.save(nfInutilizada);

        strHistory += "5>   Protocolo: " + dados.Protocolo_Cancelamento + Environment.NewLine;
        strHistory += "5>   " + dados.Codigo_Status + " - " + dados.Descricao_Status + Environment.NewLine;
      }
      else if (notasInutilizar.Count.Equals(1) && dados.isStatusInutilizado())
      {
        // A one-note request whose status isStatusInutilizado accepts is only flagged as voided,
        // with no protocol, date or XML stored and no NfeInutilizada record saved.
        primeiroMov.Dados_NFe.Inutilizada = true;
        if (primeiroMov.Ide.isNotEmpty())
          BLL.MovimentoBLL.saveNfeTransaction(primeiroMov, false);

        strHistory += "5>   Protocolo: " + dados.Protocolo_Cancelamento + Environment.NewLine;
        strHistory += "5>   " + dados.Codigo_Status + " - " + dados.Descricao_Status + Environment.NewLine;
      }
      else
      {
        // Any other status is only logged; nothing is saved.
        strHistory += "5>   " + dados.Codigo_Status + " - " + dados.Descricao_Status + Environment.NewLine;
      }

      worker.ReportProgress(100);
    }

    private void btnFechar_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Changing the model resets the series to the branch value for that model, while the note
    /// numbers stay as they are.
    /// </summary>
    private void cbTipoNF_SelectedIndexChanged(object sender, RoutedEventArgs e)
    {
      if (cbTipoNF.SelectedIndex == 0)
      {
        txtSerie.Text = Login.get.Filial.NFe_Serie.ToString();
        modelo = Entity.Movimento_NFe.MODELO.NFe;
      }
      else
      {
        txtSerie.Text = Login.get.Filial.NFCe_Serie.ToString();
        modelo = Entity.Movimento_NFe.MODELO.NFCe;
      }

    }
  }
}
