/*
 * Wraps a Transferencia and exposes its Origem, Destino and Funcionario directly. Each property
 * reads and writes the wrapped object, so Transferencia must be set first.
 */
using System;

namespace Entity
{
    [Serializable]
    public class TransferenciaWrapper
    {
        public Transferencia Transferencia { get; set; }
        public Filial Origem { get { return this.Transferencia.Origem; } set { this.Transferencia.Origem = value; } }
        public Filial Destino { get { return this.Transferencia.Destino; } set { this.Transferencia.Destino = value; } }
        public Funcionario Funcionario { get => this.Transferencia.Funcionario; set => this.Transferencia.Funcionario = value; }
    }
}
