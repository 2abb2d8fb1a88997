using System;
using System.Collections.Generic;
using DALCore.Databases;
using Entity;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Reservations (operation RESERVA: the items leave stock, set aside for the customer) turned
    /// into sales.
    /// </summary>
    public class MovimentoReservaBLL
    {
        /// <summary>
        /// The reservation becomes a sale of operacaoVenda, in one transaction: an entry of
        /// operacaoRetornoReserva gives the reserved stock back (posted, when the reservation took it), the reservation is closed
        /// under operacaoBaixaReserva, and a new, unposted sale of its items is saved and returned.
        /// </summary>
        public static Movimento changeReservaToVenda(Movimento reserva, Operacao operacaoVenda, Operacao operacaoRetornoReserva, Operacao operacaoBaixaReserva)
        {
            PermissionValidatorBLL.valPermissao(Tela.TransformarReservaVenda);
            if (!reserva.Operacao.Tipo.Equals(Operacao.TIPO.RESERVA.toStringDescription()))
                throw new ExceptionFP("O movimento não é uma reserva");
            if (operacaoRetornoReserva.Codigo.isZero() || operacaoBaixaReserva.Codigo.isZero())
                throw new ExceptionFP("Informe as operações de retorno e de baixa de reserva nas configurações");

            Movimento retorno = novoMovimento(reserva, operacaoRetornoReserva, Movimento.TIPO_MOVIMENTO.ENTRADA, Movimento_Produto.TIPO.ENTRADA);
            Movimento venda = novoMovimento(reserva, operacaoVenda, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_Produto.TIPO.SAIDA);
            try
            {
                DbHelper.instance.BeginTransaction();
                if (reserva.isEfetivadoEstoque())
                {
                    retorno.EfetivadoEstoque = true;
                    retorno.EfetivadoEstoqueData = DateTime.Now;
                }
                MovimentoBLL.save(retorno, verificarEstoque: false);
                if (reserva.isEfetivadoEstoque())
                    foreach (Movimento_Produto item in retorno.ProdutosOnlyEntradaSaida)
                        Estoque_AtualBLL.inventoryAdjustment(retorno, item, false, false, true);
                reserva.Operacao = OperacaoBLL.get(operacaoBaixaReserva.Codigo);
                reserva.Tipo_Operacao = reserva.Operacao.Tipo;
                MovimentoBLL.save(reserva, verificarEstoque: false);
                MovimentoBLL.save(venda, verificarEstoque: false);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
            return venda;
        }

        /// <summary>A new movement of the operation, dated now, with the reservation's items (as lines of the given kind).</summary>
        private static Movimento novoMovimento(Movimento reserva, Operacao operacao, Movimento.TIPO_MOVIMENTO tipo, Movimento_Produto.TIPO tipoItem)
        {
            Movimento novo = (Movimento)reserva.Clone();
            novo.Ide = Guid.NewGuid();
            novo.Id = 0;
            novo.Sequencia = 0;
            novo.Data = DateTime.Now;
            novo.Tipo = tipo.toStringDescription();
            novo.Operacao = OperacaoBLL.get(operacao.Codigo);
            novo.Tipo_Operacao = novo.Operacao.Tipo;
            novo.MovimentoRelacionadoPai__Ide = reserva.Ide;
            novo.resetAllEfetivadoValues();
            novo.Financeiro.Clear();
            novo.Produtos = new List<Movimento_Produto>();
            foreach (Movimento_Produto item in reserva.ProdutosOnlyEntradaSaida)
                Movimento_ProdutoBLL.createMovProdWithRelacionados(item, reserva, novo).Tipo = tipoItem.toStringDescription();
            novo.recalculeLinhas_Produtos();
            novo.calcTotais();
            return novo;
        }
    }
}
