/*
 * Builds quantidade payable accounts from one form and saves the whole list in a single call. Each
 * account gets its own Guid, the logged branch and a copy of the logged user, plus the shared
 * supplier, chart-of-accounts entry, description and value. Its due and competence dates come from
 * the base date plus i months. The list is built only after the permission check, the lookups and
 * the quantity check have passed, so a failure there saves nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BLL;
using DevExpress.Xpf.Core;
using Entity;
using Util.Exceptions;

namespace MibeVio.Financeiro.ContaPagarUIs
{
    /// <summary>
    /// Generates a payable repeated month by month (rent, fees): one open account a month, the
    /// first due on the date given and each next a month later (on a working day), parcel n/total,
    /// all saved together.
    /// </summary>
    public partial class ContaPagarGerarLancUI : ThemedWindow
    {
        public ContaPagarGerarLancUI()
        {
            ThemeManager.SetThemeName(this, Login.get.User.getTheme());
            InitializeComponent();
            txtVencimento.EditValue = DateTime.Now.Date;
            txtQuantidade.EditValue = 1;
        }

        private void btnGerar_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bStatus.Text = string.Empty;
                PermissionValidatorBLL.valPermissao(Tela.Conta_Pagar, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                var fornecedor = Cli_ForBLL.get(txtCliente.getLongValue());
                var plano = PlanoConta1BLL.getTipo(txtPlano.getIntValue(), PlanoConta3.TIPO.QUATRO);
                int quantidade = txtQuantidade.getIntValue();
                // Zero or a negative count stops here with a message, before any account is built.
                if (quantidade < 1) throw new ExceptionFP("Informe a quantidade de contas.");
                // Example: with quantidade 3, i runs 0 to 2, giving parcels numbered 1 to 3 and
                // described "1/3", "2/3" and "3/3".
                var contas = Enumerable.Range(0, quantidade).Select(i =>
                {
                    // Each month is counted from the base date, not from the previous due date, so
                    // a working-day shift never carries over. For a base on the 31st, i = 1 in a
                    // 30-day month lands on the 30th, because AddMonths clamps to the month's last
                    // day.
                    var vencimento = FeriadoBLL.proximoDiaUtil(txtVencimento.getDateTimeValue().AddMonths(i));
                    return new Financeiro_Conta
                    {
                        Ide = Guid.NewGuid(),
                        Filial = Login.get.Filial,
                        Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(),
                        Tipo = Financeiro_Conta.TIPO.CORRENTE.toStringDescription(),
                        Tipo_Conta = Financeiro_Conta.TIPO_CONTA.MANUAL.toStringDescription(),
                        Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                        Cliente = fornecedor,
                        Plano_Conta = plano,
                        Vendedor = Login.get.copyUser,
                        Descricao = txtDescricao.Text,
                        Emissao = DateTime.Now,
                        Vencimento = vencimento,
                        DataCompetencia = vencimento,
                        Valor = txtValor.getDecimalValue(),
                        ValorLiquido = txtValor.getDecimalValue(),
                        Valor_Final = txtValor.getDecimalValue(),
                        Parcela_Numero = i + 1,
                        Parcela_Descricao = (i + 1) + "/" + quantidade
                    };
                }).ToList();
                // All parcels go to the save in one list, and the status count reports the
                // requested quantity.
                Financeiro_ContaBLL.saveTransactionContaPagar(contas);
                bStatus.Text = quantidade + " conta(s) gerada(s).";
            }
            catch (Exception ex)
            {
                bStatus.Text = ex.getExceptionMessage();
            }
        }
    }
}
