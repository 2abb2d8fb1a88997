using ApiDroid.Requests;
using ApiDroid.Responses;
using System;
using System.Text;

namespace ApiDroid.Providers
{
    /// <summary>
    /// Client for payment-method services: listing, validating and adding received values.
    /// </summary>
    public class FormaPagamentoProvider : Api
    {
        public const string pathBaseForWeb = "formaPagamento";
        public FormaPagamentoProvider() : base()
        {

        }

        public FormaPagamentoProvider(Guid publicToken) : base(publicToken)
        {

        }

        /// <summary>
        /// Metodo responsavel por listar as formas de pagamento aptas a uso no recebimento livre e que estao dentro
        /// da validacao do horario e tambem dentro da validacao das carteiras. obrigatorio passar no request o objeto movimentoFinanceiro com os ides
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro e seus ides devidamente populados</param>
        /// <returns>Retorna o objeto de FormaPagamento com a lista de options e lista de valores financeiro</returns>
        public FormaPagamentoResponseDroid listFormasPagamento(FormaPagamentoRequest request)
        {
            // The route name "listWithValoresByRecebimento" differs from the method name.
            StringBuilder uri = new StringBuilder(URL + "/FormaPagamentoWS.svc/listWithValoresByRecebimento");

            // MovimentoFinanceiro and its ids must be filled, as the summary states, for the query
            // to carry them.
            addRequestParameters(uri, RequestType.ListFormasPagamentoForRecebimento, request);

            return request<FormaPagamentoResponseDroid>(uri);
        }

        /// <summary>
        /// Metodo responsavel por adicionar um valor em recebimento ou em valores de saida e sempre retorna no resultado o financeiro devidamente atualizado com eventuais alteracoes
        /// obrigatorio passar no request o objeto movimentoFinanceiro com os ides. Obrigatorio passar parametros no uri PublicToken e FinanceiroCaixaMov__Ide
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro, seus ides devidamente populados, o objeto FormaPagamento e os campos obrigatorios do objeto FormaPagamentoValores</param>
        /// <remarks>
        /// Nota: Campos obrigatorios do FormaPagamentoValores - Decimal ValorRecebido, Decimal ValorProvisao
        /// Nota: Campos do FormaPagamentoValores que prevalecem na API do backend mesmo se enviados diferente: string RecebimentoSaidaType, bool IsCaixaUtilizado, bool IsFromAPI
        /// </remarks>
        /// <returns>Retorna um objeto de MovimentoFinanceiro equivalente a CaixaMovimento atualizado</returns>
        public FormaPagamentoResponseDroid addFinanceiro(FormaPagamentoRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/FormaPagamentoWS.svc/addFinanceiro");

            // The summary requires PublicToken and FinanceiroCaixaMov__Ide on the URI. Only
            // addCommonUriParameter is called here, so those have to come from it.
            addCommonUriParameter(uri);

            // The server overrides RecebimentoSaidaType, IsCaixaUtilizado and IsFromAPI whatever
            // values are sent.
            return requestPost<FormaPagamentoResponseDroid, FormaPagamentoRequest>(uri, request);
        }

        /// <summary>
        /// Metodo responsavel por retornar a lista de entradas possiveis de formapagamento para serem exibidas na tela
        /// </summary>
        /// <param name="request">Deve conter o MovimentoFinanceiro.Company__Ide e propriedade Financeiro.TipoRegistro_Ide de acordo com a forma que esta sendo usada na tela de recebimento</param>
        /// <returns>Retorna um objeto de FormaPagamentoResponse com a lista de OptionsEntrada para serem exibidas na tela. No flow de fecharCaixa usar a propriedade Financeiro.TipoRegistro_Ide para passar dinheiro (1) ou cartao (2)</returns>
        public FormaPagamentoResponseDroid listEntradasForRecebimento(FormaPagamentoRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/FormaPagamentoWS.svc/listEntradasForRecebimento");

            // In the register-closing flow, Financeiro.TipoRegistro_Ide is 1 for cash and 2 for
            // card, per the summary.
            addRequestParameters(uri, RequestType.ListEntradasForRecebimento, request);

            return request<FormaPagamentoResponseDroid>(uri);
        }

        /// <summary>
        /// Metodo responsavel por validar se o valor passado como parametro esta dentro da validação da cateira e validação de horario. Nao valida formapagamento desativado
        /// </summary>
        /// <param name="request">Deve conter os objetos valoresRecebidos, financeiro e movimentoFinanceiro.Company__Ide. Preencher as propriedades Financeiro.ValorOriginal, Financeiro.ContaBancariaCarteira_Ide e MovimentoFinanceiro.Company__Ide</param>
        /// <returns>Retorna o objeto de FormaPagamento com a lista de options e lista de valores financeiro</returns>
        public FormaPagamentoResponseDroid validPagamento(FormaPagamentoRequest request)
        {
            StringBuilder uri = new StringBuilder(URL + "/FormaPagamentoWS.svc/validPagamento");

            // Disabled payment methods are not checked by this validation, so the caller must
            // filter them itself.
            addRequestParameters(uri, RequestType.ValidPagamento, request);

            return request<FormaPagamentoResponseDroid>(uri);
        }

        /// <summary>
        /// Metodo responsavel por listar as formas de pagamento aptas a uso no recebimento livre e que estao dentro
        /// da validacao do horario e tambem dentro da validacao das carteiras.
        /// </summary>
        /// <param name="request">Deve conter o objeto MovimentoFinanceiro e seus ides devidamente populados</param>
        /// <returns>Retorna o objeto de FormaPagamento com a lista de options e lista de valores financeiro</returns>
        public FormaPagamentoResponseDroid listFormaPagamentoWithValoresByRecebimentoForWeb(FormaPagamentoRequest request)
        {
            StringBuilder uriPath = createDefaultUriPathWeb(pathBaseForWeb);
            // Web counterpart of listFormasPagamento. The request goes in the POST body instead of
            // the query.
            addUriPath(uriPath, "listFormaPagamentoWithValoresByRecebimentoForDroid");

            return requestPost<FormaPagamentoResponseDroid, FormaPagamentoRequest>(uriPath, request);
        }
    }
}
