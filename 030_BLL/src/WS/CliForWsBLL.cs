/*
 * Handles device requests about customers: searching by name, reading one customer, registering a
 * new one, changing a movement's customer and tying a customer to a table's tab. Every public
 * endpoint checks the device token first, and some also check screen permissions before any work
 * is done. atrelaClienteComanda writes the default operation, price table, waiter and second
 * seller into the shared Login.get state before it opens or links the table.
 */
using ApiWs.Responses;
using BLL.Configs;
using BLL.WS;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Models.Input.DroidInputModels;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.Runtime.CompilerServices;
using static Entity.Cli_For;

namespace BLL.WS
{
    public class CliForWsBLL
    {
        /// <summary>
        /// Validates that a default Gourmet customer is configured, then loads and validates that
        /// Cli_For.
        /// </summary>
        public static Cli_For getAndValidClientePadraoGourmet()
        {
            Gourmet_ConfigBLL.validClientePadraoGourmet();
            return Cli_ForBLL.getAndValidCliFor(Login.get.Gourmet.ClientePadrao);
        }

        public static ClienteResponseWS listClienteByNome(ParameterWS paramWs, string nome)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWs);
            ClienteResponseWS response = new ClienteResponseWS(paramWs.Token);
            // Two permission checks are needed: a positive grant on the customer/supplier screen
            // and a negative permission, meaning a user marked as not allowed to view customers is
            // refused.
            PermissionValidatorBLL.valPermissao(Tela.ClienteFornecedor, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteVisualizarCliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);

            response.Clientes = Cli_ForBLL.listClienteDroidByNome(nome);

            return response;
        }

        public static ClienteResponseWS changeClienteMovimento(ParameterWS paramWs, long clienteCodigo, Guid ideMovimento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWs);

            ClienteResponseWS response = new ClienteResponseWS(paramWs.Token);
            MovimentoBLL.changeClienteMovimentoDroid(clienteCodigo, ideMovimento);

            return response;
        }

        public static ClienteResponseWS cadastrarCliente(ParameterWS paramWs, ClienteDroidInputModel clienteInputModel)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWs);
            CliForConfig cliForConfig = CliForConfigBLL.get();
            Cli_For obj = new Cli_For();
            PermissionValidatorBLL.valPermissao(Tela.Cliente, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
            obj = Cli_For.fromDroid(clienteInputModel);

            // A customer code is generated only for a new record, one whose Ide is empty; an
            // existing customer keeps its code.
            if (obj.Ide.isEmpty()) obj.Codigo = Cli_ForBLL.genCodigo(obj);

            // The credit limit is derived from the customer configuration rather than taken from
            // the device input.
            obj.Limite_Credito = cliForConfig.getLimiteCredito(obj);

            // The response carries only the token; the saved customer is not returned.
            Cli_ForBLL.saveTransaction(obj, VALIDACAO_CADASTRO_CLIENTE.MODEL_DROID_WS, true, true);

            return new ClienteResponseWS(paramWs.Token);
        }

        public static ClienteResponseWS getCliente(ParameterWS paramWs, Guid ideCliente)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWs);

            ClienteResponseWS response = new ClienteResponseWS(paramWs.Token);
            response.Cliente = Cli_ForBLL.getClienteDroid(ideCliente);

            return response;
        }

        public static ClienteResponseWS atrelaClienteComanda(ParameterWS paramWs, long clienteCodigo, int numeroMesa, Guid ideVendedor)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWs);
            // These defaults are validated and stored on the shared login's Gourmet settings
            // before the table is handled, so the later steps of this request read them from
            // there.
            Login.get.Gourmet.OperacaoPadraoObj = OperacaoWsBLL.getAndValidOperacaoPadraoGourmet();
            Login.get.Gourmet.TabelaPadraoObj = TabelaPrecoWsBLL.getAndValidTabelaPrecoPadraoGourmet();

            Funcionario vendedor = FuncionarioBLL.getAndValidFuncionario(ideVendedor);
            // The seller's preferred second seller is loaded in its commission view form and kept
            // in Login.get next to the waiter.
            Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel vendedorForComissao = FuncionarioBLL.getVendedorForComissao(vendedor.Vendedor2Preferencial__Ide);
            Login.get.Garcom = vendedor;
            Login.get.Vendedor2 = vendedorForComissao;

            Mesa mesa = MesaBLL.getAndValidMesa(numeroMesa, 0);
            Cli_For cliFor = Cli_ForBLL.get(clienteCodigo);

            // The "may not open a table" restriction is checked only when the table is not open
            // yet, and it is checked against the vendedor rather than the logged-in user; linking
            // to an already open table skips it.
            if (!Movimento_MesaBLL.verificaMesaAberta(mesa)) PermissionValidatorBLL.valPermissaoNegativa(Tela.Nao_Permite_Abrir_Mesa, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, vendedor);

            Movimento_MesaBLL.atrelaClienteComandaTransaction(mesa, cliFor);
            return new ClienteResponseWS(paramWs.Token);
        }

    }
}
