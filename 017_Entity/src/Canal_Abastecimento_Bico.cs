/*
 * Represents one entry of a Canal_Abastecimento with its Produto, price table, channel and closing
 * litre and value totals. The properties ending in "__" expose the linked objects' codes and ids
 * as flat values and create an empty object when the link is null. Produto__Preco is derived: each
 * read calls getPrecoTabela, which looks up the product's price for the linked price table.
 */
using System;
using System.Linq;

namespace Entity
{
    [Serializable]
    public class Canal_Abastecimento_Bico
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Codigo { get; set; }
        public Produto Produto { get; set; }
                public string Produto__Codigo
        {
            get
            {
                if (Produto == null)
                    Produto = new Produto();
                return Produto.Codigo;
            }
            set
            {
                if (Produto == null)
                    Produto = new Produto();
                Produto.Codigo = value;
            }
        }
        public TabelaPreco Tabela_Preco { get; set; }
                public Guid Tabela_Preco__Ide
        {
            get
            {
                if (Tabela_Preco == null)
                    Tabela_Preco = new TabelaPreco();
                return Tabela_Preco.Ide;
            }
            set
            {
                if (Tabela_Preco == null)
                    Tabela_Preco = new TabelaPreco();
                Tabela_Preco.Ide = value;
            }
        }
        public Canal_Abastecimento Canal { get; set; }
                /// <summary>
                /// Creating a missing Canal here also builds that channel's empty entry list and
                /// Filial.
                /// </summary>
                public Guid Canal__Ide
        {
            get
            {
                if (Canal == null)
                    Canal = new Canal_Abastecimento();
                return Canal.Ide;
            }
            set
            {
                if (Canal == null)
                    Canal = new Canal_Abastecimento();
                Canal.Ide = value;
            }
        }
        public decimal Encerramento_Litro { get; set; }
        public decimal Encerramento_Valor { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// The setter ignores its value, so assigning it, as the constructor does, changes nothing;
        /// every read recomputes the price.
        /// </summary>
        public decimal Produto__Preco 
        {
            get
            {
                return getPrecoTabela();
            }
            set
            {

            }
        }

        public DateTime Data_Alteracao { get; set; }

        public Canal_Abastecimento_Bico()
        {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = string.Empty;
            Canal = new Canal_Abastecimento();                                
            Produto = new Entity.Produto();
            Tabela_Preco = new TabelaPreco();            
            Encerramento_Litro = 0;
            Encerramento_Valor = 0;
            Produto__Preco = 0;
            Status = 0;
            Data_Alteracao = new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// Takes the first ProdutoPreco whose TabelaPreco__Ide equals this entry's table Ide; with
        /// prices (X, 5.00) and (Y, 6.49) and table Y it returns 6.49, and with no match it returns
        /// 0.
        /// </summary>
        public decimal getPrecoTabela()
        {
            ProdutoPreco preco = Produto.Precos.FirstOrDefault(i => i.TabelaPreco__Ide.Equals(Tabela_Preco__Ide));

            return preco != null ? preco.Preco : 0;
        }
    }
}
