/*
 * Validation messages for a person's prescription record: the required date and service number,
 * and the delivery date.
 */
namespace ConstantManager.Exceptions
{
	public class PessoaReceituarioExceptionConstant
	{
		public const string DATA_OBRIGATORIA = "A data é um campo obrigatório.";
		public const string NUM_OBRIGATORIO = "O número do serviço é obrigatório.";
		public const string DEL_PESSOA = "Selecione o registro correspondente a esse receituário.";
		/// <summary>
		/// A delivery date may be today or later, while yesterday gets this text.
		/// </summary>
		public const string DATA_ENTREGA_INCORRETA = "A data de entrega não pode ser anterior a data de hoje.";
	}
}
