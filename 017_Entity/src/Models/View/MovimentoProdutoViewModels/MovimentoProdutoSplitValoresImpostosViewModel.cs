/*
 * Collects one movement product's total, discount and final value as a flat set of decimals. It
 * also holds the bases and amounts of ICMS, ICMS ST, PIS, COFINS and IPI with their ST variants,
 * the three FCP values, and other, insurance, freight and approximate-tax amounts. The constructor
 * gives every field the same starting value.
 */
using System;

namespace Entity.Models.View.MovimentoProdutoViewModels
{
    public class MovimentoProdutoSplitValoresImpostosViewModel
    {
        public Decimal Valor_Total { get; set; }
        public Decimal Desc_Valor { get; set; }
        public Decimal Valor_Final { get; set; }
        public Decimal Base_ICMS { get; set; }
        public Decimal Valor_ICMS { get; set; }
        public Decimal Base_ICMS_ST { get; set; }
        public Decimal Valor_ICMS_ST { get; set; }
        public Decimal Valor_PIS { get; set; }
        public Decimal ValorPisSt { get; set; }
        public Decimal Base_PIS { get; set; }
        public Decimal BasePisSt { get; set; }
        public Decimal Valor_COFINS { get; set; }
        public Decimal ValorCofinsSt { get; set; }
        public Decimal Base_COFINS { get; set; }
        public Decimal BaseCofinsSt { get; set; }
        public Decimal Valor_IPI { get; set; }
        public Decimal Base_IPI { get; set; }
        public Decimal vFCP { get; set; }
        public Decimal vFCPST { get; set; }
        public Decimal vFCPSTRet { get; set; }
        public Decimal Valor_Outro { get; set; }
        public Decimal Valor_Seguro { get; set; }
        public Decimal Valor_Frete { get; set; }        
        public Decimal Valor_Aprox_Trib { get; set; }

        public MovimentoProdutoSplitValoresImpostosViewModel()
        {
            // new Decimal(0, 0, 0, false, 2) builds zero with a scale of 2, that is 0.00. It
            // compares equal to decimal.Zero but formats as "0.00", so untouched fields print with
            // two decimal places.
            Decimal d = new Decimal(0, 0, 0, false, 2);
            Valor_Total = Desc_Valor = Valor_Final = Base_ICMS = Valor_ICMS = Base_ICMS_ST = Valor_ICMS_ST = Valor_PIS = ValorPisSt = Base_PIS = BasePisSt 
            = Valor_COFINS = ValorCofinsSt = Base_COFINS = BaseCofinsSt = Valor_IPI = Base_IPI = vFCP = vFCPST = vFCPSTRet = Valor_Outro 
            = Valor_Seguro = Valor_Frete = Valor_Aprox_Trib = d;
        }
    }
}
