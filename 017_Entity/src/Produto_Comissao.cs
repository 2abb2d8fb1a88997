using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// A commission band of a product: the percentage or value paid when the sale's margin falls within the band.
    /// </summary>
    [Serializable]
    public class Produto_Comissao
    {
        public Guid Ide { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public decimal Margem_Inicial { get; set; }
        public decimal Margem_Final { get; set; }
        public decimal Comissao_Perc { get; set; }
        public decimal Comissao_Valor { get; set; }
        public decimal ComissaoPercVendedor2 { get; set; }
        public decimal ComissaoValorVendedor2 { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public Produto_Comissao()
        {
            Ide = Guid.Empty;
            Produto__Codigo = string.Empty;
            Produto__Ide = Guid.Empty;
            Margem_Inicial = 0;
            Margem_Final = 0;
            Comissao_Perc = 0;
            Comissao_Valor = 0;
            ComissaoPercVendedor2 = 0;
            ComissaoValorVendedor2 = 0;
            Data_Alteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Ativo.toInt();
            SaveWeb = false;
        }

        /// <summary>
        /// The prices the margins give over the current cost, worked out by the product screen; not
        /// stored.
        /// </summary>
        public decimal Valor_Inicial { get; set; }
        public decimal Valor_Final { get; set; }

        /// <summary>
        /// A row the product screen removes is marked deleted in Status, so saving deletes it.
        /// </summary>
        public bool Ativo
        {
            get => !Status.Equals(Registro.Status.Apagado.toInt());
            set => Status = (value ? Registro.Status.Ativo : Registro.Status.Apagado).toInt();
        }
    }
}
