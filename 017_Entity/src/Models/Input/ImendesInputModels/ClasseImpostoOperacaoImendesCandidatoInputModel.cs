/*
 * Pairs a tax class GUID with a tax class operation GUID as a candidate match.
 */
using System;

namespace Entity.Models.Input.ImendesInputModels
{
    public class ClasseImpostoOperacaoImendesCandidatoInputModel
    {
        public Guid ClasseImposto__Ide { get; set; }
        public Guid ClasseImpostoOperacao__Ide { get; set; }
    }
}
