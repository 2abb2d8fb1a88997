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
            // Names the callers give this state where they leave deleted rows out (Status <> x) or
            // mark a row deleted.
            ALL = Apagado, ANY = Apagado, Anulado = Apagado, Any = Apagado, ApagadoTemp = Apagado,
            COMPRA = Apagado, CancelaExcluido = Apagado, Cancelado = Apagado, Cancelar = Apagado,
            Canceled = Apagado, CodigoNaoEncontrado = Apagado, DELETADO = Apagado,
            DELETAR = Apagado, DELETED = Apagado, DESATIVADO = Apagado, Delected = Apagado,
            Delete = Apagado, Deleted = Apagado, Desativado = Apagado, EXCLUIDO__INT = Apagado,
            Excluida = Apagado, ExcluidoDefinitivamente = Apagado, ExcluidoPermanente = Apagado,
            Exclusion = Apagado, INATIVO = Apagado, INICIADO = Apagado, Indiferente = Apagado,
            Invisivel = Apagado, NAO_DEFINIDO = Apagado, NA_ExcluidoPeloUsuario = Apagado,
            NENHUM = Apagado, NaoSincronizado = Apagado, Nenhum = Apagado, NotConfig = Apagado,
            NotValid = Apagado, Nulo = Apagado, Removido = Apagado, Reprovado = Apagado,
            Syncronized = Apagado, Transporte = Apagado, VENDA = Apagado, _INVALIDO = Apagado,
            __NENHUM__ = Apagado, __NI__ = Apagado, a_ser_apagado = Apagado, bridgeOff = Apagado,
            deletado = Apagado, deleted = Apagado, excluido = Apagado, naoExibir = Apagado,
            nenhum = Apagado, remove = Apagado, todos = Apagado,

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
            // Names the callers give this state where they save a row as active.
            Adicionado = Ativo, Salvo = Ativo, importado = Ativo, NonExclusion = Ativo,
            NAO_INFORMADO = Ativo,

            FINALIZADO = Sincronizado,

            /// <summary>Saved by the Bridge server: the local side may not change it.</summary>
            Bloqueado = 3,
            /// <summary>Waiting to be synchronized.</summary>
            Pendente = 4,
            /// <summary>Deleted through the Bridge: the row stays and carries its removal.</summary>
            Bridge_Apagado = Apagado,
            /// <summary>Names the finance, table and delivery code gives the deleted state where it leaves
            /// deleted rows out (Status &lt;&gt; x) or marks a row deleted locally.</summary>
            QUALQUER = Apagado, OnLine = Apagado, Exclusao = Apagado, ExcluidoLocal = Apagado,
            /// <summary>Names the service-order code gives a saved row: a row saved locally (ALTERADO)
            /// must be listed by the filter on INCLUIDO, so both are the active state.</summary>
            INCLUIDO = Ativo, ALTERADO = Ativo,

            /// <summary>Any state: its callers leave deleted rows out with it (Status &lt;&gt; x), and
            /// a sales search's table state of TODOS (not above zero) filters no state.</summary>
            Todos = Apagado,
            TODOS = Todos,
            CadastroImportado = 3,
            // The names the Estoque screens use for the same values.
            Added = Ativo,
            ExcluidoLogico = Apagado,
            REGISTRO_EXCLUIDO = Apagado,
            DESABILITADO = Apagado,
            EMITIDO = Ativo

        }
    }
}
