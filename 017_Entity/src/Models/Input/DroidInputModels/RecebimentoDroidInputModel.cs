/*
 * Carries a payment receipt request from a device: identifiers for the movement, bank account and
 * wallet, card administrators, payment forms and employee, plus the due date, amounts, card
 * numbers and two TEF legs, a main one and an entry one. It inherits host name and MAC handling
 * from BaseDroidInputModel, whose constructor runs first. The constructor gives every member a
 * known value except VencimentosParcela, which is not set here and stays null until assigned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Util;

namespace Entity.Models.Input.DroidInputModels
{
    [DataContract]
    public class RecebimentoDroidInputModel : BaseDroidInputModel
    {
        [DataMember]
        public Guid MovimentoIde { get; set; }

        [DataMember]
        public Guid ContaBancariaIde { get; set; }

        [DataMember]
        public Guid ContaBancariaCarteiraIde { get; set; }

        [DataMember]
        public Guid AdministradoraCartaoIde { get; set; }

        [DataMember]
        public Guid AdministradoraCartaoEntradaIde { get; set; }

        [DataMember]
        public Guid FormaPagamentoIde { get; set; }

        [DataMember]
        public Guid FormaPagamentoEntradaIde { get; set; }

        [DataMember]
        public Guid FuncionarioIde { get; set; }

        [DataMember]
        public Guid FormaPagamentoParcelaIde { get; set; }

        [DataMember]
        public DateTime VencimentoFinanceiro { get; set; }

        [DataMember]
        public bool IsPagamentoPorCodigoBarras { get; set; }

        [DataMember]
        public bool IsPix { get; set; }

        [DataMember]
        public int ParcelaQtde { get; set; }

        [DataMember]
        public decimal ValorRecebimento { get; set; }

        [DataMember]
        public decimal ValorDinheiroComDesconto { get; set; }

        [DataMember]
        public string CartaoNumero { get; set; }

        [DataMember]
        public string CartaoNumeroEntrada { get; set; }

        [DataMember]
        public string CodigoOrValorCreditoCliente { get; set; }

        [DataMember]
        public List<DateTime> VencimentosParcela { get; set; }

        [DataMember]
        public MovimentoTefDroidInputModel MovimentoTef { get; set; }

        [DataMember]
        public MovimentoTefDroidInputModel MovimentoTefEntrada { get; set; }

        public RecebimentoDroidInputModel()
        {
            // One chained assignment sets all nine Guid identifiers to Guid.Empty.
            MovimentoIde =
            ContaBancariaIde =
            ContaBancariaCarteiraIde =
            AdministradoraCartaoIde =
            AdministradoraCartaoEntradaIde =
            FormaPagamentoEntradaIde =
            FormaPagamentoIde =
            FuncionarioIde =
            FormaPagamentoParcelaIde = Guid.Empty;
            // Uses Tool.getDefaultDateTime rather than DateTime's default, matching
            // MovimentoTefDroidInputModel.Data_Comprovante.
            VencimentoFinanceiro = Tool.getDefaultDateTime();
            IsPagamentoPorCodigoBarras =
            IsPix = false;
            // ParcelaQtde starts at 1, so an unset count reads as one installment instead of zero.
            ParcelaQtde = 1;
            // Both amounts start at 0.00M, a zero decimal that keeps a scale of two places.
            ValorRecebimento =
            ValorDinheiroComDesconto = 0.00M;
            // The two card numbers and the credit code start empty, never null.
            CartaoNumeroEntrada =
            CodigoOrValorCreditoCliente =
            CartaoNumero = string.Empty;
            // Both TEF legs get their own instance, so filling one leg never changes the other.
            // Each leg is never null.
            MovimentoTef = new MovimentoTefDroidInputModel();
            MovimentoTefEntrada = new MovimentoTefDroidInputModel();
        }
    }
}
