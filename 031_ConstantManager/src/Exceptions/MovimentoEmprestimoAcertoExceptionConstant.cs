/*
 * Holds messages for a loan settlement: a pending quantity below zero, and a settlement with no
 * linked loan movement.
 */
namespace ConstantManager.Exceptions
{
    public class MovimentoEmprestimoAcertoExceptionConstant
    {
        public const string QTDE_PENDENTE_NEGATIVA = "A qtde pendente não pode ser negativa.";
        public const string MOVIMENTO_EMPRESTIMO_NAO_ENCONTRADO = "Não existe movimento empréstimo vinculado ao acerto.";
    }
}
