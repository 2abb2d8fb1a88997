/*
 * Holds what importing an order needs: the order number as a string, the head count, the table to
 * associate and the employee. fillForImportarPedido copies its arguments without validation, and
 * the inherited BaseEntity fields keep their defaults.
 */
using EntityDroid;
using EntityDroid.Util;
using System;

namespace ApiDroid.Requests
{
public class TelriBexRequest : BaseEntity
{
    public string NumeroPedido { get; set; }
    public int QtdePessoas { get; set; }
    public int NumeroMesaAssociada { get; set; }
    public Guid IdeFuncionario { get; set; }

    public static TelriBexRequest fillForImportarPedido(string numeroPedido, int qtdePessoas, int numeroMesaAssociada, Guid ideFuncionario)
    {
        var request = new TelriBexRequest()
        {
            NumeroPedido = numeroPedido,
            QtdePessoas = qtdePessoas,
            NumeroMesaAssociada = numeroMesaAssociada,
            IdeFuncionario = ideFuncionario
        };

        return request;
    }

}
}
