/*
 * A dialog that gathers a date range and filters, then prints one of five management reports
 * picked by the TipoRelatorioGerencial given to the constructor. The constructor fills the combo
 * boxes, sets default dates and calls setTitle. setTitle validates the user, checks the
 * permission, logs the access, sets the title and shows or hides filter rows for that report. The
 * print button, or Enter, runs confirmForm. confirmForm copies the editor dates into
 * dtInicial/dtFinal, validates them, sends the filters to a BLL query and a TicketBLL print method
 * for the chosen report, and closes the window. ExceptionFP errors appear as a warning box and
 * other exceptions as a plain message box, and the window stays open in both cases.
 */
namespace MibeVio.Comercial.RelatorioUIs.PdvGerencialUIs {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using BLL;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.Parameters;
    using DevExpress.XtraReports.UI;
    using Entity;

    using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators.RelatoriosGerenciaisEnumerators;
    using Entity.Enumerators.PermissionValidatorEnumerators;
    using static Entity.Keys;
    using static Entity.Movimento_NFe;
    using Util;
    using Util.Collections;
    using Util.Extensions;

    using Entity.Parameters.Reports.Comercial;
    using Entity.Parameters.Reports.Gourmet;

    using BLL.Reports;


    using Entity.Reports;


    using static System.String;

    /// <summary>
    /// Interaction logic for ResumoNotaEntregaRelatorioUI.xaml
    /// </summary>
    public partial class ResumoNotaEntregaRelatorioUI : DevExpress.Xpf.Core.DXWindow {
        /// <summary>
        /// Start of the range. setDefaultDates seeds it, and each confirmForm overwrites it from
        /// the editor before validForm and the print calls read it.
        /// </summary>
        private DateTime dtInicial = default(DateTime);

        private DateTime dtFinal = default(DateTime);

        /// <summary>
        /// Set once in the constructor. It decides the permission, title, visible filters and which
        /// branch confirmForm takes.
        /// </summary>
        private TipoRelatorioGerencial tipoRelatorio = default(TipoRelatorioGerencial);

        /// <summary>
        /// Passed to App.valCurrentUserActive at the start of setTitle.
        /// </summary>
        private TIPO tipoKey;

        /// <summary>
        /// The fields are assigned and the combo boxes filled before setTitle runs, because
        /// setTitle reads tipoRelatorio and tipoKey and selects a cbTipoData entry by value.
        /// </summary>
        public ResumoNotaEntregaRelatorioUI(TipoRelatorioGerencial tipo, TIPO tipoKey) {
            InitializeComponent();

            this.tipoRelatorio = tipo;
            cbTipoData.fillByEnum<TIPO_DATA_RELATORIO>();
            // Every report reads the date kind (parsed from its value), so one is always chosen.
            cbTipoData.SelectedIndex = 0;
            // Day/hour choice, read only by the two delivery reports and by changeMaskData.
            cbData.fillByEnum<Rel_Entregas_Resumido.TIPO_DATA>();
            this.tipoKey = tipoKey;
            setDefaultDates();
            setTitle();
            this.txtSearch_DataIN.Focus();
        }

        #region [ MÉTODOS ]
        /// <summary>
        /// The default range runs from the first day of the current month at midnight to now. On
        /// the 15th at 10:30, for example, it runs from the 1st at 00:00 to the 15th at 10:30.
        /// </summary>
        private void setDefaultDates() {
            this.dtInicial = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            this.dtFinal = DateTime.Now;

            this.txtSearch_DataIN.EditValue = this.dtInicial;
            this.txtSearch_DataFN.EditValue = this.dtFinal;
        }

