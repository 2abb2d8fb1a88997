/*
 * Holds one romaneio: its vehicle, its numeric situation, the movement and product wrappers
 * related to it, and weight and value totals set from outside, plus helpers that build display and
 * log text from them. The constructor and the field initializers give Veiculo,
 * SituacaoAlteradoPor, MovimentoRelacionado, ExpedicaoRelacionada and produtosParaSeremExpedidos
 * non-null values, and the proxy Ide properties and the grouping getters rely on that. The
 * capacity members compare TotalMovimento__PesoBruto with Veiculo.CapacidadeKG. isBlocked stops
 * edits by throwing once the situation is concluded or cancelled. The grouping members collapse a
 * list into one entry per movement, per product code, or per product and grade pair.
 */
using ConstantManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Entity.Models.View.FuncionarioViewModels;

namespace Entity {

    [Serializable]
    public class Romaneio {

        #region Tratativas de excessão
        /// <summary>
        /// These are the messages used with ExceptionFP; inside this class only ROMANEIO_CONCLUIDO
        /// and ROMANEIO_CANCELADO are thrown, both by isBlocked.
        /// </summary>
        public const string NAO_POSSUI_IDE = "Romaneio não possui identificador.";
        public const string NAO_POSSUI_SITUACAO = "Situação não definida.";
        public const string NAO_POSSUI_FILIAL = "Não conseguimos identificar a filial.";
        public const string NAO_POSSUI_NUMERO = "Número romaneio é obrigatório.";
        public const string NAO_POSSUI_VEICULO = "Veículo no romaneio é obrigatório.";
        public const string ROMANEIO_EXISTE_MOVIMENTO_ASSOCIADO = "Existe movimento relacionado a esse romaneio.";
        public const string ERROR_MODO_TELA_NAO_RECONHECIDO = "Não conseguimos identificar o modo da tela de Romaneio.";
        public const string NAO_SELECIONADO = "Selecione um romaneio.";
        public const string NAO_RELACIONADO = "Movimento não está relacionado a um Romaneio.";
        public const string MOVIMENTO_NAO_SELECIONADO = "Movimento não foi encontrado.";
        public const string ROMANEIO_CONCLUIDO = "Operação não permitida, romaneio concluído.";
        public const string ROMANEIO_CANCELADO = "Operação não permitida, romaneio cancelado.";

        #endregion

        #region Enum

        public enum SITUACAO
        {
            /// <summary>
            /// ONLY_ACTIVE and EmAberto are negative, so they never match the codes 1 to 5 that
            /// getImageSituacaoSource and isBlocked test.
            /// </summary>
            [Description("Inativo")]
            ONLY_ACTIVE = -1,

            [Description("")]
            NONE = 0,


            [Description("Em andamento")]
            ANDAMENTO = 1,


            [Description("Em separação")]
            SEPARACAO = 2,


            [Description("Em transporte")]
            TRANSPORTE = 3,


            [Description("Concluído")]
            CONCLUIDA = 4,


            [Description("Cancelado")]
            CANCELADO = 5,
            [System.ComponentModel.Description("Concluído")] Concluido = CONCLUIDA,
            [System.ComponentModel.Description("Cancelado")] Cancelado = CANCELADO,
            [System.ComponentModel.Description("")] NaoDefinida = NONE,
            [System.ComponentModel.Description("Inativo")] Todos = ONLY_ACTIVE,
            EmAberto = -2,
            [System.ComponentModel.Description("Concluído")] CONCLUIDO = CONCLUIDA,
            [System.ComponentModel.Description("Inativo")] TODAS = ONLY_ACTIVE
        }

        #endregion

        #region Propriedades


