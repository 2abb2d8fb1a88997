/*
 * Table request whose one-line factories each set one or two fields for one table operation and
 * leave the rest at their defaults.
 */
using System;

namespace ApiDroid.Requests
{
    public class MesaRequest : BaseEntity
    {
        public int NumeroMesa { get; set; }
        public Guid IdeMesaAssociada { get; set; }
        public Guid IdeFuncionario { get; set; }
        public string ApelidoComanda { get; set; }
        /// <summary>
        /// Integer filter passed unchanged by fillForListMesa. Nothing here limits its range.
        /// </summary>
        public int FiltroTipoMesa { get; set; }

        public static MesaRequest fillForGetByNumero(int numeroMesa) => new MesaRequest() { NumeroMesa = numeroMesa };
        /// <summary>
        /// Looks up by the associated table's Guid instead of by number, so NumeroMesa stays 0.
        /// </summary>
        public static MesaRequest fillForGetByIde(Guid ideMesaAssociada) => new MesaRequest() { IdeMesaAssociada = ideMesaAssociada };
        /// <summary>
        /// Sends both the table number and the employee, with no associated-table Guid.
        /// </summary>
        public static MesaRequest fillForConfirmarChamadaGarcom(int numeroMesa, Guid ideFuncionario) => new MesaRequest() { NumeroMesa = numeroMesa, IdeFuncionario = ideFuncionario };
        public static MesaRequest fillForListMesa(int filtroTipoMesa) => new MesaRequest() { FiltroTipoMesa = filtroTipoMesa };
        public static MesaRequest fillForInformarApelidoComanda(int numeroMesa, string apelidoComanda) => new MesaRequest() { NumeroMesa = numeroMesa, ApelidoComanda = apelidoComanda };
    }
}