        private void setTitle() {
            App.valCurrentUserActive(this.tipoKey, Login.get.TipoSerial);
            // A report kind with no case here keeps the title and layout defined in XAML.
            switch (this.tipoRelatorio) {
                case TipoRelatorioGerencial.RESUMO_NOTA_ESPECIE:
                    PermissionValidatorBLL.valPermissao(Tela.RelResumo_NotasEmitidas);
                    LogBLL.save(default(TipoPermissionEnumerator), Tela.RelResumo_NotasEmitidas.logAcessou(), Tela.RelResumo_NotasEmitidas, false);

                    string _msg = "Resumo de DFe emitidas";
                    this.lblTitle.Text = this.Title = _msg;

                    break;
                case TipoRelatorioGerencial.RESUMO_NOTA_RECEBIMENTOS:
                    PermissionValidatorBLL.valPermissao(Tela.RelResumo_NotasPorPagamento);
                    LogBLL.save(default(TipoPermissionEnumerator), Tela.RelResumo_NotasPorPagamento.logAcessou(), Tela.RelResumo_NotasPorPagamento, false);

                    _msg = "DFe por pagamento";
                    this.lblTitle.Text = this.Title = _msg;
                    // The payment reports start with the print date kind, replacing the index 0
                    // chosen in the constructor.
                    this.cbTipoData.selectIndexFromIntValue((int)TIPO_DATA_RELATORIO.DATA_IMPRESSAO);
                    break;
                case TipoRelatorioGerencial.RESUMO_NOTA_RECEBIMENTOS_DIARIO:
                    PermissionValidatorBLL.valPermissao(Tela.RelResumo_NotasPorPagamentoDiario);
                    LogBLL.save(default(TipoPermissionEnumerator), Tela.RelResumo_NotasPorPagamentoDiario.logAcessou(), Tela.RelResumo_NotasPorPagamentoDiario, false);
                    _msg = "DFe diário por pagamento";
                    this.lblTitle.Text = this.Title = _msg;
                    this.cbTipoData.selectIndexFromIntValue((int)TIPO_DATA_RELATORIO.DATA_IMPRESSAO);
                    break;
                case TipoRelatorioGerencial.RESUMO_ENTREGA: {
                    PermissionValidatorBLL.valPermissao(Tela.RelEntregaResumido);
                    LogBLL.save(default(TipoPermissionEnumerator), Tela.RelEntregaResumido.logAcessou(), Tela.RelEntregaResumido, false);

                    _msg = "Entregas resumido";
                    this.lblTitle.Text = this.Title = _msg;

                    // Delivery reports have no status, DFe model or date-kind filter. They show
                    // only the day/hour row, so the window shrinks to 300.
                    this.laySituacao.Visibility = this.layModeloDfe.Visibility = this.layTipoData.Visibility = Visibility.Collapsed;
                    this.layData.Visibility = Visibility.Visible;
                    this.Height = 300;
                }
                break;

                case TipoRelatorioGerencial.DETALHADO_ENTREGA: {
                        PermissionValidatorBLL.valPermissao(Tela.RelEntregaDetalhado);
                        LogBLL.save(default(TipoPermissionEnumerator), Tela.RelEntregaDetalhado.logAcessou(), Tela.RelEntregaDetalhado, false);

                        _msg = "Entregas detalhado";
                        this.lblTitle.Text = this.Title = _msg;
                        this.laySituacao.Visibility = this.layModeloDfe.Visibility = this.layTipoData.Visibility = Visibility.Collapsed;
                        this.layData.Visibility = Visibility.Visible;
                        this.Height = 300;
                    }
                    break;
            }
        }

        /// <summary>
        /// Valida se a data inicial e final foram preenchidas corretamente
        /// </summary>
        private void validForm() {
            // A date equal to 1 Jan 1900 counts as missing. Equal start and end dates pass the
            // last check.
            if (dtInicial.Equals(new DateTime(1900, 1, 1))) throw new Util.Exceptions.ExceptionFP("Data inicial é obrigatório");
            if (dtFinal.Equals(new DateTime(1900, 1, 1))) throw new Util.Exceptions.ExceptionFP("Data final é obrigatório");
            if (dtInicial > dtFinal) throw new Util.Exceptions.ExceptionFP("A data inicial não pode ser maior que a data final");
        }

        /// <summary>
        /// Mensagens internas do programa 
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="img"></param>
        /// <returns></returns>
        public bool mensagemPdv(string msg, MessageBoxImage img = MessageBoxImage.None) {
            // The owner is the window holding this control and the caption is empty. With OK as
            // the only button, the result is true when the user presses OK.
            MessageBoxResult msgResult =
            DevExpress.Xpf.WindowsUI.WinUIMessageBox.Show(Window.GetWindow(this), Empty, msg, MessageBoxButton.OK, img);
            return (msgResult == MessageBoxResult.OK);
        }

