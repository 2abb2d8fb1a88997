/*
 * Holds the tax rates for one origin and destination pair and chooses which rate applies to a
 * good, based on its origin code. getAliquota and getAliquotaFinal both ask
 * usarAliquotaEstrangeira. That method checks whether the code is in
 * listMercadoriaDeOrigemEstrangeira and whether Destino differs from Origem. When both hold,
 * AliquotaEstrangeira replaces the regular rate. Otherwise Aliquota is used, and the final variant
 * adds FundoCombatePobreza to it.
 */
using System;
using System.Linq;
using Util.Extensions;
namespace Entity
{
    [Serializable]
    public class ICMS_UFs
    {
        public Guid Ide { get; set; }
        public string Origem { get; set; }
        public string Destino { get; set; }
        public decimal Aliquota { get; set; }
        public System.DateTime Data_Alteracao { get; set; }
        public decimal FundoCombatePobreza { get; set; }
        public int Status { get; set; }
        public decimal AliquotaEstrangeira { get; set; }

        public bool SaveWeb { get; set; }

        public ICMS_UFs()
        {
            Ide = Guid.Empty;
            Origem = string.Empty;
            Destino = string.Empty;
            Aliquota = decimal.Zero;
            Data_Alteracao = DateTime.Now;
            Status = 0;
            FundoCombatePobreza = decimal.Zero;
            AliquotaEstrangeira = decimal.Zero;
            SaveWeb = false;
        }


        public decimal getAliquotaFinal(int origemMercadoria)
        {
            // Example: Aliquota 12 and FundoCombatePobreza 2 give 14 for a domestic code. A
            // foreign code sold to a different state gives AliquotaEstrangeira alone, with no fund
            // added.
            return usarAliquotaEstrangeira(origemMercadoria) ? AliquotaEstrangeira : (Aliquota + FundoCombatePobreza);
        }

        /// <summary>
        /// Builds a new four-element array on every call, so callers may change the result freely.
        /// </summary>
        public static int[] listMercadoriaDeOrigemEstrangeira()
        {
            return new int[]{ Produto.ORIGEM_MERCADORIA.ESTRANGEIRA_IMPORTACAO_DIRETA.toInt(),
                              Produto.ORIGEM_MERCADORIA.ESTRANGEIRA_MERCADO_INTERNO.toInt(),
                              Produto.ORIGEM_MERCADORIA.NACIONAL_IMPORTACAO_40A70.toInt(),
                              Produto.ORIGEM_MERCADORIA.NACIONAL_IMPORTACAO_ACIMA70.toInt()};
        }

        public decimal getAliquota(int origemMercadoria)
        {
            return usarAliquotaEstrangeira(origemMercadoria) ? AliquotaEstrangeira : (Aliquota);
        }

        public bool usarAliquotaEstrangeira(int origemMercadoria)
        {
            // Both conditions are required, so a foreign-origin good sold inside its own state
            // still uses the regular rate. Equals is an exact, case-sensitive string comparison.
            return listMercadoriaDeOrigemEstrangeira().Contains(origemMercadoria) && !Destino.Equals(Origem); //destino == origem, é um produto vendido em seu estado de origem.
        }
    }
}
