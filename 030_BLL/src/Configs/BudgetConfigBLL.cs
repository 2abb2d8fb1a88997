/*
 * Loads and stores the budget settings as key/value rows of the BUDGET_CONFIG screen through
 * ConfiguracaoBLL. get rebuilds a BudgetConfig from those rows. When either account code is zero,
 * get fills in default accounts and then persists them through save. save writes the two account
 * codes and Filial__Codigo, while NumeroMeses and VerReceita each have their own save method.
 * Every save method calls isValidForSave before writing, so none of them stores anything unless
 * both accounts pass its checks.
 */
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class BudgetConfigBLL
    {
        /// <summary>
        /// Builds the settings from stored rows, but it can also write. Any exception thrown by
        /// isValidForSave during the default save propagates out of this call.
        /// </summary>
        public static BudgetConfig get()
        {
            BudgetConfig obj = new BudgetConfig();

            // This screen key must match the Tela used in every save method below, or the rows
            // written there are never read back.
            List<Configuracao> list = ConfiguracaoBLL.listByTela("BUDGET_CONFIG");
            foreach (var item in list)
            {
                // Keys come from the same Tool.GETNAME expressions used when saving, so reads and
                // writes stay paired. Each row sets at most one field and unknown keys are
                // ignored. If a key appears twice, the later row wins.
                if (item.Config.Equals(Tool.GETNAME<BudgetConfig>(x => obj.PlanoConta3Pagar__Codigo)))
                {
                    obj.PlanoConta3Pagar = PlanoConta3BLL.get(item.Valor.toInt());
                }
                else if (item.Config.Equals(Tool.GETNAME<BudgetConfig>(x => obj.PlanoConta3Recebiveis__Codigo)))
                {
                    obj.PlanoConta3Recebiveis = PlanoConta3BLL.get(item.Valor.toInt());
                }
                else if (item.Config.Equals(Tool.GETNAME<BudgetConfig>(x => obj.NumeroMeses)))
                {
                    obj.NumeroMeses = item.Valor.toInt();
                }
                else if (item.Config.Equals(Tool.GETNAME<BudgetConfig>(x => obj.VerReceita)))
                {
                    obj.VerReceita = item.Valor.toBool();
                }
                else if (item.Config.Equals("Filial__Codigo"))
                {
                    // This key is a literal string rather than a GETNAME expression, matching the
                    // literal that save writes.
                    obj.Filial__Codigo = item.Valor.toInt();
                }
            }

            // Defaults are applied when either account is unset.
            if (obj.PlanoConta3Pagar.Codigo.isZero() ||
                obj.PlanoConta3Recebiveis.Codigo.isZero())
            {
                // Each unset account is defaulted on its own.
                if (obj.PlanoConta3Pagar.Codigo.isZero())
                {
                    // Fallback codes: payables take account 1 and receivables take account 2.
                    obj.PlanoConta3Pagar = PlanoConta3BLL.get(1);
                }

                if (obj.PlanoConta3Recebiveis.Codigo.isZero())
                {
                    obj.PlanoConta3Recebiveis = PlanoConta3BLL.get(2);
                }

                // If a default still has a zero code, the object is returned with the defaults
                // unsaved, and the next get runs this path again.
                if (obj.PlanoConta3Pagar.Codigo.isNotZero() &&
                    obj.PlanoConta3Recebiveis.Codigo.isNotZero())
                {
                    save(obj);
                }
            }

            return obj;
        }

        /// <summary>
        /// Checks payables first and receivables second, so when both are wrong only the payables
        /// message is reported. Payables fail on a zero code, on a Tipo equal to the RECEBIVEL
        /// description, or when BudgetBLL.verifyByPlano3 returns false for the code. Receivables
        /// fail the same way, with PAGAR as the rejected Tipo.
        /// </summary>
        private static void isValidForSave(BudgetConfig budgetConfig)
        {
            if (budgetConfig.PlanoConta3Pagar.Codigo.isZero() ||
                budgetConfig.PlanoConta3Pagar.Tipo.Equals(PlanoConta3.TIPO.RECEBIVEL.toStringDescription()))
            {
                throw new ExceptionFP("Plano de conta Pagar é inválido");
            }
            else if (budgetConfig.PlanoConta3Pagar.Codigo.isNotZero() && !BudgetBLL.verifyByPlano3(budgetConfig.PlanoConta3Pagar.Codigo))
            {
                throw new ExceptionFP("Não é possível informar um plano de contas à pagar sem planos de nível 1 associados.");
            }

            if (budgetConfig.PlanoConta3Recebiveis.Codigo.isZero() ||
                budgetConfig.PlanoConta3Recebiveis.Tipo.Equals(PlanoConta3.TIPO.PAGAR.toStringDescription()))
            {
                throw new ExceptionFP("Plano de conta Recebível é inválido");
            }
            else if (budgetConfig.PlanoConta3Recebiveis.Codigo.isNotZero() && !BudgetBLL.verifyByPlano3(budgetConfig.PlanoConta3Recebiveis.Codigo))
            {
                throw new ExceptionFP("Não é possível informar um plano de contas à receber sem planos de nível 1 associados.");
            }
        }

        /// <summary>
        /// Writes three rows under the logged-in user's branch (Login.get.Filial.Codigo), not under
        /// obj.Filial__Codigo. obj.Filial__Codigo is stored only as the value of its own row.
        /// </summary>
        public static void save(BudgetConfig obj)
        {
            // Validation runs before the first row is written, so a rejected object leaves all
            // three rows untouched.
            isValidForSave(obj);

            //Salvando visão Contas á Pagar
            Configuracao configuracao = new Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = "BUDGET_CONFIG",
                Config = Tool.GETNAME<BudgetConfig>(x => obj.PlanoConta3Pagar__Codigo),
                Valor = obj.PlanoConta3Pagar.Codigo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);


            configuracao = new Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = "BUDGET_CONFIG",
                Config = Tool.GETNAME<BudgetConfig>(x => obj.PlanoConta3Recebiveis__Codigo),
                Valor = obj.PlanoConta3Recebiveis.Codigo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);

            configuracao = new Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = "BUDGET_CONFIG",
                Config = "Filial__Codigo",
                Valor = obj.Filial__Codigo.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);
        }

        /// <summary>
        /// Saves only NumeroMeses, yet still validates both accounts, so a config with invalid
        /// accounts cannot change the month count either.
        /// </summary>
        public static void saveNumeroMesesExibir(BudgetConfig budgetConfig)
        {
            isValidForSave(budgetConfig);

            Configuracao configuracao = new Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = "BUDGET_CONFIG",
                Config = Tool.GETNAME<BudgetConfig>(x => budgetConfig.NumeroMeses),
                Valor = budgetConfig.NumeroMeses.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);
        }

        /// <summary>
        /// Same pattern for VerReceita: the whole object is validated but only this row is written,
        /// with the bool stored as its ToString text, True or False.
        /// </summary>
        public static void saveVerReceita(BudgetConfig budgetConfig)
        {
            isValidForSave(budgetConfig);

            Configuracao configuracao = new Configuracao()
            {
                Filial = Login.get.Filial.Codigo,
                Tela = "BUDGET_CONFIG",
                Config = Tool.GETNAME<BudgetConfig>(x => budgetConfig.VerReceita),
                Valor = budgetConfig.VerReceita.ToString()
            };
            ConfiguracaoBLL.save(configuracao, true);
        }
    }
}
