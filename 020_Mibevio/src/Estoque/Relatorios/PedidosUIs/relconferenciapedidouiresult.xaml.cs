/*
 * Opens a preview window for an order-checking report. The constructor first validates the
 * request, then picks the report from the parameter's runtime type, generates its document and
 * hands it to the preview control. The validation needs the movement to be a purchase order. The
 * divergence report also needs either the screen permission or approval through a password dialog.
 */
using Entity;
using Entity.Parameter;
using System.Windows;
using DevExpress.Xpf.Core;
using Entity.Parameters.Reports;
using BLL;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Exceptions;
using Entity.Parameter.RelatorioParameter.EstoqueParameter.PedidoParameter;
using MibeVio.Estoque.Relatorios;
using DevExpress.XtraReports.UI;
using MibeVio.Comercial.SaidaUIs;

namespace MibeVio.Estoque.Relatorios.PedidosUIs
{
    public partial class RelConferenciaPedidoUIResult : ThemedWindow
    {
        public RelConferenciaPedidoUIResult(ParameterReportBase parameter)
        {

            InitializeComponent();

            // The check runs before any report is built, so a rejected request throws and no
            // document is generated.
            conferePermissaoParaImpressao(parameter);

            var source = MakeFactory(parameter);
            // The pages are generated here, before the preview receives the report as its source.
            source.CreateDocument();

            DocumentPreview.DocumentSource = source;
        }

        private XtraReport MakeFactory(ParameterReportBase parameter)
        {
            // Only the divergence and checked-quantity parameter types map to a report; any other
            // type throws ExceptionFP.
            switch (parameter)
            {
                case RelConferenciaPedidoDivergenciasParameter item:
                    return new RelConferenciaPedidoDivergenteSource(item as RelConferenciaPedidoDivergenciasParameter);

                case RelConferenciaPedidoQtdeConferidoParameter _:
                    return new RelConferenciaPedidoQtdeConferidoSource(parameter as RelConferenciaPedidoQtdeConferidoParameter);

                default: throw new ExceptionFP("Modelo do relatório não encontrado.");
            }
        }

        public void conferePermissaoParaImpressao(ParameterReportBase parameter)
        {
            if ((parameter as RelConferenciaPedidoParameter).MovimentoPedido.Operacao.isNotPedidoCompra()) throw new ExceptionFP("O movimento selecionado não é um pedido de compra");

            // The quantity report skips this check. The divergence report throws only when the
            // user lacks Permitir on that screen and the password dialog also fails to validate.
            if (parameter is RelConferenciaPedidoDivergenciasParameter &&
                !PermissionValidatorBLL.valPermissaoBool(Tela.RelatorioDivergenciaConferenciaPedido, TipoPermissionEnumerator.Permitir)
                && !callLiberarSenhaConferencia(Tela.RelatorioDivergenciaConferenciaPedido))
                    throw new ExceptionFP("Sem permissão para refazer conferência!");
        }        

        public bool callLiberarSenhaConferencia(Tela telaPermissao, TipoPermissionEnumerator type = TipoPermissionEnumerator.Permitir, bool validaPermissaoNegativa = false)
        {
            // The dialog is modal, so blnValidado is read only after the user closes it.
            var f = new Venda_RapidaUI_ExigeSenhaUser(telaPermissao, type, validaPermissaoNegativa);
            f.ShowDialog();
            return f.blnValidado;
        }
    }
}
