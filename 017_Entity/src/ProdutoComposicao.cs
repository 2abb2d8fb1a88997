using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class ProdutoComposicao
    {
        [Key]
        public Guid Ide { get; set; }

        #region LOOKUP

        public string Produto__Codigo { get => this.Produto.Codigo; set => this.Produto.Codigo = value; }

        //Essa propriedade, no Codigo C#, server apenas para recuperar o Produto pelo Codigo, já que o ID não é conhecido.
        public Guid Produto__Ide { get => this.Produto.Ide; set => this.Produto.Ide = value; }
        #endregion

        #region Propriedades

        public bool BaixarEstoque { get; set; }
        public bool AlterarComposicao { get; set; }

        public decimal QtdeEstimada { get; set; }

        public List<ProdutoInsumo> Insumos { get; set; }

        public Produto Produto { get; set; }

        public DateTime DataAlteracao { get; set; }

        public int TipoBaixaComposicao { get; set; }
        #endregion

        #region  DEPRECIADOS
        public enum TIPO
        {
            [Description("")]
            NONE = 0,
            [Description("Fabricação")]
            FABRICACAO,
            [Description("Desagregação")]
            DESAGREGACAO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Fabricação")] Composicao = FABRICACAO,
            [System.ComponentModel.Description("Desagregação")] Desagregacao = DESAGREGACAO,
            [System.ComponentModel.Description("Fabricação")] Fabricacao = FABRICACAO,
        }

        /* Como podemos ter a mesma linha de insumo com a mesma tabela 2 vezes, 
          * um como Composição e outro como desagregação, então é possível ter a linha 1 com 2 registros. 
          * Isso porque não é possível ter na unique a tabela, pois é a tabela do produto Filho, 
          * e não é possível ter o produto, pois senão um caso filho e pai não seriam aceitos.*/

        public int Id { get; set; }			//Depreciado, mas id não retirado

        public int Status { get; set; }

        /// <summary>
        /// Depreciado. Campo antigo que identificava de é '0' Composição ou '1' Desagregação.
        /// Hoje é utilizado o Status para esse controle;
        /// </summary>
        public int Tipo { get; set; }

        /// <summary>
        /// Deve ser usado para nova versão!
        /// Decide se a Composição será Composição de Fabricação ou apenas de Desagregação.
        /// </summary>
        public bool DesagruparItens { get; set; }
        #endregion

        public bool SaveWeb { get; set; }

        public decimal CustoEstimado { get; set; }

        public enum TIPO_BAIXA
        {
            [Description("Baixa quantidade do insumo multiplicando pelo fator de conversao")]
            MULTIPLICA_QUANTIDADE = 0,
            [Description("Baixa quantidade do insumo sem multiplicar pelo fator de conversao")]
            NAO_MULTIPLICA_QUANTIDADE,
            [System.ComponentModel.Description("Baixa quantidade do insumo multiplicando pelo fator de conversao")] QUANTIDADE = MULTIPLICA_QUANTIDADE,
            [System.ComponentModel.Description("Baixa quantidade do insumo multiplicando pelo fator de conversao")] POR_UNIDADE = MULTIPLICA_QUANTIDADE
        }

        #region (/) CONSTRUTORES
        public ProdutoComposicao() : base()
        {
            Ide = System.Guid.Empty;

            Produto = new Produto();

            BaixarEstoque = false;
            AlterarComposicao = false;

            QtdeEstimada = 0;

            Insumos = new List<ProdutoInsumo>();

            DataAlteracao = new DateTime(1900, 1, 1);

            TipoBaixaComposicao = TIPO_BAIXA.MULTIPLICA_QUANTIDADE.toInt();

            //Depreciados
            Id = 0;
            Status = Util.Enumerators.Registro.Status.Active.toInt();
            Tipo = TIPO.NONE.toInt();                         //Depreciado, mas campo não retirado
            DesagruparItens = false;

            SaveWeb = false;
            CustoEstimado = 0;
        }
        #endregion

        public string getTipo { get { return ((TIPO)Tipo).toStringDescription(); } }

        #region (/) Metodos

        /// <summary>
        /// Adiciona o insumo a lista pública do objeto
        /// </summary>
        /// <param name="insumo">É o insumo a ser adicionado na composição</param>
        public void AddInsumo(ProdutoInsumo insumo)
        {
            Insumos.Add(insumo);
        }


        /// <summary>
        /// Remove o insumo dado o valor da linha, se a linha for igual a 0 remove todos os itens da lista.
        /// </summary>
        /// <param name="item_linha"></param>
        public void RemoveInsumo(int item_linha)
        {
            if (item_linha.isZero())
            {
                foreach (ProdutoInsumo item in OnlyInsumosOrProdutoFinal)
                {
                    item.Status = Util.Enumerators.Registro.Status.Removed.toInt();
                }
            }
            else
            {
                OnlyInsumosOrProdutoFinal.First(i => i.Linha == item_linha).Status = Util.Enumerators.Registro.Status.Removed.toInt();
            }

            recalculeLinhas();
        }

        public void RemovePerda(int item_linha)
        {
            if (item_linha.isZero())
            {
                foreach (ProdutoInsumo item in PerdasAtivas)
                {
                    item.Status = Util.Enumerators.Registro.Status.Removed.toInt();
                }
            }
            else
            {
                PerdasAtivas.First(i => i.Linha == item_linha).Status = Util.Enumerators.Registro.Status.Removed.toInt();
            }

            recalculeLinhasPerdas();
        }

        public int getNextLinha() => OnlyInsumosOrProdutoFinalAtivos.Count() + 1;
        public int getNextLinhaPerda() => PerdasAtivas.Count() + 1;
        #endregion



        #region PRIVATE METHODS
        //Foi implementado dessa forma para podermos limpar as linhas quando existir uma linha sendo apagada
        private void recalculeLinhas()
        {
            int linha = 0;
            foreach (ProdutoInsumo insumo in OnlyInsumosOrProdutoFinal)
            {
                if (insumo.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt()))
                {
                    insumo.Linha = 0;
                }
                else
                {
                    linha++;
                    insumo.Linha = linha;
                }
            }
        }

        private void recalculeLinhasPerdas()
        {
            int linha = 0;
            foreach (ProdutoInsumo perda in OnlyPerdas)
            {
                if (perda.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt()))
                {
                    perda.Linha = 0;
                }
                else
                {
                    linha++;
                    perda.Linha = linha;
                }
            }
        }
        #endregion

        #region PROPRIEDADES PARA O FORM
        public string Produto__Nome => this.Produto.getNome;
        public string Produto__CodigoPadraoFilial => this.Produto.getCodigo_PadraoFilial;


        public List<ProdutoInsumo> OnlyInsumosOrProdutoFinalAtivos => Insumos.Where(i => (i.Tipo.Equals(ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt()) || i.Tipo.Equals(ProdutoInsumo.TIPO.INSUMO.toInt())) && !i.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt())).ToList();

        public List<ProdutoInsumo> OnlyInsumosOrProdutoFinal => Insumos.Where(i => i.Tipo.Equals(ProdutoInsumo.TIPO.INSUMO.toInt()) || i.Tipo.Equals(ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt())).ToList();

        public List<ProdutoInsumo> OnlyPerdas => Insumos.Where(i => i.Tipo.Equals(ProdutoInsumo.TIPO.PERDA.toInt())).ToList();

        public List<ProdutoInsumo> InsumosAtivos => Insumos.Where(i => i.isInsumo() && i.Status.isNotApagado()).ToList();

        public List<ProdutoInsumo> ProdutosFinaisAtivos => Insumos.Where(i =>
        i.Tipo.Equals(ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt())
        && !i.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt())
        ).ToList();

        public List<ProdutoInsumo> PerdasAtivas => Insumos.Where(i =>
        i.Tipo.Equals(ProdutoInsumo.TIPO.PERDA.toInt())
        && !i.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt())
        ).ToList();

        public List<ProdutoInsumo> ItensDesagregacaoAtivos => Insumos.Where(i =>
        (i.Tipo.Equals(ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt()) || i.Tipo.Equals(ProdutoInsumo.TIPO.PERDA.toInt()))
        && !i.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt())
        ).ToList();

        public List<ProdutoInsumo> ItensAtivos => Insumos.Where(i =>
        (i.Tipo.Equals(ProdutoInsumo.TIPO.PRODUTO_FINAL.toInt()) || i.Tipo.Equals(ProdutoInsumo.TIPO.PERDA.toInt()) || i.Tipo.Equals(ProdutoInsumo.TIPO.INSUMO.toInt()))
        && !i.Status.Equals(Util.Enumerators.Registro.Status.Removed.toInt())
        ).ToList();

        public List<ProdutoInsumo> InsumosNotApagados => Insumos.Where(i => i.Status.isNotApagado()).ToList();

        public bool isFabricacao() => Tipo.Equals(TIPO.FABRICACAO.toInt());

        #endregion
    }
}