        /// <summary>
        /// Confirmação do formulário para a geração do relatório
        /// </summary>
        private void confirmForm() {
            try {

                // The fields are refreshed here so that validation and printing use what the user
                // typed, not the constructor defaults.
                dtInicial = this.txtSearch_DataIN.toDateTime();
                dtFinal = this.txtSearch_DataFN.toDateTime();

                validForm();
                // When no model is selected, 0 is cast to MODELO.
                MODELO modelo = (MODELO)cbModeloDfe.getIntValue(returnZeroNoneSelected: true);
                // The date kind is parsed from the combo's string value. Its description is passed
                // to the print methods as a header label.
                TIPO_DATA_RELATORIO tipoData = this.cbTipoData.getStringValue().toEnum<TIPO_DATA_RELATORIO>();

                switch (this.tipoRelatorio) {
                    case TipoRelatorioGerencial.RESUMO_NOTA_ESPECIE:
                        // Status is read with returnZeroNoneSelected false, while the payment
                        // reports pass true. The notes are sorted by note number before printing.
                        var notas = MovimentoBLL.listNFe_BySituacao(
                            Login.get.Filial, 
                            Movimento.TIPO_MOVIMENTO.SAIDA, 
                            this.cbStatus.getIntValue(false), 
                            dtInicial, dtFinal, 
                            modelo, tipoData, false)
                            .OrderBy(i => i.Dados_NFe.Numero_Nota)
                            .ToList();

                        TicketBLL.printRelResumoNota(notas, dtInicial, dtFinal, modelo, tipoData.toStringDescription());
                        break;
                    case TipoRelatorioGerencial.RESUMO_NOTA_RECEBIMENTOS: {
                        // Both payment reports build the same parameter and run the same query.
                        // Only the TicketBLL print method differs.
                        var param = new RelNfeParameter(Login.get.Filial, new DateRangeVr(dtInicial, dtFinal),  Movimento.TIPO_MOVIMENTO.SAIDA, modelo, this.cbStatus.getIntValue(returnZeroNoneSelected: true), tipoData);

                            List<RelVendasPorRecebimento> vendasPorRecebimentos = RelVendasPorRecebimentoBLL.relatNFAutorizadas(param);

                            TicketBLL.printRelResumoNotaPorPagamento(vendasPorRecebimentos, dtInicial, dtFinal, modelo, tipoData.toStringDescription());
                            break;
                        }
                    case TipoRelatorioGerencial.RESUMO_NOTA_RECEBIMENTOS_DIARIO: {
                            var param = new RelNfeParameter(Login.get.Filial, new DateRangeVr(dtInicial, dtFinal), Movimento.TIPO_MOVIMENTO.SAIDA, modelo, this.cbStatus.getIntValue(returnZeroNoneSelected: true), tipoData);

                            var vendasPorRecebimentos = RelVendasPorRecebimentoBLL.relatNFAutorizadas(param);

                            TicketBLL.printRelResumoNotaPorPagamentoDiario(vendasPorRecebimentos, dtInicial, dtFinal, modelo, tipoData.toStringDescription()); 
                            break;
                        }

                    case TipoRelatorioGerencial.RESUMO_ENTREGA: {
                            // The cbData integer chooses the day or hour grouping of the summary.
                            var param = Rel_Entregas_ResumidoBLL.listEntregasResumidoPorPeriodo(dtInicial, dtFinal, this.cbData.getIntValue());
                            TicketBLL.printRelatorioEntregasResumido(param, dtInicial, dtFinal); 
                            break;
                        }

                    case TipoRelatorioGerencial.DETALHADO_ENTREGA: {
                            // The detailed delivery report builds its own parameter object in
                            // callRelEntregaDetalhado.
                            this.callRelEntregaDetalhado();
                            break;
                        }
                }

                // Close is reached only when the selected branch returns without an exception, so
                // a failed report leaves the dialog open for correction.
                Close();
            } catch (Exception) {
                throw;
            }
        }

