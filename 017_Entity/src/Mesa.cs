/*
 * Describes a Mesa record, which by Tipo may be a table, a comanda, an order screen or a courier.
 * It derives from its fields the flags, labels, colors and delivery totals that screens and
 * reports bind to. The constructor gives the stored properties neutral starting values and creates
 * the Setor and Funcionario objects that SetorIde and Funcionario__Ide read and write through.
 * Tipo holds a TIPO_MESA value as an int, and the is* checks compare against it. Delivery members
 * work from ListMovimentoDelivery: listOnlyDeliveryAtivos filters it, and the money getters sum
 * the filtered orders and their active financial entries.
 */
using System;
using Util.Extensions;
using Util.Enumerators;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using Util;

namespace Entity
{
    /// <summary>
    /// Only members marked DataMember go into data contract serialization, so Limite, Setor,
    /// Funcionario, Status, the delivery list and every computed getter stay out of it.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Mesa
    {
        #region Enums
        /// <summary>
        /// Several names are aliases: MesaComandaSequencia and EM_SEQUENCIA equal SEQUENCIA, and
        /// NORMAL equals INDIVIDUAL. Each carries the same description text as the member it
        /// equals, so a stored value gets the same label whichever name the caller used.
        /// </summary>
        public enum TIPO_CADASTRO
        {
            [Description("Individual")]
            INDIVIDUAL,
            [Description("Sequencia")]
            SEQUENCIA,
            [System.ComponentModel.Description("Sequencia")] MesaComandaSequencia = SEQUENCIA,
            [Description("Individual")] NORMAL = INDIVIDUAL,
            [Description("Sequencia")] EM_SEQUENCIA = SEQUENCIA
        }

        /// <summary>
        /// NENHUM is 0 and the members after it take the next values in order, so MESA is 1,
        /// COMANDA 2, PEDIDO 3 and ENTREGADOR 4; these ints are what Tipo stores.
        /// </summary>
        public enum TIPO_MESA
        {
            // The KDS record's type of a table joined to another (MovimentoProdutoKdsBLL), no table's own.
            [System.ComponentModel.Description("Jogo")]
            Jogo = 1000,
            [Description("Nenhum")]
            NENHUM = 0,
            [Description("Mesa")]
            MESA,
            [Description("Comanda")]
            COMANDA,
            [Description("Tela de pedido")]
            PEDIDO,
            [Description("Entregador")]
            ENTREGADOR
        }

        /// <summary>
        /// MESA_E_COMANDA is 3, the bitwise union of MESA (1) and COMANDA (2); every other name is
        /// an alias for one of these three values.
        /// </summary>
        public enum FILTRO_TIPO_MESA
        {
            MESA = 1,
            COMANDA = 2,
            MESA_E_COMANDA = 3,
            MesaComanda = MESA_E_COMANDA,
            Mesa = MESA,
            Comanda = COMANDA,
            // The names the Gourmet's callers use
            FILTRO_TIPO_MESA_COMANDA = COMANDA,
            FILTRO_TIPO_MESA_MESA = MESA,
            // The names the PDV's callers use
            TODOS = MESA_E_COMANDA
        }
        #endregion

        #region Construct
        public Mesa()
        {
            this.Reserva__Ide = Guid.Empty;
            this.Ide = Guid.Empty;

            this.Tipo = Mesa.TIPO_MESA.NENHUM.toInt();
            this.Numero = 0;
            this.Lugares = 0;
            this.Limite = Decimal.Zero;
            this.Status = Registro.Status.A.toInt();
            this.Data_Alteracao = this.ReservaData = this.GarcomNotificacaoData = Tool.getDefaultDateTime();
            // Setor and Funcionario must exist before SetorIde and Funcionario__Ide are set below,
            // because SetorIde writes straight into Setor.Ide and would throw a
            // NullReferenceException on a null Setor.
            this.Setor = new Setor();
            this.Funcionario = new Funcionario();

            this.Funcionario__Ide = Guid.Empty;
            this.SetorIde = Guid.Empty;
            this.CodigoCatraca = this.ApelidoComanda = string.Empty;
            this.ListMovimentoDelivery = new List<Movimento>();
            this.SaveWeb = AbertaSemProduto = Inativo = false;
            this.Filial__Codigo = 0;
        }
        #endregion

        #region Propertys

        [DataMember]
        public Guid Ide { get; set; }

        [DataMember]
        public int Numero { get; set; }

        [DataMember]
        public int Lugares { get; set; }

        [DataMember]
        public DateTime ReservaData { get; set; }

        /// <summary>
        /// Holds a TIPO_MESA value as an int; the is* checks compare against it and getTipoMesa
        /// casts it back.
        /// </summary>
        [DataMember]
        public Int32 Tipo { get; set; }

        public Decimal Limite { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public Setor Setor { get; set; }

        /// <summary>
        /// Has no storage of its own: reads and writes go to the Ide of the current Setor object,
        /// so replacing Setor also changes SetorIde.
        /// </summary>
        public System.Guid SetorIde
        {
            get
            {
                return this.Setor.Ide;
            }
            set
            {
                this.Setor.Ide = value;
            }
        }

        public Guid Reserva__Ide { get; set; }
        public Int32 Status { get; set; }

        public Funcionario Funcionario { get; set; }
        /// <summary>
        /// Like SetorIde, it passes through to the Funcionario object. The setter first creates an
        /// empty Funcionario when none is assigned, so an id can still be set after Funcionario was
        /// cleared.
        /// </summary>
        public System.Guid Funcionario__Ide
        {
            get
            {
                return this.Funcionario.Ide;
            }
            set
            {
                if (Funcionario == null)
                    Funcionario = new Funcionario();

                this.Funcionario.Ide = value;
            }
        }
        public string CodigoCatraca { get; set; }

        [DataMember]
        public DateTime GarcomNotificacaoData { get; set; }

        [DataMember]
        public string ApelidoComanda { get; set; }

        public bool SaveWeb { get; set; }

        [DataMember]
        public bool AbertaSemProduto { get; set; }

        public int Filial__Codigo { get; set; }

        public bool Inativo { get; set; }

        #endregion
        #region Custom Rules

        #region Tipo
        public bool isMesa() => this.Tipo.Equals(TIPO_MESA.MESA.toInt());
        public bool isNotMesa() => !this.isMesa();

        public bool isComanda() => this.Tipo.Equals(TIPO_MESA.COMANDA.toInt());
        public bool isNotComanda() => !this.isComanda();

        /// <summary>
        /// An empty comanda is a comanda with AbertaSemProduto set; any other Tipo gives false even
        /// when that flag is set.
        /// </summary>
        public bool isComandaVazia() => this.isComanda() && this.AbertaSemProduto;
        public bool isNotComandaVazia() => !this.isComandaVazia();

        public bool isPedido() => this.Tipo.Equals(TIPO_MESA.PEDIDO.toInt());
        public bool isNotPedido() => !this.isPedido();

        public bool isEntregador() => this.Tipo.Equals(TIPO_MESA.ENTREGADOR.toInt());
        public bool isNotEntregador() => !this.isEntregador();
        /// <summary>
        /// True when the record has no number or ReservaData is not the default date. For example,
        /// Numero 0, or Numero 5 with a reservation date, gives true; only Numero 5 with no
        /// reservation date gives false.
        /// </summary>
        public bool isNotHabilitadaParaAbrirPdv() => this.Numero.isZero() || this.ReservaData.isNotDefaultDate();
        #endregion
        #region Garçom
        /// <summary>
        /// Idle means the minutes in Login.get.Gourmet.TempoOciosidadeMesa have passed since the
        /// given date: with 30 minutes and a date of 10:00, it is true from just after 10:30. It
        /// gives false when no Gourmet setting is loaded, the setting is not above zero, or the
        /// date is the default. The null check comes first, so the later reads never see a null
        /// Gourmet.
        /// </summary>
        public static bool checkIfIdle(DateTime dataAlteracaoOciosidade)
        {
            return Login.get.Gourmet != null &&
                   Login.get.Gourmet.TempoOciosidadeMesa.isGreaterThanZero() &&
                   dataAlteracaoOciosidade.isNotDefaultDate() &&
                   dataAlteracaoOciosidade.AddMinutes((Double)Login.get.Gourmet.TempoOciosidadeMesa) < DateTime.Now;
        }
        public bool isSolicitandoAtendimento() => this.GarcomNotificacaoData.isNotDefaultDate();
        #endregion
        /// <summary>
        /// Always returns two codes, 0 first and then the branch. That branch is the given
        /// filialMesa when it is not zero, otherwise the logged-in branch: 0 with a login branch of
        /// 5 gives {0, 5}, and 3 gives {0, 3}.
        /// </summary>
        public static List<int> getFiltroFilial(int filialMesa = 0)
        {
            return new List<int> { 0, filialMesa.isZero() ? Login.get.Filial.Codigo : filialMesa };
        }
        #endregion

        #region Relatorio

        /// <summary>
        /// 0 gives an empty string, 1 gives "1 pessoa" and 4 gives "4 pessoas"; a negative count
        /// also takes the singular form. The private setter discards any value.
        /// </summary>
        public string getLugares
        {
            get
            {
                if (this.Lugares > 1)
                    return this.Lugares.ToString() + " pessoas";
                else if (this.Lugares == 0)
                    return string.Empty;
                else
                    return this.Lugares.ToString() + " pessoa";
            }
            private set { }
        }
        #endregion

        #region Relatório
        public string SetorNome
        {
            get { return this.Setor.Nome.ToString(); }
        }
        /// <summary>
        /// Casts Tipo back to TIPO_MESA, so a stored 1000 reads as Jogo's description and 2 as
        /// Comanda's.
        /// </summary>
        public string getTipoMesa
        {
            get
            {
                return ((TIPO_MESA)this.Tipo).toStringDescription();
            }
        }
        public string getFuncionarioCodigoWithNome
        {
            get
            {
                return this.Funcionario.getStrCodigoWithNome();
            }
        }
        #endregion

        public bool SelectedForDelivery { get; set; }

        public List<Movimento> ListMovimentoDelivery { get; set; }
        /// <summary>
        /// Shows the in-transit label as soon as any delivery order has SAIU_PARA_ENTREGA,
        /// otherwise the available one. getBackgroundColorStatus and getDotColor use the same test
        /// to choose between their two colors.
        /// </summary>
        public string getSituacao
        {
            get
            {
                return this.ListMovimentoDelivery.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt())) ?
                            Movimento_Delivery_Status.DELIVERY_STATUS_FOR_TILE.TRANSITO.toStringDescription() :
                            Movimento_Delivery_Status.DELIVERY_STATUS_FOR_TILE.DISPONIVEL.toStringDescription();
            }
        }
        public string getForegroundColorStatus
        {
            get
            {
                return "White";
            }
        }
        public string getBackgroundColorStatus
        {
            get
            {
                return this.ListMovimentoDelivery.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt())) ?
                            "#fc605c" :
                            "#34c84a";
            }
        }
        public string getDotColor
        {
            get
            {
                return this.ListMovimentoDelivery.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt())) ?
                            "#fc605c" :
                            "#34c84a";
            }
        }
        /// <summary>
        /// Empty unless getLastDataDelivery finds a date; otherwise it shows the elapsed time from
        /// getTempoDelivery, which looks the date up again.
        /// </summary>
        public string getLastDataDeliveryForGourmet
        {
            get
            {
                return this.getLastDataDelivery().isNotDefaultDate() ? this.getTempoDelivery : string.Empty;
            }
        }
        /// <summary>
        /// Orders out for delivery take priority, and among them the earliest Delivery.Data is
        /// used. Only when none is out does it take the latest Retorno_Data among BAIXA orders;
        /// with neither, it returns the default date. The Any check before each query guarantees
        /// FirstOrDefault finds an element.
        /// </summary>
        public DateTime getLastDataDelivery()
        {
            DateTime ultimaDataDelivery = Tool.getDefaultDateTime();

            if (this.ListMovimentoDelivery.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt())))
            {
                ultimaDataDelivery = this.ListMovimentoDelivery.Where(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt()))
                                                               .OrderBy(i => i.Delivery.Data)
                                                               .FirstOrDefault().Delivery.Data;
            }
            else if (this.ListMovimentoDelivery.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt())))
            {
                ultimaDataDelivery = this.ListMovimentoDelivery.Where(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt()))
                                                               .OrderByDescending(i => i.Delivery.Retorno_Data)
                                                               .FirstOrDefault().Delivery.Retorno_Data;
            }

            return ultimaDataDelivery;
        }
        public string getTempoDelivery
        {
            get
            {
                DateTime ultimaDataDelivery = this.getLastDataDelivery();

                if (ultimaDataDelivery.isDefaultDate()) return string.Empty;

                TimeSpan span = DateTime.Now.Subtract(ultimaDataDelivery);
                // At least one whole day adds a day part: 1 day 2 hours 5 minutes prints "1 dia(s)
                // 2h:05m", while 2 hours 5 minutes prints "2h:05m". Hours are unpadded and minutes
                // are padded to two digits.
                return Math.Truncate(span.TotalDays) > 0 ? string.Format("{0:%d} dia(s) {0:%h}h:{0:mm}m", span) : string.Format("{0:%h}h:{0:mm}m", span);
            }
        }

        /// <summary>
        /// Keeps orders whose Delivery_Status is not BAIXA, CANCELADO or SEM_DELIVERY, building a
        /// new list on each read. Every delivery total and the change below sum over this list.
        /// </summary>
        public List<Movimento> listOnlyDeliveryAtivos
        {
            get
            {
                List<int> statusIgnorados = new List<int>
                {
                    Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt(),
                    Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt(),
                    Movimento_Delivery_Status.DELIVERY_STATUS.SEM_DELIVERY.toInt()
                };
                return this.ListMovimentoDelivery.Where(i => !statusIgnorados.Contains(i.Delivery_Status)).ToList();
            }
        }
        public string getStrValorTotalDelivery
        {
            get
            {
                // "n2" formats with two decimals and the current culture's group separator, e.g.
                // 1234.5 becomes "1,234.50" under an English culture.
                return this.listOnlyDeliveryAtivos.Sum(i => i.Total_Final).ToString("n2");
            }
        }
        public string getStrDinheiroRecebidoDelivery
        {
            get
            {
                // Entry types are strings matched against each enum's description text. Each
                // order's cash entries are summed and rounded before the orders are added up, so
                // rounding happens per order; the card total below works the same way.
                return this.listOnlyDeliveryAtivos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Financeiro_Conta.TIPO.DINHEIRO.toStringDescription())).Sum(j => j.Valor).getRound()).ToString("n2");
            }
        }
        public string getStrCartaoRecebidoDelivery
        {
            get
            {
                return this.listOnlyDeliveryAtivos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription())).Sum(j => j.Valor).getRound()).ToString("n2");
            }
        }
        public string getStrOutrosRecebidoDelivery
        {
            get
            {
                // Other receipts are the active entries that are not cash, card, change or one of
                // the credit types, so a new entry type lands here unless it is added to this
                // list.
                List<string> tipoNaoPermitidosNaSoma = new List<string>()
                {
                    Financeiro_Conta.TIPO.DINHEIRO.toStringDescription(),
                    Financeiro_Conta.TIPO.CARTAO.toStringDescription(),
                    Financeiro_Conta.TIPO.TROCO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
                    Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription()
                };
                return this.listOnlyDeliveryAtivos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => !tipoNaoPermitidosNaSoma.Contains(j.Tipo)).Sum(j => j.Valor).getRound()).ToString("n2");
            }
        }
        /// <summary>
        /// Change equals received minus both order totals, with change and credit entries left out
        /// of received. Nothing received gives zero, and a shortfall stays negative. Received
        /// 100, totals 80 and 0 gives 20.
        /// </summary>
        public decimal getTrocoDelivery
        {
            get
            {
                List<string> tipoNaoPermitidosNaSoma = new List<string>()
                {
                    Financeiro_Conta.TIPO.TROCO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
                    Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription(),
                    Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription()
                };
                // Unlike the other-receipts list, cash and card stay in, so the received amount
                // covers every payment form; each order's sum is rounded before the orders are
                // added.
                var recebido = this.listOnlyDeliveryAtivos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => !tipoNaoPermitidosNaSoma.Contains(j.Tipo)).Sum(j => j.Valor).getRound());
                var total1 = this.listOnlyDeliveryAtivos.Sum(i => i.Total_Final);
                var total2 = this.listOnlyDeliveryAtivos.Sum(i => i.getTroca__Total_Final);
                // A negative received sum also yields zero, since only a value above zero takes
                // the subtraction branch.
                var troco = recebido.isGreaterThanZero() ? (recebido - total1 - total2) : Decimal.Zero;

                return troco;
            }
        }
        public string getStrTrocoDelivery
        {
            get
            {
                return this.getTrocoDelivery.ToString("n2");
            }
        }
        /// <summary>
        /// Zero counts as change, so an exact payment shows "Troco:".
        /// </summary>
        public string getStrTrocoOrFaltaDelivery
        {
            get
            {
                // A shortfall makes getTrocoDelivery negative, which shows "Falta:".
                return this.getTrocoDelivery.isGreaterThanEqualToZero() ? "Troco:" : "Falta:";
            }
        }
        /// <summary>
        /// Selected couriers get fixed tile colors; the others follow the logged-in user's colors.
        /// The border always follows the user's color.
        /// </summary>
        public string getEntregadorTileBackground
        {
            get
            {
                return this.SelectedForDelivery ? "#1b4479" : Login.get.User.getTileBackgroundColor;
            }
        }
        public string getEntregadorTileForeground
        {
            get
            {
                return this.SelectedForDelivery ? "#FFFFFF" : Login.get.User.getTileForegroundColor;
            }
        }
        public string getEntregadorTileBorderBrush
        {
            get
            {
                return Login.get.User.getBorderBrushColorLinha;
            }
        }
    }
}
