/*
 * Route and query names for tables and comandas. The calls list tables, find one by number, list
 * the comandas linked to a table, confirm a waiter call, open or close a table's comanda, and set
 * a comanda's nickname. Most templates identify the table by numeroMesa. Only the listing calls
 * use a filter or a linked-table ide.
 */
namespace ConstantManager.Requests.Ws
{
    public class MesaWsRequestConstant : WsRequestConstantBase
    {
        public const string ServiceName = "/MesaWS.svc/";

        public const string FunctionListMesas        = "listMesas";
        public const string FunctionListMesasRequest = "/MesaWS.svc/listMesas";

        public const string FunctionGetByNumero        = "getByNumero";
        public const string FunctionGetByNumeroRequest = "/MesaWS.svc/getByNumero";

        public const string FunctionListComandasAssociadas = "listComandasAssociadas";
        public const string FunctionListComandasAssociadasRequest = "/MesaWS.svc/listComandasAssociadas";

        public const string FunctionConfirmarChamadaGarcom        = "confirmarChamadaGarcom";
        public const string FunctionConfirmarChamadaGarcomRequest = "/MesaWS.svc/confirmarChamadaGarcom";

        public const string FunctionAbrirMesaComanda        = "abrirMesaComanda";
        public const string FunctionAbrirMesaComandaRequest = "/MesaWS.svc/abrirMesaComanda";

        public const string FunctionInformarApelidoComanda        = "informarApelidoComanda";
        public const string FunctionInformarApelidoComandaRequest = "/MesaWS.svc/informarApelidoComanda";

        public const string FunctionFecharMesaComanda        = "fecharMesaComanda";
        public const string FunctionFecharMesaComandaRequest = "/MesaWS.svc/fecharMesaComanda";


        /// <summary>
        /// Takes a table-type filter instead of a table number.
        /// </summary>
        public const string ListMesasUriTemplate = "listMesas?token={token}&droidVersion={droidVersion}&filtroTipoMesa={filtroTipoMesa}";
        /// <summary>
        /// Keyed by the linked table's ide rather than its number.
        /// </summary>
        public const string ListComandasAssociadasUriTemplate = "listComandasAssociadas?token={token}&droidVersion={droidVersion}&ideMesaAssociada={ideMesaAssociada}";
        public const string GetByNumeroUriTemplate = "getByNumero?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}";
        /// <summary>
        /// Adds ideFuncionario, the same key spelling AreaImpressaoWsRequestConstant uses for the
        /// employee.
        /// </summary>
        public const string ConfirmarChamadaGarcomUriTemplate = "confirmarChamadaGarcom?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}&ideFuncionario={ideFuncionario}";
        public const string AbrirMesaComandaUriTemplate = "abrirMesaComanda?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}";
        /// <summary>
        /// For example, naming table 12's comanda fills numeroMesa=12 and apelidoComanda with the
        /// nickname text.
        /// </summary>
        public const string InformarApelidoComandaUriTemplate = "informarApelidoComanda?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}&apelidoComanda={apelidoComanda}";
        public const string FecharMesaComandaUriTemplate = "fecharMesaComanda?token={token}&droidVersion={droidVersion}&numeroMesa={numeroMesa}";

        public const string IdeMesaAssociadaParameter = "ideMesaAssociada";
        public const string NumeroMesaParameter = "numeroMesa";
        public const string IdeFuncionarioParameter = "ideFuncionario";
        public const string ApelidoComandaParameter = "apelidoComanda";
        /// <summary>
        /// The only key constant here that starts with a lowercase letter. Its value matches the
        /// {filtroTipoMesa} placeholder.
        /// </summary>
        public const string filtroTipoMesaParameter = "filtroTipoMesa";
    }
}
