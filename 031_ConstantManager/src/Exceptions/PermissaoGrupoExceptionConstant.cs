/*
 * Holds the messages for permission groups. The system's default groups cannot be changed or
 * copied, groups in use cannot be deleted, codes must be unique, and copy source and target must
 * differ.
 */
namespace ConstantManager.Exceptions
{
    public class PermissaoGrupoExceptionConstant
    {
        public const string NaoAlterarGruposPadrao = "Não é possível alterar os grupos de permissões padrão do sistema.";

        public const string NaoPossivelExcluirGrupo = "Não é possível excluir o grupo de permissões. Ele está sendo utilizado por um ou mais funcionários.";

        public const string CodigoJaCadastrado = "Código já cadastrado em outro grupo de permissões.";

        public const string GrupoPadraoSistemaNaoPodeSerAlterado = "Grupo padrão do sistema. Não pode ser alterado ou apagado.";

        /// <summary>
        /// The \n escape puts a line break into the message, so the text after it appears on its
        /// own line.
        /// </summary>
        public const string NaoPossivelSelecionarFiliais = "Não é possível selecionar filiais individualmente enquanto a opção \nAcessa Todas as Filiais estiver ativa.";

        public const string EscolhaGrupoPermissoes = "Escolha um grupo de permissões antes de salvar";

        public const string GrupoPermissaoOrigemDestinoIguais = "Grupo de permissão origem e destino são os mesmos";

        public const string NaoPossivelCopiarPermissoesPadrao = "Não é possível copiar os grupos de permissões padrão do sistema";

        /// <summary>
        /// This requires the group to be saved before employees are associated with it.
        /// </summary>
        public const string SalveGrupoAntesDeAssociarFuncionario = "Salve o grupo antes de associar funcionários";
    }
}
