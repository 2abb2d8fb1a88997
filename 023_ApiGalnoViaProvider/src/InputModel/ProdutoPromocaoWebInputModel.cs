/*
 * Carries one ProdutoPromocao record to and from the cloud service. It holds the product and table
 * it applies to, a date and hour window, and quantity, percentage and value figures, with no logic
 * between them.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ProdutoPromocao as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ProdutoPromocaoWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public int Tipo { get; set; }
        public Guid Tabela__Ide { get; set; }
        public DateTime DataIn { get; set; }
        public DateTime DataFn { get; set; }
        /// <summary>
        /// HoraIn and HoraFn are full DateTime values kept apart from DataIn and DataFn. This class
        /// does not reconcile the date part of an hour field or the time part of a date field.
        /// </summary>
        public DateTime HoraIn { get; set; }
        public DateTime HoraFn { get; set; }
        public int DiaSemana { get; set; }
        public decimal Qtde { get; set; }
        public decimal Perc { get; set; }
        public decimal Valor { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int QtdeMaxima { get; set; }
        public int IdScanntech { get; set; }
        public string Descricao { get; set; }
        public decimal QtdeAPagar { get; set; }
        public bool SaveWeb { get; set; }
        public Guid CampanhaPromocional__Ide { get; set; }
        public Guid IdentificadorDaPromocaoParaCampanhaPromocional { get; set; }
        public bool EncerradoCampanhaPromocional { get; set; }
    }
}
