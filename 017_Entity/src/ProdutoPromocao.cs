/*
 * Describes one promotion rule for a product on a price table: its kind, a date window with times
 * and a weekday, quantities, and a percentage or value. Tipo is stored as an int; the is*
 * predicates compare it with single TIPO members, and isVigenteOuFutura filters rules by Status
 * and dates. Campaign copies are built by createPromocaoFromCampanhaPromocional and ended by
 * setPromocaoEncerradoForCampanha.
 */
using System;
using Util;
using System.ComponentModel;
using Util.Extensions;
using Util.Collections;

namespace Entity
{
    [Serializable]
    public class ProdutoPromocao
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public int Tipo { get; set; }

        public TabelaPreco Tabela { get; set; }
        /// <summary>
        /// Reads and writes Tabela.Ide, so it depends on the table created in the constructor and
        /// follows any table assigned later.
        /// </summary>
        public Guid Tabela__Ide
        {
            get { return Tabela.Ide; }
            set { Tabela.Ide = value; }
        }
        public DateTime DataIn { get; set; }
        public DateTime DataFn { get; set; }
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

        /// <summary>
        /// Tabela is created here so Tabela__Ide works on a fresh object;
        /// IdentificadorDaPromocaoParaCampanhaPromocional is not assigned and stays Guid.Empty.
        /// </summary>
        public ProdutoPromocao()
        {
            Ide = Guid.Empty;
            Id = 0;
            Produto__Codigo = string.Empty;
            Produto__Ide = Guid.Empty;
            Tipo = 0;
            Tabela = new TabelaPreco();
            DataIn = Tool.getDefaultDateTime();
            DataFn = Tool.getDefaultDateTime();
            HoraIn = Tool.getDefaultDateTime();
            HoraFn = Tool.getDefaultDateTime();
            DiaSemana = 0;
            Qtde = 0.0M;
            Perc = 0.0M;
            Valor = 0.0M;
            Status = Util.Enumerators.Registro.Status.Inserido.toInt();
            DataAlteracao = Tool.getDefaultDateTime();
            QtdeMaxima = 0;
            IdScanntech = 0;
            Descricao = string.Empty;
            QtdeAPagar = decimal.Zero;
            SaveWeb = false;
            CampanhaPromocional__Ide = Guid.Empty;
            EncerradoCampanhaPromocional = false;
        }

        /// <summary>
        /// Turns the stored DiaSemana number into text through Tool.Dia_Semana.
        /// </summary>
        public string getDia_Semana
        {
            get
            {
                return Tool.Dia_Semana(DiaSemana);
            }
        }

        /// <summary>
        /// True for a rule that is not deleted when both dates are still the default, when today's
        /// date lies inside DataIn..DataFn inclusive, or when DataIn is later than now. Example:
        /// with today the 10th, a window from the 5th to the 15th counts, and so does a start on
        /// the 20th; a window ending on the 8th does not. Hours and weekday are not checked.
        /// </summary>
        public bool isVigenteOuFutura()
        {
            bool r = false;
            if (Status.isNotApagado())
                if (((DataIn.Equals(Tool.getDefaultDateTime()) && DataFn.Equals(Tool.getDefaultDateTime())) || (DataIn <= DateTime.Now.Date && DateTime.Now.Date <= DataFn))
                    || DataIn > DateTime.Now)
                        r = true;
            return r;
        }

        /// <summary>
        /// This and the predicates below each compare the raw Tipo with one member; aliases share
        /// numbers, so a rule stored through PROGRESSIVA or COMPRE_X_E_GANHE_Y also makes this
        /// true.
        /// </summary>
        public bool isAtacarejoAPartir()
        {
            return Tipo.Equals(TIPO.ATACAREJO_A_PARTIR.toInt());
        }

        public bool isAtacarejoACada()
        {
            return Tipo.Equals(TIPO.ATACAREJO_A_CADA.toInt());
        }

        public bool isTempo()
        {
            return Tipo.Equals(TIPO.PROMOCAO_TEMPO.toInt());
        }

        /// <summary>
        /// PROMOCAO_QTDE is the time-and-quantity kind, value 4.
        /// </summary>
        public bool isTempoEQtde()
        {
            return Tipo.Equals(TIPO.PROMOCAO_QTDE.toInt());
        }

        public bool isAtacarejoAPartirPorTempo()
        {
            return Tipo.Equals(TIPO.ATACAREJO_A_PARTIR_POR_TEMPO.toInt());
        }

        public bool isAtacarejoACadaPorTempo()
        {
            return Tipo.Equals(TIPO.ATACAREJO_A_CADA_POR_TEMPO.toInt());
        }

        public bool isLevePague()
        {
            return Tipo.Equals(TIPO.LEVE_PAGUE.toInt());
        }

        /// <summary>
        /// Any non-empty campaign Guid makes the rule part of a campaign; isNotCampanhaPromocional
        /// is its negation.
        /// </summary>
        public bool isCampanhaPromocional()
        {
            return CampanhaPromocional__Ide.isNotEmpty();
        }

        public bool isNotCampanhaPromocional()
        {
            return !isCampanhaPromocional();
        }