        public Guid Ide { get; set; }
        public int Id  { get; set; }
        public int Numero { get; set; }
        public int Filial__Codigo { get; set; }
        public DateTime Data { get; set; }
        public Veiculo Veiculo { get; set; }
        /// <summary>
        /// Reads and writes straight through to Veiculo.Ide, so it needs a non-null Veiculo (the
        /// constructor sets one), and a set changes the shared Veiculo object itself.
        /// </summary>
        public Guid Veiculo__Ide { get { return Veiculo.Ide; } set { Veiculo.Ide = value; } }
        public int Situacao { get; set; }
        public DateTime SituacaoData { get; set; }
        public Funcionario SituacaoAlteradoPor { get; set; }
        /// <summary>
        /// Works the same way as Veiculo__Ide, but on SituacaoAlteradoPor.
        /// </summary>
        public Guid SituacaoAlteradoPor__Ide { get { return SituacaoAlteradoPor.Ide; } set { SituacaoAlteradoPor.Ide = value; } }
        public string Descricao { get; set; }
        public Guid Mdfe__Ide { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        #endregion

        /// <summary>
        /// Starts empty, and produtosAgrupadosParaExpedicao reads only this list, so callers must
        /// fill it before grouping.
        /// </summary>
        public List<Movimento_Produto> produtosParaSeremExpedidos = new List<Movimento_Produto>();
        public Expedicao ExpedicaoRelacionada = new Expedicao();



        #region Construtor
        public Romaneio()
        {
            this.Ide = Guid.Empty;
            this.Id  = 0;
            this.Numero = 0;
            this.Filial__Codigo = 0;
            // The date fields start at the shared Tool default rather than at DateTime.MinValue.
            this.Data = Tool.getDefaultDateTime();
            this.Veiculo = new Veiculo();
            // A new romaneio has situation NONE (0), so isBlocked lets it through and
            // getImageSituacaoSource returns an empty string.
            this.Situacao = (int)SITUACAO.NONE;
            this.SituacaoData = Tool.getDefaultDateTime();
            this.SituacaoAlteradoPor = new Funcionario();
            this.Mdfe__Ide = Guid.Empty;
            this.Status = (int)Util.Enumerators.Registro.Status.Ativo;
            this.DataAlteracao = Tool.getDefaultDateTime();

            // Must not be null: ClienteRelacionado and ProdutoRelacionado enumerate it with no
            // null check.
            this.MovimentoRelacionado = new List<Movimento_ProdutoWrapper>();
            this.ExpedicaoRelacionada = new Expedicao();
        }

        #endregion



        #region utils

        /// <summary>
        /// Usado para auxiliar o total usado em maneira métrica, pois enquanto o Cliente não for expedido é o Romaneio que recebe
        /// o valor total do movimento(cliente)
        /// </summary>
        public decimal TotalMovimento__PesoBruto { get; set; }
        /// <summary>
        /// Like PesoBruto, these totals are plain settable values; inside this class only
        /// TotalMovimento__PesoBruto is read, by the capacity members.
        /// </summary>
        public decimal TotalMovimento__PesoLiquido { get; set; }
        public decimal TotalMovimento__TotalFinal { get; set; }
        public decimal TotalMovimento__QtdeMovimento { get; set; }

        /// <summary>
        /// Nome do Veiculo -> (identificação + descrição)
        /// </summary>
        public string Veiculo__Nome { get { return this.Veiculo.getNome; } }

        /// <summary>
        /// Ex: 350/200
        /// </summary>
        public string getCapacidadeVeiculo { get { return TotalMovimento__PesoBruto.toIntOrDecimalString() + "/" + this.Veiculo.CapacidadeKG.toIntOrDecimalString(); } }


        /// <summary>
        /// Se o veiculo está cheio, não deixamos inserir mais movimentos no romaneio
        /// </summary>
        public bool isVeiculoFull { get { return this.TotalMovimento__PesoBruto > this.Veiculo.CapacidadeKG; } }


        /// <summary>
        /// Utilizado para gerar logs de alteração de situação do romaneio
        /// </summary>
        public string getLogConcluiu { get { return String.Format("Concluiu o romaneio: {0} - número: {1}", this.Ide, this.Numero); } }



        /// <summary>
        /// Utilizado para gerar logs de associação de movimento no romaneio
        /// </summary>
        public string getLogAssociou(Movimento movimento) { return String.Format("Associou movimento: {0} no Romaneio:{1} - número: {2}", movimento.getSeqOrIde, this.Ide, this.Numero); }
        /// <summary>
        /// Utilizado para gerar logs de desassociação de movimento no romaneio
        /// </summary>
        public static string getLogRemoveuAssociacao(Movimento movimento) { return String.Format("Removeu associação do movimento: {0} no Romaneio:{1}", movimento.getSeqOrIde, movimento.Romaneio.Ide); }

        /// <summary>
        /// Adds the movement's gross weight only when the movement is not already tied to this
        /// romaneio, so a movement already counted in the total is not counted twice. Example:
        /// total 300 and Peso_Bruto 50 give 350 for a movement from elsewhere and 300 for one whose
        /// Romaneio__Ide equals Ide.
        /// </summary>
        public decimal getCapacidadeCalculada(Movimento movimento)
        {
            return this.TotalMovimento__PesoBruto + ((!movimento.Romaneio__Ide.Equals(this.Ide)) ? movimento.Peso_Bruto : 0);
        }
        /// <summary>
        /// Capacity minus the weight from getCapacidadeCalculada. With CapacidadeKG 500 and a
        /// calculated 350 the result is 150; it turns negative once the load passes capacity.
        /// </summary>
        public decimal getCapacidadeRestante(Movimento movimento)
        {
            return this.Veiculo.CapacidadeKG - getCapacidadeCalculada(movimento);
        }

        /// <summary>
        /// Groups the wrappers by Movimento.Ide and keeps the first Movimento of each group, which
        /// gives a list without duplicate movements in first-seen order. A new list is built on
        /// each read.
        /// </summary>
        public List<Movimento> ClienteRelacionado
        {
            get { return this.MovimentoRelacionado.GroupBy(i => i.Movimento.Ide).Select(i => i.FirstOrDefault(j => j.Movimento.Ide.Equals(i.Key)).Movimento).ToList(); }
        }

        /// <summary>
        /// Builds one new Movimento_Produto per product code, summing Qtde and Valor_Final over the
        /// group; the other fields keep their constructor defaults. Example: two wrappers with the
        /// same code and Qtde 2 and 3 give one entry with Qtde 5.
        /// </summary>
        public List<Movimento_Produto> ProdutoRelacionado
        {
            get { return this.MovimentoRelacionado.GroupBy(i => i.Produto.getCodigo_PadraoFilial).Select(i => new Movimento_Produto() { Produto = i.FirstOrDefault(j => j.Produto.getCodigo_PadraoFilial.Equals(i.Key)).Produto, Qtde = i.Sum(j => j.Movimento_Produto.Qtde), Valor_Final = i.Sum(j => j.Movimento_Produto.Valor_Final) }).ToList(); }
        }

        public string getSituacao
        {
            // Casts the stored int back to SITUACAO; because of the aliases, the description
            // depends on how toStringDescription resolves a shared value.
            get { return ((Romaneio.SITUACAO)this.Situacao).toStringDescription(); }
        }
        public string getImageSituacaoSource
        {
            get
            {
                // Only codes 1 to 5 have an icon path; NONE, the negative codes and any other int
                // give String.Empty.
                switch (this.Situacao)
                {
                    case (int)SITUACAO.ANDAMENTO:
                        return "/Resources/img/icons/andamento.png";
                    case (int)SITUACAO.SEPARACAO:
                        return "/Resources/img/icons/separacao.png";
                    case (int)SITUACAO.TRANSPORTE:
                        return "/Resources/img/icons/transporte.png";
                    case (int)SITUACAO.CONCLUIDA:
                        return "/Resources/img/icons/concluida.png";
                    case (int)SITUACAO.CANCELADO:
                        return "/Resources/img/icons/conferencia.png";
                    default:
                        return String.Empty;
                }
            }
        }


        /// <summary>
        /// Bloqueia alterações do romaneio caso sua situação seja concluida ou cancelada
        /// </summary>
        public void isBlocked()
        {
            // Concluded is checked first, so a romaneio in either end state throws the message for
            // its own state; any other situation returns with no effect.
            if (this.Situacao.Equals((int)SITUACAO.CONCLUIDA))
                throw new ExceptionFP(ROMANEIO_CONCLUIDO);

            if (this.Situacao.Equals((int)SITUACAO.CANCELADO))
                throw new ExceptionFP(ROMANEIO_CANCELADO);
        }
        public List<Movimento_Produto> produtosAgrupadosParaExpedicao()
        {
            // Leaves out items whose Composicao.Ide is empty and groups the rest by product and
            // grade. Each group keeps the first item's Produto, Composicao and Ide, and its Qtde
            // is the sum of the group. Example: three items of the same product and grade with
            // Qtde 1, 2 and 4 become one item with Qtde 7, while the same product in a different
            // grade stays a separate entry.
            var ret =
            (from mp in produtosParaSeremExpedidos.Where(i => i.Composicao.Ide.isEmpty())
             group mp by new { mp.Produto__Ide, mp.ProdutoGrade__Ide } into gmp
             let prod = (from i in gmp select i.Produto).First()
             let composicao = (from i in gmp select i.Composicao).First()
             let qtd = gmp.Sum(i => i.Qtde)
             let qtdConf = gmp.Sum(i => i.QtdeConferencia)
             let ide = (from i in gmp select i.Ide).First()
             let qtdConfPedido = gmp.Sum(i => i.QtdeConferenciaPedido)
             select new Movimento_Produto()
             {
                 Produto = prod,
                 Composicao = composicao,
                 Qtde = qtd,
                 Ide = ide,
                 Produto__Ide = gmp.Key.Produto__Ide
             }).ToList();

            return ret;
        }

        #endregion

        /// <summary>
        /// Set by the constructor, but the public setter can replace it, and any value assigned
        /// here is what the grouping getters enumerate.
        /// </summary>
        public List<Movimento_ProdutoWrapper> MovimentoRelacionado { get; set; }


        /// <summary>
        /// Status da expedição do romaneio, desde que este esteja relacionado
        /// </summary>
        public string ExpedicaoStatus
        {
            get
            {
                // Passes the call to the related Expedicao, which the constructor always creates,
                // so this never reads a null reference unless a caller clears
                // ExpedicaoRelacionada.
                return this.ExpedicaoRelacionada.getExpedicaoSituacao();
            }
        }


        public string getNumero
        {
            get
            {
                // Formats Numero with emptyIfZero, which covers the unset 0 that the constructor
                // assigns.
                return this.Numero.emptyIfZero();
            }
        }


        /// <summary>
        /// The constructor never sets this, so it stays null until a caller assigns it.
        /// </summary>
        public FuncionarioForRomaneioViewModel FuncionarioForSearchRomaneioView { get; set; }
    }
}
