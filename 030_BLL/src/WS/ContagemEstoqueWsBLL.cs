/*
 * Receives the mobile stock-count requests and hands them to MovimentoBLL: adding an item to a
 * count, saving the count movement, and adjusting prices. Adding and saving both call
 * Usuarios_Ativos_LogBLL.setStaticValuesToLogin with the employee from the input before any read
 * of Login.get. They then build a count movement with MovimentoBLL.newContagem and set its Ide to
 * the Movimento__Ide sent by the mobile client.
 */
using ApiWs.Responses;
using DevExpress.XtraPrinting.Native;
using Entity.Models.Input.GalnoViaInputModels;
using System.Collections.Generic;
using Util.Extensions;
using Util.Exceptions;
using System;
using Entity;
using Entity.Enumerators;

namespace BLL.WS
{
    public class ContagemEstoqueWsBLL
    {
        public static string addItemContagemForMobile(ContagemEstoqueForAddItemForMobileInputModel inputModel)
        {
            // An empty movement id is refused before any login state is touched, because this id
            // becomes the Ide of the count movement built below.
            if (inputModel.Movimento__Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");

            Usuarios_Ativos_LogBLL.setStaticValuesToLogin(inputModel.Funcionario__Ide);

            MovimentoResponseWs retorno = new MovimentoResponseWs(Guid.Empty);

            // The branch for the new count comes from the shared login that was just set, not from
            // the input model.
            Entity.Movimento movimento = MovimentoBLL.newContagem(Login.get.Filial, inputModel.EfetivacaoPadrao);
            movimento.Ide = inputModel.Movimento__Ide;
            movimento.Vendedor = Login.get.User;

            // The message returned by the transaction goes back to the mobile caller unchanged.
            var addItemMessage = MovimentoBLL.addItemContagemForMobileTransaction(movimento, inputModel);

            return addItemMessage;
        }


        public static string saveContagemForMobile(ContagemEstoqueForSaveForMobileInputModel inputModel)
        {
            Usuarios_Ativos_LogBLL.setStaticValuesToLogin(inputModel.Funcionario__Ide);

            MovimentoResponseWs retorno = new MovimentoResponseWs(Guid.Empty);

            Entity.Filial filial = FilialBLL.get(inputModel.Filial__Codigo, false);

            Entity.Funcionario funcionario = FuncionarioBLL.get(inputModel.Funcionario__Ide);

            Entity.Movimento movimento = MovimentoBLL.newContagem(filial, inputModel.EfetivacaoPadrao);
            movimento.Ide = inputModel.Movimento__Ide;
            movimento.Observacao = inputModel.Observacao;

            /*  Seta como não pode efetivar para nao imprimir notas fiscais no saveOnlyMovimentoWithGenSeq */
            MovimentoBLL.isEfetivado(movimento, false);

            // The movement is saved as BLOQUEADO after being marked as not efetivado. Once this
            // call returns, the method answers with an empty string.
            MovimentoBLL.saveOnlyMovimentoWithGenSeq(movimento, false, false, Entity.Movimento.LIBERAR_MOVIMENTO.BLOQUEADO, true);

            return string.Empty;
        }

        /// <summary>
        /// This path has no login or token step: the item list goes straight to the
        /// price-adjustment transaction.
        /// </summary>
        public static string ajustePrecoContagemForMobile(List<ContagemEstoqueForAddItemInputModel> itens)
        {
            return MovimentoBLL.ajustePrecoContagemForMobileTransaction(itens);
        }
    }
}