        private void callRelEntregaDetalhado() {
            // The query range is read from the editors again with getDateTimeValue. The print
            // header uses the dtInicial/dtFinal fields that confirmForm set just before this call.
            RelEntregaParameter _param = new RelEntregaParameter(
                new DateRangeVr(
                    this.txtSearch_DataIN.getDateTimeValue(),
                    this.txtSearch_DataFN.getDateTimeValue())) {
                TipoData = this.cbData.getIntValue()
            };

            // The same cbData day/hour value as in the summary report goes into TipoData.
            var _entregas = GerencialRelatorioBLL.Rel_Entregas_DetalhadoBLL.listEntregaDetalhado(_param);

            TicketBLL.printRelatorioEntregasDetalhado(_entregas, dtInicial, dtFinal); 
        }
        #endregion

        #region [ EVENTOS ]
        private void btnFechar_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Escape closes the window without printing.
        /// </summary>
        private void DXWindow_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) Close();
        }

        private void DXWindow_PreviewKeyDown(object sender, KeyEventArgs e) {
            // PreviewKeyDown tunnels, so Enter is caught before the focused control handles it. It
            // runs the report from any field except when the close button has focus.
            if (e.Key.Equals(Key.Return) && !this.btnFechar.IsFocused) {
                try {
                    confirmForm();
                } catch (Util.Exceptions.ExceptionFP exFP) {
                    // Validation failures from ExceptionFP appear in the program's own warning
                    // box. Any other error falls through to the plain message box below.
                    mensagemPdv(exFP.getExceptionMessage(), MessageBoxImage.Exclamation);
                } catch (Exception ex) {
                    MessageBox.Show(ex.getExceptionMessage());
                }
            }
        }

        /// <summary>
        /// The same confirm-and-report path as Enter, with the same split between ExceptionFP
        /// warnings and other errors.
        /// </summary>
        private void btnImprimir_Click(object sender, RoutedEventArgs e) {
            try {
                confirmForm();
            } catch (Util.Exceptions.ExceptionFP exFP) {
                mensagemPdv(exFP.getExceptionMessage(), MessageBoxImage.Exclamation);
            } catch (Exception ex) {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }

        /// <summary>
        /// Método para mudar a mascara do campo data para dia, mês, ano e hora se necessário
        /// </summary>
        /// <param name="setDefault">Seta a mascara para dia, mês e ano. Entra no else se ele for false</param>
        private void changeMaskData(bool setDefault = false) {
            // setDefault true forces a date-only mask on both editors whatever cbData holds.
            if (setDefault) {
                this.txtSearch_DataIN.Mask = "dd/MM/yyyy";
                this.txtSearch_DataFN.Mask = "dd/MM/yyyy";
            } else {
                // DIA gives a date-only mask and leaves the values untouched. A cbData value that
                // matches neither DIA nor HORA leaves the masks unchanged.
                if (this.cbData.getIntValue().Equals(Entity.Reports.Rel_Entregas_Resumido.TIPO_DATA.DIA.toInt())) {
                    this.txtSearch_DataIN.Mask = "dd/MM/yyyy";
                    this.txtSearch_DataFN.Mask = "dd/MM/yyyy";
                }
                else if (this.cbData.getIntValue().Equals(Entity.Reports.Rel_Entregas_Resumido.TIPO_DATA.HORA.toInt())) {
                    // HORA switches to a date-and-time mask. It then replaces the start and end
                    // values with getStartOfDay and getEndOfDay of the editors, so the time parts
                    // are reset whenever hour mode is chosen.
                    this.txtSearch_DataIN.Mask = "dd/MM/yyyy HH:mm:ss";
                    this.txtSearch_DataFN.Mask = "dd/MM/yyyy HH:mm:ss";
                    this.txtSearch_DataIN.EditValue = this.txtSearch_DataIN.getStartOfDay();
                    this.txtSearch_DataFN.EditValue = this.txtSearch_DataFN.getEndOfDay();
                }
            }
        }

        /// <summary>
        /// The mask is recomputed from cbData's current value each time this handler fires, never
        /// with setDefault.
        /// </summary>
        private void cbTipo_SelectedIndexChanged(object sender, RoutedEventArgs e) {
            this.changeMaskData();
        }
        #endregion
    }
}
