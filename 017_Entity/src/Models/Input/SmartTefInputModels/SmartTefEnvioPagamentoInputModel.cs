using Entity.Enumerators.TefEnumerators.SmartTefEnumerators;

namespace Entity.Models.Input.SmartTefInputModels
{
    /// <summary>
    /// Payment body for the TEF provider. The lowercase property names are the JSON keys it
    /// receives.
    /// </summary>
    public class SmartTefEnvioPagamentoInputModel
    {
        public SmartTefEnvioPagamentoInputModel(decimal valor, PaymentMethodEnumerator paymentMethod, int parcelas, string companyId)
        {
            this.price = valor;
            // Sends the enum member name as text, so renaming a member changes what goes over the
            // wire.
            this.paymentMethod = paymentMethod.ToString();
            this.installmentCount = parcelas;
            this.companyId = companyId;
        }

        //Valor da venda. Tem que ser enviado em formato decimal. Ou seja, para vendas no valor de R$ 200,50, o valor tem que ser 200.50
        public decimal price { get; set; }

        //Método de pagamento, enviar CREDIT, DEBIT ou DEBIT_VOUCHER no caso de Débito Pré-Pago, ou VOUCHER no caso de débito pré-pago. Informe o método de pagamento de acordo com o que cliente pagará. As enumerações com todos os métodos da API podem ser visualizados a seguir
        public string paymentMethod { get; set; }

        //Id da empresa que vai fazer a transação. Esse código será útil no futuro.
        public string companyId { get; set; }

        //Os métodos CREDIT, VOUCHER e credit_manual precisam ser enviados com a quantidade de parcelas escolhidas pelo usuário. No caso dos métodos DEBIT, DEBIT_VOUCHER, debit_manual o campo deve ser enviado com valor 0 (zero). 
        public int installmentCount { get; set; }
    }
}
