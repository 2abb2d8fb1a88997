using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity.Models.Input.CresceVendasInputModels
{
    /// <summary>
    /// Payment block of the final report. The coupon is the sale Ide, so a cancellation must send
    /// the same Guid text.
    /// </summary>
    public class CresceVendasEnvioVendaFinalPaymentInputModel
    {
        public string coupon { get; set; }//varchar(100); obrigatório / Identificador(em caracteres alfanuméricos ou numéricos) da venda para curso da área do cliente e NFCE/CFe
        public decimal total { get; set; }//decimal(10,2); obrigatório /Valor total do carrinho (em reais, com erro máximo de 1 centavos)
        public List<CresceVendasEnvioVendaFinalPayMethodsInputModel> paymethods { get; set; }
        public string date { get; set; }//date yyyy-MM-dd, Data da venda(este parâmetro é opcional, caso não informado será usada a data do envio)

        public CresceVendasEnvioVendaFinalPaymentInputModel()
        {
            paymethods = new List<CresceVendasEnvioVendaFinalPayMethodsInputModel>();
        }

        internal static CresceVendasEnvioVendaFinalPaymentInputModel fromMovimento(Movimento movimento)
        {
            var cresceVendasEnvioVendaFinalPaymentInputModel = new CresceVendasEnvioVendaFinalPaymentInputModel();
            cresceVendasEnvioVendaFinalPaymentInputModel.coupon = movimento.Ide.ToString();
            cresceVendasEnvioVendaFinalPaymentInputModel.total = movimento.Total_Final;
            cresceVendasEnvioVendaFinalPaymentInputModel.paymethods = new List<CresceVendasEnvioVendaFinalPayMethodsInputModel>();
            // Change lines are left out, so the payment methods add up to what was actually
            // tendered, not what was handed back.
            foreach (var financeiro in movimento.FinanceiroOnlyAtivos.Where(i => i.isNotTroco()))
                cresceVendasEnvioVendaFinalPaymentInputModel.paymethods.Add(CresceVendasEnvioVendaFinalPayMethodsInputModel.fromMovimento(financeiro));
            // Falls back to the current time when the sale has no financial date.
            // toNFeDateTime(-3) formats the value with a -3 hour offset.
            cresceVendasEnvioVendaFinalPaymentInputModel.date = movimento.EfetivadoFinanceiroData.whenDefaultReturn(System.DateTime.Now).toNFeDateTime(-3);
            return cresceVendasEnvioVendaFinalPaymentInputModel;
        }
    }
}
