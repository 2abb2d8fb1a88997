/*
 * Holds one Producao record for the cloud service as plain properties. It links to several
 * movement records through separate Guid members, and to the produced item by both a text code and
 * a Guid.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Producao as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProducaoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Sequencia { get; set; }
        public Guid Movimento__Ide { get; set; }
        public string ProdutoProduzido__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public DateTime DataProducao { get; set; }
        public DateTime DataValidade { get; set; }
        /// <summary>
        /// Qtde, QtdeEstimada and QtdeProduzida are decimals, so fractional quantities pass
        /// unchanged, and nothing here checks that they agree.
        /// </summary>
        public decimal Qtde { get; set; }
        public bool Efetivado { get; set; }
        public DateTime EfetivadoData { get; set; }
        /// <summary>
        /// Efetivado_Por is an int and EfetivadoPor__Ide is a Guid. They differ only in spelling,
        /// and each is filled only from a member with its own exact name.
        /// </summary>
        public int Efetivado_Por { get; set; }
        public Guid EfetivadoPor__Ide { get; set; }
        public string Ordem { get; set; }
        public decimal QtdeEstimada { get; set; }
        public decimal QtdeProduzida { get; set; }
        public int StatusProducao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Id { get; set; }
        public int Status { get; set; }
        public int Tipo { get; set; }
        public Guid MovimentoDesagregado__Ide { get; set; }
        public Guid MovimentoSubprodutos__Ide { get; set; }
        public Guid MovimentoPerda__Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public string Observacao { get; set; }
        public bool SaveWeb { get; set; }
    }
}
