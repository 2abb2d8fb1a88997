/*
 * Production run record. It holds the produced Produto, a ProducaoProduto list of input and loss
 * lines, and three Movimento references. Removing lines never takes them out of the list:
 * RemoveInsumo and RemovePerda mark entries as deleted through Status, then renumber the remaining
 * lines of that kind with recalculeLinhasInsumos. InsumoOnly, PerdaOnly and the similar properties
 * filter out deleted entries on every read, so counts and next-line numbers reflect only live
 * lines. Several id properties create an empty related object on demand before reading or writing
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Producao
    {
       
        /// <summary>
        /// Three values, 1 to 3, each with one alias that carries the same description.
        /// </summary>
        public enum STATUS
        {
            [Description("Pré produção")]
            PRE_PRODUCAO = 1,
            [Description("Pós produção")]
            POS_PRODUCAO = 2,
            [Description("Concluído")]
            CONCLUIDO = 3,
            // The names the production order screen uses for the same values.
            [Description("Pré produção")]
            PREFABRICACAO = PRE_PRODUCAO,
            [Description("Pós produção")]
            POSFABRICACAO = POS_PRODUCAO,
            [Description("Concluído")]
            CONCLUIDA = CONCLUIDO,
        }

        /// <summary>
        /// Two values, 1 and 2. The extra names are aliases and carry the matching description.
        /// </summary>
        public enum TIPO
        {
            [Description("Fabricação")]
            FABRICACAO = 1,
            [Description("Desagregação")]
            DESAGREGACAO = 2,
            // The names the SPED and SINTEGRA code uses for the same values.
            [Description("Fabricação")]
            PRODUCAO = FABRICACAO,
            [Description("Desagregação")]
            DESMONTAGEM = DESAGREGACAO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Desagregação")] Desagrega = DESAGREGACAO,
            [System.ComponentModel.Description("Fabricação")] ORDEM_PRODUCAO = FABRICACAO,
        }
        
        public Guid Ide { get; set; }
        public int Sequencia { get; set; }
        public Guid Movimento__Ide { get; set; }
        /// <summary>
        /// The setter creates a Produto when none exists, but the getter reads Produto directly.
        /// Produto__Ide does the same in both directions.
        /// </summary>
        public string ProdutoProduzido__Codigo { get { return Produto.Codigo; } set { if (Produto == null) {Produto = new Produto();} Produto.Codigo = value; }  }
        public Guid Produto__Ide { get { return Produto.Ide; } set { Produto.Ide = value; } }
        public DateTime DataProducao { get; set; }
        public DateTime DataValidade { get; set; }
        public decimal Qtde { get; set; }

        public bool Efetivado { get; set; }
        public DateTime EfetivadoData { get; set; }

        public Funcionario Funcionario { get; set; }
        /// <summary>
        /// Reading or writing the operator's code creates an empty Funcionario first if needed.
        /// </summary>
        public int Efetivado_Por { get { if (Funcionario == null) { Funcionario = new Funcionario(); } return Funcionario.Codigo; } set { if (Funcionario == null) { Funcionario = new Funcionario(); } Funcionario.Codigo = value; } }
        public Guid EfetivadoPor__Ide { get { if (Funcionario == null) { Funcionario = new Funcionario(); } return Funcionario.Ide; } set { if (Funcionario == null) { Funcionario = new Funcionario(); } Funcionario.Ide = value; } }

        public List<ProducaoProduto> ProducaoProduto { get; set; }
        public Produto Produto { get; set; }

        public string Ordem { get; set; }
        public decimal QtdeEstimada { get; set; }
        public decimal QtdeProduzida { get; set; }
        public int StatusProducao { get; set; }
        public DateTime DataAlteracao { get; set; }

        public int Id { get; set; }
        public int Status { get; set; }
        public int Tipo { get; set; }
        public Movimento MovimentoDesagregado { get; set; }
        public Movimento MovimentoSubprodutos { get; set; }
        public Movimento MovimentoPerda { get; set; }
        /// <summary>
        /// Each of these three id properties creates its Movimento on demand, so a read after the
        /// Movimento was set to null returns Guid.Empty and leaves a new Movimento behind.
        /// </summary>
        public Guid MovimentoDesagregado__Ide { get { if (MovimentoDesagregado == null) MovimentoDesagregado = new Movimento(); return MovimentoDesagregado.Ide; } set { if (MovimentoDesagregado == null) MovimentoDesagregado = new Movimento(); MovimentoDesagregado.Ide = value; } }
        public Guid MovimentoSubprodutos__Ide { get { if (MovimentoSubprodutos == null) MovimentoSubprodutos = new Movimento(); return MovimentoSubprodutos.Ide; } set { if (MovimentoSubprodutos == null) MovimentoSubprodutos = new Movimento(); MovimentoSubprodutos.Ide = value; } }
        public Guid MovimentoPerda__Ide { get { if (MovimentoPerda == null) MovimentoPerda = new Movimento(); return MovimentoPerda.Ide; } set { if (MovimentoPerda == null) MovimentoPerda = new Movimento(); MovimentoPerda.Ide = value; } }
        public int Filial__Codigo { get; set; }
        public string Observacao { get; set; }


        public bool SaveWeb { get; set; }

        public Producao()
        {
            Ide = Guid.Empty;
            Sequencia = 0;
            Movimento__Ide = Guid.Empty;
            DataProducao = Tool.getDefaultDateTime();
            DataValidade = Tool.getDefaultDateTime();
            Qtde = decimal.Zero;
            Efetivado = false;
            EfetivadoData = Tool.getDefaultDateTime();
            Funcionario = new Funcionario ();
            // Writes into the Funcionario created just above.
            Efetivado_Por = 0;
            Ordem = string.Empty;
            QtdeEstimada = decimal.Zero;
            QtdeProduzida = decimal.Zero;
            StatusProducao = 0;
            DataAlteracao = Tool.getDefaultDateTime();
            // The this. prefix makes it explicit that this is the property; elsewhere the type is
            // written as Entity.ProducaoProduto because the bare name also refers to this list.
            this.ProducaoProduto = new List<ProducaoProduto>();
            Produto = new Produto();
            EfetivadoPor__Ide = Guid.Empty;
            Id = 0;
            Tipo = 0;
            SaveWeb = false;
            MovimentoDesagregado = new Movimento();
            MovimentoSubprodutos = new Movimento();
            MovimentoPerda = new Movimento();
            Filial__Codigo = 0;
            Observacao = string.Empty;
        }

        /// <summary>
        /// A default date shows as empty; any other date is formatted as day/month/year.
        /// </summary>
        public string getDataValidade { get { return DataValidade.isDefaultDate() ? string.Empty : DataValidade.ToString("dd/MM/yyyy"); } }
        /// <summary>
        /// These quantity texts use the mask that the produced Produto supplies.
        /// </summary>
        public string getQtde { get { return Qtde.ToString(Produto.getMaskQtde); } }
        public string getQtdeEstimada { get { return QtdeEstimada.ToString(Produto.getMaskQtde); } }
        public string getQtdeProduzida { get { return QtdeProduzida.ToString(Produto.getMaskQtde); } }
        public string getStatus { get {return ((Producao.STATUS)Status).toStringDescription() ; }}
        /// <summary>
        /// Counts only non-deleted inputs. Example: with three live inputs the next line is 4, and
        /// a deleted line numbered 0 does not use up a number.
        /// </summary>
        public int getNextLinhaInsumo() { return InsumoOnly.Count + 1; }
        public int getNextLinhaPerda() { return PerdaOnly.Count + 1; }



        public string Produto__Nome { get { return Produto.getNome; } }
        public string Produto__CodigoPadraoFilial { get { return Produto.getCodigo_PadraoFilial; } }

        /// <summary>
        /// Appends the entry as given. Its type, status and Linha must already be set for the
        /// filtered views and removal to see it.
        /// </summary>
        public void AddInsumo(ProducaoProduto insumo)
        {
            ProducaoProduto.Add(insumo);
        }

        /// <summary>
        /// 0 means remove all inputs and all losses. A value above the live input count does
        /// nothing. Any other value must match a live input's Linha, otherwise First throws; a
        /// negative value takes this path and throws.
        /// </summary>
        public void RemoveInsumo(int item_linha)
        {
            if (item_linha <= InsumoOnly.Count)
            {
                if (item_linha.Equals(0))
                {
                    foreach (var pp in InsumoOnly) 
                        pp.Status = Registro.Status.APAGADO.toInt();

                    foreach (var pp in PerdaOnly) 
                        pp.Status = Registro.Status.APAGADO.toInt();
                }
                else
                {
                    var insumo = InsumoOnly.First(i => i.Linha.Equals(item_linha));
                    insumo.Status = Registro.Status.APAGADO.toInt();

                    // An input's loss is found by the same Produto__Ide. Only the first matching
                    // loss is marked deleted, and the loss lines are then renumbered.
                    if (PerdaOnly.Any(i => i.Produto__Ide.Equals(insumo.Produto__Ide)))
                    {
                        PerdaOnly.First(i => i.Produto__Ide.Equals(insumo.Produto__Ide)).Status = Registro.Status.APAGADO.toInt();
                        recalculeLinhasInsumos(Entity.ProducaoProduto.TIPO.PERDA);
                    }

                }

                recalculeLinhasInsumos(Entity.ProducaoProduto.TIPO.INSUMO);
            }
        }
        /// <summary>
        /// Same rules as RemoveInsumo, restricted to loss lines: 0 clears all of them, and a line
        /// number out of range is ignored.
        /// </summary>
        public void RemovePerda(int item_linha)
        {
            if (item_linha <= PerdaOnly.Count)
            {
                if (item_linha.Equals(0))
                {
                    foreach (var pp in PerdaOnly) 
                        pp.Status = Registro.Status.APAGADO.toInt();
                }
                else
                    PerdaOnly.First(i => i.Linha.Equals(item_linha)).Status = Registro.Status.APAGADO.toInt();

                recalculeLinhasInsumos(Entity.ProducaoProduto.TIPO.PERDA);
            }
        }

        /// <summary>
        /// Matches entries by comparing their Tipo text with the enum's description. It walks them
        /// in list order, giving deleted ones Linha 0 and numbering the rest from 1. Example: live,
        /// deleted, live become 1, 0, 2.
        /// </summary>
        private void recalculeLinhasInsumos(ProducaoProduto.TIPO tipo)
        {
            var linha = 0;
            foreach (var item in ProducaoProduto.Where(i => i.Tipo.Equals(tipo.toStringDescription())))
            {
                if (item.Status.Equals(Registro.Status.APAGADO.toInt()))
                    item.Linha = 0;
                else
                {
                    linha++;
                    item.Linha = linha;
                }
            }

        }

        /// <summary>
        /// Copies Qtde to every entry, including deleted and loss entries. Nothing changes when
        /// Qtde is zero or negative.
        /// </summary>
        public void updateDesagregacaoQtdeNosProdutosFinais()
        {
            if (Qtde > 0)
            {
                foreach (var insumo in ProducaoProduto)
                {
                    insumo.Desagregacao__Qtde = Qtde;//Atualiza a quantidade de desagregação em cada produto que será gerado pela desagregação
                }
            }
        }


        /// <summary>
        /// Each read builds a new list, but its entries are the same objects stored in
        /// ProducaoProduto. That is why setting Status through these views in RemoveInsumo and
        /// RemovePerda changes the stored lines.
        /// </summary>
        public List<ProducaoProduto> InsumoOnly { get { return ProducaoProduto.Where(i => i.isInsumo() && i.Status.isNotApagado()) .ToList(); } }
        public List<ProducaoProduto> InsumoAndPerdaOnly { get { return ProducaoProduto.Where(i => (i.isInsumo() || i.isPerda()) && i.Status.isNotApagado()) .ToList(); } }
        public List<ProducaoProduto> PerdaOnly { get { return ProducaoProduto.Where(i => i.isPerda() && i.Status.isNotApagado()) .ToList(); } }
        public List<ProducaoProduto> ItensAtivos { get { return ProducaoProduto.Where(i => (i.Status.isNotApagado())) .ToList(); } }

        /// <summary>
        /// Compares Tipo with 1 and 2, so Tipo 0, as set by the constructor, is neither kind.
        /// </summary>
        public bool isFabricacao() { return Tipo.Equals(Producao.TIPO.FABRICACAO.toInt()); }
        public bool isDesagregacao() { return Tipo.Equals(Producao.TIPO.DESAGREGACAO.toInt()); }


    }

}
