/*
 * Models a delivery batch: the courier, the employees recorded for the return and as responsible,
 * its dates, the movements and products it carries, and fields for an external courier, tracking
 * URL and request id. Each Funcionario link has int-code and Guid proxy properties that create an
 * empty Funcionario on first use, so reading them never meets a null reference. The date
 * 1900-01-01 marks unset dates, and getDataSaida turns it into null. The tile members sum the
 * movements' active payments by type to show totals, change or shortfall, and elapsed time, and
 * they pick colors from the selection flag and the movements' delivery status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Delivery
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Entregador__Codigo
        {
            get
            {
                // Lazily creates the Funcionario, so the proxy still works after Entregador was
                // set to null. The same pattern backs the Retorno_Por and Responsavel proxies.
                if (this.Entregador == null) this.Entregador = new Funcionario();
                return this.Entregador.Codigo;
            }
            set
            {
                if (this.Entregador == null) this.Entregador = new Funcionario();
                this.Entregador.Codigo = value;
            }
        } // Para funções internas funcionar
        public Guid Entregador__Ide
        {
            get
            {
                if (this.Entregador == null) this.Entregador = new Funcionario();
                return this.Entregador.Ide;
            }
            set
            {
                if (this.Entregador == null) this.Entregador = new Funcionario();
                this.Entregador.Ide = value;
            }
        } // Para funções internas funcionar

        public Funcionario Entregador { get; set; }
        public DateTime Data { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public List<Movimento> Movimentos { get; set; }
        public List<Movimento_Produto> Movimento_Produtos { get; set; }

        public DateTime Retorno_Data { get; set; }
        public Funcionario Retorno_PorObj { get; set; }
        public int Retorno_Por
        {
            get
            {
                if (this.Retorno_PorObj == null) this.Retorno_PorObj = new Funcionario();
                return this.Retorno_PorObj.Codigo;
            }
            set
            {
                if (this.Retorno_PorObj == null) this.Retorno_PorObj = new Funcionario();
                this.Retorno_PorObj.Codigo = value;
            }
        } // Para funções internas funcionar
        public Guid Retorno_Por__Ide
        {
            get
            {
                if (this.Retorno_PorObj == null) this.Retorno_PorObj = new Funcionario();
                return this.Retorno_PorObj.Ide;
            }
            set
            {
                if (this.Retorno_PorObj == null) this.Retorno_PorObj = new Funcionario();
                this.Retorno_PorObj.Ide = value;
            }
        } // Para funções internas funcionar
        public Funcionario ResponsavelObj { get; set; }
        public int Responsavel
        {
            get
            {
                if (this.ResponsavelObj == null) this.ResponsavelObj = new Funcionario();
                return this.ResponsavelObj.Codigo;
            }
            set
            {
                if (this.ResponsavelObj == null) this.ResponsavelObj = new Funcionario();
                this.ResponsavelObj.Codigo = value;
            }
        } // Para funções internas funcionar
        public Guid Responsavel__Ide
        {
            get
            {
                if (this.ResponsavelObj == null) this.ResponsavelObj = new Funcionario();
                return this.ResponsavelObj.Ide;
            }
            set
            {
                if (this.ResponsavelObj == null) this.ResponsavelObj = new Funcionario();
                this.ResponsavelObj.Ide = value;
            }
        } // Para funções internas funcionar

        public String EntregadorIfood { get; set; } // Necessário para ler o delivery ifood no API de Delivery
        public String TrackingUrl { get; set; }// Necessário para guardar a URL de trackkink

        public Guid IdIfoodSolicitacaoEntregador { get; set; } // Necessário para marcar este delivery para o ifood no aplicativo

        public Guid EnderecoAntigo__Ide { get; set; }
        public string CodigoEntrega { get; set; }
        public Delivery()
        {
            this.IdIfoodSolicitacaoEntregador = this.EnderecoAntigo__Ide = this.Ide = Guid.Empty;
            // Entregador is still null here, so this setter creates a Funcionario with code 0; the
            // next line then replaces it with a fresh one.
            this.Entregador__Codigo = 0;
            this.Entregador = new Funcionario();
            // 1900-01-01 is the unset marker that getDataSaida checks for.
            this.Data = new DateTime(1900, 1, 1);
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Status = 0;
            this.Movimentos = new List<Movimento>();
            this.Movimento_Produtos = new List<Movimento_Produto>();
            this.Retorno_Data = new DateTime(1900, 1, 1);
            this.Retorno_PorObj = new Funcionario();
            this.ResponsavelObj = new Funcionario();
            this.TrackingUrl = this.CodigoEntrega = string.Empty;
            this.EntregadorIfood = string.Empty;
        }

        /// <summary>
        /// Values are set explicitly from 1 to 6, so adding or reordering members leaves the
        /// existing numbers unchanged.
        /// </summary>
        public enum TIPO_GERENCIAR
        {
            GERENCIAR_DELIVERY = 1,
            PEDIDOS = 2,
            // The Gourmet's order lists: the delivery monitor, one courier's orders, the open orders
            // and the delivery screen it opens on start
            MONITOR = 3,
            FORA_DO_MONITOR = 4,
            EM_ABERTO = 5,
            DELIVERY = 6
        }

        #region metodos

        public DateTime? getDataSaida
        {
            get
            {
                // Compares against the exact value 1900-01-01 instead of the isDefaultDate helper
                // used elsewhere in this class.
                if (this.Data.Equals(new DateTime(1900, 1, 1)))
                    return null;
                else
                    return this.Data;
            }
        }

        /// <summary>
        /// True when there is either a linked courier Ide or a non-empty external courier name.
        /// </summary>
        public bool hasEntregador() => this.Entregador__Ide.isNotEmpty() || this.EntregadorIfood.isNotEmpty();
        /// <summary>
        /// A batch not yet dispatched: it has no courier Ide, a default Data and no external
        /// courier request id. All three conditions must hold.
        /// </summary>
        public bool isLote() => this.Entregador__Ide.isEmpty() && this.Data.isDefaultDate() && this.IdIfoodSolicitacaoEntregador.isEmpty();

        #endregion metodos



        #region Selected For Delivery
        public bool SelectedForDelivery { get; set; }
        #endregion



        #region Tile Lote
        #region PropriedadesGetString

        public string getIdDeliveryLote => $"Lote: {this.Id}";

        /// <summary>
        /// Summed with no rounding, unlike the payment totals below.
        /// </summary>
        public string getStrValorTotalDeliveryLote => this.Movimentos.Sum(i => i.Total_Final).ToString();

        /// <summary>
        /// For each movement, sums the active payments whose Tipo equals the cash description and
        /// rounds that sum to 2 places. It then adds up the rounded sums of all movements. Example:
        /// per-movement cash totals of 10.004 and 5 give 10 + 5 = 15.
        /// </summary>
        public string getStrDinheiroRecebidoDeliveryLote => this.Movimentos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Financeiro_Conta.TIPO.DINHEIRO.toStringDescription())).Sum(j => j.Valor).getRound(2)).ToString();

        /// <summary>
        /// Same computation as the cash total, filtered on the card description.
        /// </summary>
        public string getStrCartaoRecebidoDeliveryLote => this.Movimentos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => j.Tipo.Equals(Financeiro_Conta.TIPO.CARTAO.toStringDescription())).Sum(j => j.Valor).getRound(2)).ToString();

        public string getStrOutrosRecebidoDeliveryLote
        {
            get
            {
                // Everything outside cash, card, change and the credit types counts as other, so a
                // new payment type lands here unless it is added to this list.
                List<string> tipoNaoPermitidosNaSoma = new List<string>() {
                    Financeiro_Conta.TIPO.DINHEIRO.toStringDescription()
                    , Financeiro_Conta.TIPO.CARTAO.toStringDescription()
                    , Financeiro_Conta.TIPO.TROCO.toStringDescription()
                    , Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription()
                    , Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription()
                    , Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription()
                    , Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription()
                };
                return this.Movimentos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => !tipoNaoPermitidosNaSoma.Contains(j.Tipo)).Sum(j => j.Valor).getRound(2)).ToString();
            }
        }

        public decimal getTrocoDelivery
        {
            get
            {
                // Cash and card stay in this sum. Only change and credit entries are left out, so
                // totalRecebido covers every other active payment.
                List<string> tipoNaoPermitidosNaSoma = new List<string>() {
                    Financeiro_Conta.TIPO.TROCO.toStringDescription()
                    , Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription()
                    , Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription()
                    , Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription()
                    , Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription()
                };
                decimal totalRecebido = this.Movimentos.Sum(i => i.FinanceiroOnlyAtivos.Where(j => !tipoNaoPermitidosNaSoma.Contains(j.Tipo)).Sum(j => j.Valor).getRound(2));
                decimal totalMovimentos = this.Movimentos.Sum(i => i.Total_Final);
                decimal totalCredito = this.Movimentos.Sum(i => i.getTroca__Total_Final);
                // Change is the amount received minus the movements' final totals minus their
                // trade credit. Example: 50 received on totals of 42 with no credit gives 8, while
                // 40 received gives -2, a shortfall. With nothing received the result is 0, not a
                // negative total.
                decimal troco = totalRecebido.isGreaterThanZero() ? totalRecebido - totalMovimentos - totalCredito : Decimal.Zero;
                // A negative result means a shortfall and is returned as is.
                return troco;
            }
        }

        /// <summary>
        /// Shows "Troco:" when getTrocoDelivery is zero or more, and "Falta:" on a shortfall.
        /// </summary>
        public string getStrTrocoOrFaltaDeliveryLote => this.getTrocoDelivery.isGreaterThanEqualToZero() ? "Troco:" : "Falta:";

        /// <summary>
        /// Recomputes getTrocoDelivery on each read, so the label and the value come from separate
        /// evaluations.
        /// </summary>
        public string getStrTrocoDeliveryLote => this.getTrocoDelivery.ToString();

        /// <summary>
        /// Picks a reference time for the batch. If any movement is out for delivery, it takes the
        /// earliest Delivery.Data among those. Otherwise, if any movement is settled (BAIXA), it
        /// takes the latest Retorno_Data among those. Otherwise it returns the default date.
        /// </summary>
        public DateTime getLastDataDelivery()
        {
            DateTime lastDataDelivery = Tool.getDefaultDateTime();
            if (this.Movimentos.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt())))
            {
                // The Any check above guarantees that FirstOrDefault finds a movement here.
                lastDataDelivery = this.Movimentos.Where(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SAIU_PARA_ENTREGA.toInt())).OrderBy(i => i.Delivery.Data).FirstOrDefault().Delivery.Data;
            }
            else if (this.Movimentos.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt())))
            {
                lastDataDelivery = this.Movimentos.Where(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt())).OrderByDescending(i => i.Delivery.Retorno_Data).FirstOrDefault().Delivery.Retorno_Data;
            }
            return lastDataDelivery;
        }

        public string getTempoDeliveryLote
        {
            get
            {
                DateTime lastDataDelivery = this.getLastDataDelivery();
                // The default date means no movement qualified, so no elapsed time is shown.
                if (lastDataDelivery.isDefaultDate()) return string.Empty;
                else return DateTime.Now.Subtract(lastDataDelivery).toStringIntervaloTempoFormat();
            }
        }

        #endregion PropriedadesGetString

        #region CSS
        /// <summary>
        /// A selected tile swaps both its background and foreground colors.
        /// </summary>
        public string getDeliveryLoteTileBackground => this.SelectedForDelivery ? "#1b4479" : "#E3E3E3";

        public string getDeliveryLoteTileForeground => this.SelectedForDelivery ? "#FFFFFF" : "#02111B";
        /// <summary>
        /// Reads the logged-in user through Login.get, so Login.get.User must be set whenever this
        /// is read.
        /// </summary>
        public string getDeliveryLoteTileBorderBrush => Login.get.User.getBorderBrushColorLinha;

        public string getSituacaoLote => Movimento_Delivery_Status.DELIVERY_STATUS_FOR_TILE.AguardandoEntregador.toStringDescription();

        public string getForegroundColorStatusLote => "White";

        /// <summary>
        /// One color when any movement is still awaiting a courier, another when none is, which
        /// includes an empty batch.
        /// </summary>
        public string getBackgroundColorStatusLote =>
            this.Movimentos.Any(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.AguardandoEntregador.toInt())) ? "#ff8c00" : "#34c84a";

        #endregion CSS
        #endregion
    }
}
