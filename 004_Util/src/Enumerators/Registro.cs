namespace Util.Enumerators
{
    public class Registro
    {
        /// <summary>
        /// Record state kept as int in the Status columns; Ativo (0) is the default of new records.
        /// The callers name the same state under several names: each name has the value of its
        /// meaning (deleted = -1, active = 0, synchronized = 1, changed on the server = 2).
        /// </summary>
        public enum Status
        {
            Apagado = -1,
            Ativo = 0,
            Sincronizado = 1,
            AlteradoServidor = 2,

            APAGADO = Apagado,
            Excluido = Apagado,
            EXCLUIDO = Apagado,
            Deletado = Apagado,
            REMOVIDO = Apagado,
            Removed = Apagado,
            Inativo = Apagado,
            CANCELADO = Apagado,
            Bridge_Apagado = Apagado,

            ATIVO = Ativo,
            Normal = Ativo,
            NORMAL = Ativo,
            Active = Ativo,
            ACTIVE = Ativo,
            Aberto = Ativo,
            Default = Ativo,
            Atual = Ativo,
            Liberado = Ativo,
            Nova = Ativo,
            Aguardando = Ativo,
            A = Ativo,
            Inserido = Ativo,
            status0 = Ativo,
            NAOAPAGADO = Ativo,
            NaoAplicado = Ativo,

            FINALIZADO = Sincronizado,

            /// <summary>Saved by the Bridge server: the local side may not change it.</summary>
            Bloqueado = 3,
            /// <summary>Waiting to be synchronized.</summary>
            Pendente = 4,

            /// <summary>Any state: a filter value that no record holds.</summary>
            Todos = 99,
            TODOS = Todos
        }
    }
}
