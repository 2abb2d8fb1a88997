/*
 * Table and tab (comanda) operations for the app. They cover listing tables or tabs, fetching one
 * table by number with its reservation, confirming a waiter call, and opening, naming and closing
 * a tab. Each method validates the device token first and finds tables by number through MesaBLL.
 * Listings are limited to the sectors in Login.get.Gourmet.Setores.
 */
using System;
using ApiWs;
using ApiWs.InputModel;
using ApiWs.Responses;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.GourmetEnumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using Util;
using Util.Extensions;
using static Entity.Enumerators.Tef.ModeloTef;

namespace BLL.WS
{
    public class MesaWsBLL
    {
        public static MesaResponseWS listMesasWS(ParameterWS paramWS, int filtroTipoMesa)
        {            
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            /* Vai para resposta */
            MesaResponseWS retorno = new MesaResponseWS(paramWS.Token);

            // The integer filtroTipoMesa sent by the app is converted to Mesa.FILTRO_TIPO_MESA.
            // The empty text, Guid.Empty and the zeros go in as an empty search, no associated
            // table and zero paging.
            retorno.Mesas = MesaBLL.listMesasComandas(Login.get.Gourmet.Setores, "", Guid.Empty, 0, 0, filtroTipoMesa.toEnum<Mesa.FILTRO_TIPO_MESA>());           

            return retorno;
        }

        public static MesaResponseWS listComandasAssociadasWS(ParameterWS paramWS, Guid ideMesaAssociada)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            /* Vai para resposta */
            MesaResponseWS retorno = new MesaResponseWS(paramWS.Token);

            // This is the same listing with the filter fixed to COMANDA and narrowed to the given
            // associated table, so it returns the tabs linked to that table.
            retorno.Mesas = MesaBLL.listMesasComandas(Login.get.Gourmet.Setores, "", ideMesaAssociada, 0, 0, Mesa.FILTRO_TIPO_MESA.COMANDA);

            return retorno;
        }

        public static MesaResponseWS getByNumeroWS(ParameterWS paramWS, int numeroMesa)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            /* Vai para resposta */
            MesaWrapper mesaWrapper = new MesaWrapper
            {
                Mesa = MesaBLL.getAndValidMesa(numeroMesa)
            };

            // The reservation is loaded only when the wrapper reports the table as reserved.
            // Otherwise a new, empty MesaReserva fills the field.
            mesaWrapper.MesaReserva = mesaWrapper.getMesaIsReservada ? MesaReservaBLL.get(mesaWrapper.Mesa.Reserva__Ide) : new MesaReserva();

            return new MesaResponseWS(paramWS.Token) { Mesa = mesaWrapper };
        }

        public static MesaResponseWS confirmarChamadaGarcomWS(ParameterWS paramWS, int numeroMesa, Guid ideFuncionario)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            // The table is loaded with MesaBLL.get rather than getAndValidMesa. The confirmation
            // is recorded for the employee id passed in, not for the user in the token.
            Mesa mesa = MesaBLL.get(numeroMesa, true);

            GarcomNotificacaoBLL.confirmarChamadaTransaction(mesa, ideFuncionario);

            return new MesaResponseWS(paramWS.Token);
        }

        public static MesaResponseWS abrirMesaComanda(ParameterWS paramWS, int numeroMesa)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            // The table is validated in the AbrirSemProduto mode and then flagged as open with no
            // products, so a tab can be opened before anything is ordered.
            var mesa = MesaBLL.getAndValidMesa(numeroMesa, (int)ModoAberturaComandaEnumerator.AbrirSemProduto);

            MesaBLL.updateAbertoSemProdutos(mesa, true);

            return new MesaResponseWS(paramWS.Token) 
            {
                Mesa = new MesaWrapper { Mesa = mesa }
            };
        }

        public static MesaResponseWS informarApelidoComanda(ParameterWS paramWS, int numeroMesa, string apelido)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var mesa = MesaBLL.getAndValidMesa(numeroMesa);

            MesaBLL.updateApelidoComanda(mesa, apelido);

            return new MesaResponseWS(paramWS.Token);
        }

        public static MesaResponseWS fecharMesaComanda(ParameterWS paramWS, int numeroMesa)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var mesa = MesaBLL.getAndValidMesa(numeroMesa);

            /* Busca o movimento da mesa */
            var movimento = MovimentoBLL.get(Movimento_MesaBLL.getMovimentoIdeByMesaIfOpen(mesa.Ide));

            // The table's movement is cancelled only when the loaded movement has a non-empty Ide,
            // meaning a movement id was found for it.
            if (movimento.Ide.isNotEmpty())
                Movimento_MesaBLL.cancelar(movimento.Movimento_Mesa, true);

            // The no-products flag and the nickname are then cleared, whether or not a movement
            // was cancelled. This undoes what abrirMesaComanda and informarApelidoComanda set.
            MesaBLL.resetComandaAbertaSemProdutos(mesa);

            MesaBLL.limpaApelidoComanda(mesa);

            return new MesaResponseWS(paramWS.Token);
        }
    }
}