        /// <summary>
        /// Builds a new rule with a fresh Ide and the template's kind, window, quantities, amounts,
        /// table and campaign identifier, bound to the given product and campaign, with
        /// DataAlteracao set to now. Id, Produto__Codigo, Descricao, IdScanntech and SaveWeb keep
        /// constructor defaults, and Status starts as Inserido whatever the template's was.
        /// </summary>
        public static ProdutoPromocao createPromocaoFromCampanhaPromocional(ProdutoPromocao promocao, Guid produto__Ide, Guid campanhaPromocional__Ide)
        {
            return new ProdutoPromocao()
            {
                Ide = Guid.NewGuid(),
                Tipo = promocao.Tipo,
                QtdeMaxima = promocao.QtdeMaxima,
                Tabela = promocao.Tabela,
                DataIn = promocao.DataIn,
                DataFn = promocao.DataFn,
                HoraIn = promocao.HoraIn,
                HoraFn = promocao.HoraFn,
                Qtde = promocao.Qtde,
                QtdeAPagar = promocao.QtdeAPagar,
                Perc = promocao.Perc,
                Valor = promocao.Valor,
                DiaSemana = promocao.DiaSemana,
                Produto__Ide = produto__Ide,
                CampanhaPromocional__Ide = campanhaPromocional__Ide,
                DataAlteracao = DateTime.Now,
                IdentificadorDaPromocaoParaCampanhaPromocional = promocao.IdentificadorDaPromocaoParaCampanhaPromocional
            };
        }

        /// <summary>
        /// Marks the rule as ended and deleted together, after which isVigenteOuFutura returns
        /// false for it.
        /// </summary>
        public void setPromocaoEncerradoForCampanha()
        {
            EncerradoCampanhaPromocional = true;
            Status = Util.Enumerators.Registro.Status.Apagado.toInt();
        }

        /// <summary>
        /// Values run from 0 to 7. Every alias reuses one of them and repeats its Description, and
        /// the NONE aliases carry none. Because several names share a number, Enum.ToString on a
        /// stored value may give any one of those names.
        /// </summary>
        public enum TIPO
        {
            NONE = 0,
            [Description("Atacarejo - a partir de...")]ATACAREJO_A_PARTIR = 1,
            [Description("Atacarejo - a cada...")]ATACAREJO_A_CADA = 2,
            [Description("Promoção por tempo")]PROMOCAO_TEMPO = 3,
            [Description("Promoção por tempo e quantidade")]PROMOCAO_QTDE = 4,
            [Description("Atacarejo - a partir de... por tempo")]ATACAREJO_A_PARTIR_POR_TEMPO = 5,
            [Description("Atacarejo - a cada... por tempo")]ATACAREJO_A_CADA_POR_TEMPO = 6,
            [Description("Leve e pague por tempo")]LEVE_PAGUE = 7,
            SEM_PROMOCAO = NONE,
            Sem_Promocao = NONE,
            [System.ComponentModel.Description("Promoção por tempo")] PERIODO_PROM = PROMOCAO_TEMPO,
            [System.ComponentModel.Description("Promoção por tempo")] PRECO = PROMOCAO_TEMPO,
            [System.ComponentModel.Description("Promoção por tempo")] Promocao_Etiqueta = PROMOCAO_TEMPO,
            [System.ComponentModel.Description("Promoção por tempo")] PorTempo = PROMOCAO_TEMPO,
            [System.ComponentModel.Description("Promoção por tempo e quantidade")] PorQtde = PROMOCAO_QTDE,
            [System.ComponentModel.Description("Atacarejo - a partir de...")] AtacarejoAPartir = ATACAREJO_A_PARTIR,
            [System.ComponentModel.Description("Atacarejo - a cada...")] AtacarejoCada = ATACAREJO_A_CADA,
            [System.ComponentModel.Description("Atacarejo - a partir de... por tempo")] AtacarejoPorTemporAPartir = ATACAREJO_A_PARTIR_POR_TEMPO,
            [System.ComponentModel.Description("Atacarejo - a cada... por tempo")] AtacarejoPorTemporCada = ATACAREJO_A_CADA_POR_TEMPO,
            [System.ComponentModel.Description("Leve e pague por tempo")] LevePague = LEVE_PAGUE,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Atacarejo - a cada...")] REGRESSIVA = ATACAREJO_A_CADA,
            [System.ComponentModel.Description("Atacarejo - a cada... por tempo")] FIDELIDADE = ATACAREJO_A_CADA_POR_TEMPO,
            [System.ComponentModel.Description("Atacarejo - a partir de...")] PROGRESSIVA = ATACAREJO_A_PARTIR,
            [System.ComponentModel.Description("Atacarejo - a partir de... por tempo")] FIXA = ATACAREJO_A_PARTIR_POR_TEMPO,
            [System.ComponentModel.Description("Promoção por tempo e quantidade")] COMBO = PROMOCAO_QTDE,
            [System.ComponentModel.Description("Promoção por tempo e quantidade")] MEIO_A_MEIO = PROMOCAO_QTDE,
            [System.ComponentModel.Description("Leve e pague por tempo")] APENAS_O_2 = LEVE_PAGUE,
            // The names the product window's promotion tab uses for the same values.
            PORCENTO = NONE,
            [System.ComponentModel.Description("Atacarejo - a partir de...")] COMPRE_X_E_GANHE_Y = ATACAREJO_A_PARTIR,
            [System.ComponentModel.Description("Atacarejo - a cada...")] PACK_QUANTITATIVO = ATACAREJO_A_CADA,
            [System.ComponentModel.Description("Promoção por tempo e quantidade")] APARTIR_DIA_E_HORA = PROMOCAO_QTDE,
            [System.ComponentModel.Description("Promoção por tempo")] DIA_HORA = PROMOCAO_TEMPO,
            [System.ComponentModel.Description("Atacarejo - a partir de... por tempo")] PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MENORES = ATACAREJO_A_PARTIR_POR_TEMPO,
            [System.ComponentModel.Description("Atacarejo - a cada... por tempo")] PRODUTO_SIMILAR_QTDE_UPGRADE_ITENS_MAIORES = ATACAREJO_A_CADA_POR_TEMPO,
            [System.ComponentModel.Description("Leve e pague por tempo")] COMPRAR_ITEM_E_PAGAR_COM_OUTROS_ITENS = LEVE_PAGUE,
        }
    }
}
