/*
 * Builds the catalogue of printable fields that print layouts choose from. Each Field pairs a
 * label shown to the user with a stored data path and a TypeObjetos category. The single static
 * property creates throwaway sample entities and names their members through lambdas passed to
 * Tool.GETNAME. It joins each returned name onto a hand-written or constant prefix and appends the
 * result to one list. Nothing is cached or shared between reads, and the returned order is the
 * insertion order, section by section. Stored paths are what saved layouts hold, so any renamed
 * member or prefix changes what existing layouts resolve.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using Util;
using Util.CustomClasses;
using Entity;

namespace Entity
{
    public partial class Field : ItemCombobox
    {
        /// <summary>
        /// Builds a new list on every read, so callers that read this property more than once get
        /// separate copies and pay the full build cost each time. Each entry pairs the label shown
        /// to the user with the data path that a layout stores and later resolves against the
        /// printed object.
        /// </summary>
        public static List<Field> listFields 
        {
            // The getter takes no lock and touches no static state, so concurrent reads each build
            // their own independent list. What they share is the cost: every read constructs the
            // sample entities and every Field below again.
            get
            {
                // These instances exist only so the lambdas below can name members in a
                // type-checked way. Their values are never read here, so empty or default contents
                // do not matter.
                Movimento objMovimento = new Movimento();
                // This is the item-level sample. Every lambda that starts from a movement product
                // walks from this instance, including the Produto, grouping, Encomenda and
                // nutrition sections. Movement-level fields walk from objMovimento instead.
                Movimento_Produto objMovimentoProduto = new Movimento_Produto();
                // Only the two product-history entries near the end name their members through
                // this wrapper, so those are the only paths checked against the wrapper type.
                Movimento_ProdutoWrapper objMovimentoProdutoWrapper = new Movimento_ProdutoWrapper();
                // The receivables sections name their members through this instance and never
                // touch objMovimento: the branch copy, cash user, cash code, customer copy and
                // totals.
                Financeiro_CaixaWrapper objFinanceiroCaixaWrapper = new Financeiro_CaixaWrapper();
                // The account section uses this instance, including the plan-of-account entries
                // (category FinanceiroContaPlanoConta) and the customer entries (category
                // FinanceiroContaCliFor).
                Financeiro_Conta objfinanceiroConta = new Financeiro_Conta();
                Cli_For_Contato objCliForContato = new Cli_For_Contato();

                // Order of insertion is the order the catalogue is returned in. Labels repeat
                // across sections ("Filial - Codigo", "Vendedor - Nome", the logo entry), so a
                // label alone does not identify an entry; the label, path and category together
                // do.
                List<Entity.Field> retorno = new List<Entity.Field>();
                #region "Filial"

                // The prefix is written by hand and only the last segment comes from the lambda.
                // Renaming the Filial navigation property would not change "Filial." here, and
                // layouts already saved keep the old text.
                retorno.Add(new Entity.Field("Filial - Codigo", "Filial." + Tool.GETNAME<int>(i => objMovimento.Filial.Codigo), Entity.Field.TypeObjetos.FILIAL));
                // Field receives only the finished string. The generic argument given to GETNAME
                // (int for the code above, string here) is not stored with the entry and cannot
                // affect how the value is printed. For this entry the stored path is "Filial."
                // followed by the member name, giving "Filial.Nome".
                retorno.Add(new Entity.Field("Filial - Nome", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Nome), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Razão", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Razao), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Fantasia", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Fantasia), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Endereço", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Endereco), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Número", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Num), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Complemento", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Comp), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Bairro", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Bairro), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Cidade", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Cidade), Entity.Field.TypeObjetos.FILIAL));
                // Paths keep the member's own capitalisation, so this entry stores "Filial.UF".
                // The billing and delivery address entries further down end in "Uf".
                retorno.Add(new Entity.Field("Filial - UF", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.UF), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - CNPJ", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.CNPJ), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Inscricao_Estadual", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Inscricao_Estadual), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Inscricao Municipal", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Inscricao_Municipal), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Telefone", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Telefone), Entity.Field.TypeObjetos.FILIAL));
                // Custom fields store the enum member name as their path, so renaming a
                // CUSTOM_FIELDS member breaks layouts saved under the old name. The two trailing
                // flags are given explicitly only on some entries; the other entries rely on the
                // constructor's defaults.
                retorno.Add(new Entity.Field("Filial - Logo", Entity.LayoutImpressao.CUSTOM_FIELDS.FILIAL_LOGO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // The logo entry was appended between Telefone and CEP, so CEP and the three
                // entries after it come after the logo in the returned list. Moving any of these
                // lines changes the order the user sees.
                retorno.Add(new Entity.Field("Filial - CEP", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.CEP), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Telefone 2", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Telefone2), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Email Comercial", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.EmailComercial), Entity.Field.TypeObjetos.FILIAL));
                retorno.Add(new Entity.Field("Filial - Site", "Filial." + Tool.GETNAME<string>(i => objMovimento.Filial.Site), Entity.Field.TypeObjetos.FILIAL));

                #endregion
                #region "Cliente"

                // The stored prefix here is the literal "Cliente.", although the lambdas navigate
                // through Cli_For. The stored text is therefore "Cliente.Codigo", not
                // "Cli_For.Codigo". The customer code is named with GETNAME<long>, where the
                // branch code used int.
                retorno.Add(new Entity.Field("Cliente - Codigo", "Cliente." + Tool.GETNAME<long>(i => objMovimento.Cli_For.Codigo), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Nome", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Nome), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Fantasia", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Fantasia), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Endereço", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Endereco), Entity.Field.TypeObjetos.CLIENTE));
                // The customer's street number is read from Numero, while the branch entry reads
                // Num. The labels match, but the stored last segments differ.
                retorno.Add(new Entity.Field("Cliente - Número", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Numero), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Complemento", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Complemento), Entity.Field.TypeObjetos.CLIENTE));
                // The reference point is stored as "Cliente.PontoReferencia". The billing and
                // delivery address sections reuse the member name PontoReferencia under their own
                // prefixes.
                retorno.Add(new Entity.Field("Cliente - Referência", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.PontoReferencia), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Bairro", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Bairro), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Cidade", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Cidade), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - UF", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.UF), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - CEP", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.CEP), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - CNPJ", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.CNPJ), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Inscricao Estadual", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Inscricao), Entity.Field.TypeObjetos.CLIENTE));
                // Both phone entries follow the plain pattern, storing "Cliente.Fone1" and
                // "Cliente.Fone2". The "Celular" entry after them is the exception.
                retorno.Add(new Entity.Field("Cliente - Fone 1", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Fone1), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Fone 2", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Fone2), Entity.Field.TypeObjetos.CLIENTE));
                // The label says mobile phone but the path reads Fax; the stored path is what
                // layouts bind to, so keep it as Fax unless saved layouts are migrated.
                retorno.Add(new Entity.Field("Cliente - Celular", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Fax), Entity.Field.TypeObjetos.CLIENTE));
                // Date entries still produce only a plain string path. Nothing about date
                // formatting is recorded in the Field itself.
                retorno.Add(new Entity.Field("Cliente - Nascimento", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.Nascimento), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Contato", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Contato), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Data Lembrete", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.DataLembrete), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Data Cadastro", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.DataCadastro), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Data Alteração", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.DataAlteracao), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Email", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Email), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Email NFe", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.EmailNFe), Entity.Field.TypeObjetos.CLIENTE));
                // Salary and the credit limit are decimal customer members. The three custom
                // credit entries that follow store bare CUSTOM_FIELDS names instead of "Cliente."
                // paths.
                retorno.Add(new Entity.Field("Cliente - Salário", "Cliente." + Tool.GETNAME<decimal>(i => objMovimento.Cli_For.Salario), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Limite credito", "Cliente." + Tool.GETNAME<decimal>(i => objMovimento.Cli_For.Limite_Credito), Entity.Field.TypeObjetos.CLIENTE));
                // These two custom credit fields pass true, true for the trailing flags, while
                // most custom fields pass false, false.
                retorno.Add(new Entity.Field("Cliente - Limite crédito utilizado mais venda atual", Entity.LayoutImpressao.CUSTOM_FIELDS.LimiteCreditoUtilizadoMaisVendaAtual.ToString(), Field.TypeObjetos.CUSTOM_FIELD, true, true));
                retorno.Add(new Entity.Field("Cliente - Limite crédito disponível menos venda atual", Entity.LayoutImpressao.CUSTOM_FIELDS.LimiteCreditoDisponivelMenosVendaAtual.ToString(), Field.TypeObjetos.CUSTOM_FIELD, true, true));
                // The customer discount percentage ends in Desc_Percentual. The item discount
                // percentage, added much later, ends in Desc_Perc and belongs to
                // MOVIMENTO_PRODUTO, so the two entries are not interchangeable.
                retorno.Add(new Entity.Field("Cliente - Desconto %", "Cliente." + Tool.GETNAME<decimal>(i => objMovimento.Cli_For.Desc_Percentual), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Dia base", "Cliente." + Tool.GETNAME<int>(i => objMovimento.Cli_For.Dia_Base), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Contador nome", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.NomeContador), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Contador e-mail", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.EmailContador), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Passaporte", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Passaporte), Entity.Field.TypeObjetos.CLIENTE));
                // The freight account is named as int, while freight value and percentage are
                // decimal. All three store "Cliente." plus a Frete_ member, for example
                // "Cliente.Frete_Conta".
                retorno.Add(new Entity.Field("Cliente - Frete conta", "Cliente." + Tool.GETNAME<int>(i => objMovimento.Cli_For.Frete_Conta), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Frete valor", "Cliente." + Tool.GETNAME<decimal>(i => objMovimento.Cli_For.Frete_Valor), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Frete percentual", "Cliente." + Tool.GETNAME<decimal>(i => objMovimento.Cli_For.Frete_Perc), Entity.Field.TypeObjetos.CLIENTE));
                // The four SPC entries appear again in the receivables customer copy under
                // CLIENTE_RECEBIVEIS, with the same last segments and the same "Cliente." prefix.
                retorno.Add(new Entity.Field("Cliente - Situação SPC", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Situacao_Spc), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Cód. Consulta SPC", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.CodigoConsultaSpc), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Data Consulta SPC", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.DataConsultaSpc), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Validade Consulta SPC", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.DataValidadeConsultaSpc), Entity.Field.TypeObjetos.CLIENTE));
                // Getters are addressed by name just like stored members, so this path is
                // "Cliente.getObsTicket", get prefix included. Renaming the getter changes the
                // stored text.
                retorno.Add(new Entity.Field("Cliente - Observação", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.getObsTicket), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Observação Financeiro", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.ObsFinanceiro), Entity.Field.TypeObjetos.CLIENTE));
                // This entry is listed with the customer data, but its category is CUSTOM_FIELD.
                // Any grouping or filtering by category puts it with the other custom fields, not
                // with CLIENTE.
                retorno.Add(new Entity.Field("Cliente - Receituário", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEITUARIO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // The same SALDO_DEVEDOR name is added again in the receivables customer copy
                // under CUSTOM_FIELD_RECEBIVEIS. The stored path is identical, and only the
                // category separates the two entries.
                retorno.Add(new Entity.Field("Cliente - Saldo devedor", Entity.LayoutImpressao.CUSTOM_FIELDS.SALDO_DEVEDOR.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // Sex is read through the getter getSexo, so the stored path is "Cliente.getSexo"
                // and not a plain data member.
                retorno.Add(new Entity.Field("Cliente - Sexo", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.getSexo), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Profissão", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Profissao), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Empresa", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.EmpresaTrabalho), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Cargo", "Cliente." + Tool.GETNAME<string>(i => objMovimento.Cli_For.Cargo), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente - Admissão", "Cliente." + Tool.GETNAME<DateTime>(i => objMovimento.Cli_For.Admissao), Entity.Field.TypeObjetos.CLIENTE));
                // This is the third customer credit entry that passes true, true. Like the other
                // two, its path is the bare enum member name with no "Cliente." prefix.
                retorno.Add(new Entity.Field("Cliente - Crédito + cashback disponível", Entity.LayoutImpressao.CUSTOM_FIELDS.CREDITO_CLIENTE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, true, true));
                // This entry has no "Cliente." prefix and sits under MOVIMENTO. The value is read
                // from the movement itself, even though it is listed in the customer section.
                retorno.Add(new Entity.Field("Cliente - Crédito + cashback disponível (só valor)", Tool.GETNAME<decimal>(i => objMovimento.CreditoClienteSoValor), Entity.Field.TypeObjetos.MOVIMENTO, true, true));
                // A literal path is used here instead of a lambda, so the compiler does not check
                // this name.
                retorno.Add(new Entity.Field("Cliente - Suframa", "Cliente.Suframa", Entity.Field.TypeObjetos.CLIENTE, true, true));

                #endregion
                #region "Cliente comissionado"

                // Both commissioned customers use CLIENTE as their category. Their path prefix
                // ("ClienteComissionado1." or "ClienteComissionado2.") is what separates them from
                // the main customer.
                retorno.Add(new Entity.Field("Cliente comissionado 1 - Codigo", "ClienteComissionado1." + Tool.GETNAME<long>(i => objMovimento.ClienteComissionado1.Codigo), Entity.Field.TypeObjetos.CLIENTE));
                // These entries alternate between the two commissioned customers. The returned
                // order is code 1, code 2, name 1, name 2, not grouped by customer.
                retorno.Add(new Entity.Field("Cliente comissionado 2 - Codigo", "ClienteComissionado2." + Tool.GETNAME<long>(i => objMovimento.ClienteComissionado2.Codigo), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente comissionado 1 - Nome", "ClienteComissionado1." + Tool.GETNAME<string>(i => objMovimento.ClienteComissionado1.Nome), Entity.Field.TypeObjetos.CLIENTE));
                retorno.Add(new Entity.Field("Cliente comissionado 2 - Nome", "ClienteComissionado2." + Tool.GETNAME<string>(i => objMovimento.ClienteComissionado2.Nome), Entity.Field.TypeObjetos.CLIENTE));
                #endregion
                #region "Operação"

                // Code, name and both observation entries write "Operacao." by hand, while Tipo
                // takes its prefix from LayoutImpressaoField.OperacaoFieldName. Changing one
                // spelling without the other leaves this section under two different prefixes.
                retorno.Add(new Entity.Field("Operação - Codigo", "Operacao." + Tool.GETNAME<int>(i => objMovimento.Operacao.Codigo), Entity.Field.TypeObjetos.OPERACAO));
                retorno.Add(new Entity.Field("Operação - Nome", "Operacao." + Tool.GETNAME<string>(i => objMovimento.Operacao.Nome), Entity.Field.TypeObjetos.OPERACAO));
                // The path is built from a shared prefix constant plus a literal member name
                // rather than a lambda. A rename on the target type will not be caught at compile
                // time.
                retorno.Add(new Entity.Field("Operação - Tipo", Entity.LayoutImpressaoField.OperacaoFieldName + "Tipo", Entity.Field.TypeObjetos.OPERACAO));
                // The fiscal and NFCe observations are two distinct members, stored as
                // "Operacao.ObsFiscais" and "Operacao.ObsNFCe".
                retorno.Add(new Entity.Field("Operação - Observações", "Operacao." + Tool.GETNAME<string>(i => objMovimento.Operacao.ObsFiscais), Entity.Field.TypeObjetos.OPERACAO));
                retorno.Add(new Entity.Field("Operação - Observações NFCe", "Operacao." + Tool.GETNAME<string>(i => objMovimento.Operacao.ObsNFCe), Entity.Field.TypeObjetos.OPERACAO));

                #endregion
                #region "Operador"

                // Operator paths use the same literal-prefix pattern and give "Operador.Codigo"
                // and "Operador.Nome". No other entry in the catalogue uses this prefix.
                retorno.Add(new Entity.Field("Operador - Codigo", "Operador." + Tool.GETNAME<int>(i => objMovimento.Operador.Codigo), Entity.Field.TypeObjetos.OPERADOR));
                retorno.Add(new Entity.Field("Operador - Nome", "Operador." + Tool.GETNAME<string>(i => objMovimento.Operador.Nome), Entity.Field.TypeObjetos.OPERADOR));

                #endregion
                #region "Vendedor"

                // The salesperson paths are plain literals. The same paths appear again under
                // MOVIMENTO_PRODUTO_VENDEDOR further down, and only the category tells the two
                // apart.
                retorno.Add(new Entity.Field("Vendedor - Codigo", "Vendedor.Codigo", Entity.Field.TypeObjetos.VENDEDOR));
                retorno.Add(new Entity.Field("Vendedor - Nome", "Vendedor.Nome", Entity.Field.TypeObjetos.VENDEDOR));
                retorno.Add(new Entity.Field("Vendedor - Apelido", "Vendedor.Apelido", Entity.Field.TypeObjetos.VENDEDOR));
                // The second salesperson is told apart only by the "Vendedor2." prefix. It shares
                // the VENDEDOR category with the first, so category alone cannot separate the two.
                retorno.Add(new Entity.Field("Vendedor 2 - Código", "Vendedor2.Codigo", Entity.Field.TypeObjetos.VENDEDOR));
                retorno.Add(new Entity.Field("Vendedor 2 - Nome", "Vendedor2.Nome", Entity.Field.TypeObjetos.VENDEDOR));
                retorno.Add(new Entity.Field("Vendedor 2 - Apelido", "Vendedor2.Apelido", Entity.Field.TypeObjetos.VENDEDOR));

                #endregion
                #region "Caixa"

                // The movement's cash register is stored as "Caixa.Codigo". The receivables cash
                // code near the end uses the longer "Financeiro_Caixa.Caixa." prefix and a
                // different category.
                retorno.Add(new Entity.Field("Caixa - Codigo", "Caixa." + Tool.GETNAME<int>(i => objMovimento.Caixa.Codigo), Entity.Field.TypeObjetos.CAIXA));
                retorno.Add(new Entity.Field("Caixa - Nome", "Caixa." + Tool.GETNAME<string>(i => objMovimento.Caixa.Nome), Entity.Field.TypeObjetos.CAIXA));

                #endregion
                #region "TicketImpressoPor"

                // Paths in this section point at the movement itself. Only the employee fields add
                // the "TicketImpressoPor." prefix.
                retorno.Add(new Entity.Field("Ticket impresso - Funcionário código", "TicketImpressoPor." + Tool.GETNAME<int>(i => objMovimento.TicketImpressoPor.Codigo), Entity.Field.TypeObjetos.TicketImpressao));
                // The printing employee's name is stored as "TicketImpressoPor.Nome", and the code
                // above it is named as int. Both share the TicketImpressao category with the
                // unprefixed entries that follow.
                retorno.Add(new Entity.Field("Ticket impresso - Funcionário nome", "TicketImpressoPor." + Tool.GETNAME<string>(i => objMovimento.TicketImpressoPor.Nome), Entity.Field.TypeObjetos.TicketImpressao));
                // This is a bool member with no prefix, so the stored path is simply
                // "TicketImpresso".
                retorno.Add(new Entity.Field("Ticket impresso - Impressão", Tool.GETNAME<bool>(i => objMovimento.TicketImpresso), Entity.Field.TypeObjetos.TicketImpressao));
                // There are two print-time entries. This one names the DateTime member
                // TicketImpressoData, and the next names the string getter
                // getTicketImpressoDataHora, whose label adds the time.
                retorno.Add(new Entity.Field("Ticket impresso - Data da impressão", Tool.GETNAME<DateTime>(i => objMovimento.TicketImpressoData), Entity.Field.TypeObjetos.TicketImpressao));
                retorno.Add(new Entity.Field("Ticket impresso - Data hora da impressão", Tool.GETNAME<string>(i => objMovimento.getTicketImpressoDataHora), Entity.Field.TypeObjetos.TicketImpressao));

                #endregion
                #region "Movimento"

                // Movement fields carry no prefix, so their path is just the member name on the
                // movement object.
                retorno.Add(new Entity.Field("Movimento - Ide", Tool.GETNAME<Guid>(i => objMovimento.Ide), Entity.Field.TypeObjetos.MOVIMENTO));
                // The plain date is the DateTime member Data. The next entry reads the string
                // getter getDataHora, so the two store different paths although both describe the
                // movement date.
                retorno.Add(new Entity.Field("Movimento - Data", Tool.GETNAME<DateTime>(i => objMovimento.Data), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Data e Hora", Tool.GETNAME<string>(i => objMovimento.getDataHora), Entity.Field.TypeObjetos.MOVIMENTO));
                // Sequencia is also offered as a barcode through the SEQUENCIA_CODEBAR custom
                // field in the custom-fields region. The two entries store unrelated paths.
                retorno.Add(new Entity.Field("Movimento - Sequencia", Tool.GETNAME<int>(i => objMovimento.Sequencia), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Observacao", Tool.GETNAME<string>(i => objMovimento.Observacao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Ref Interna", Tool.GETNAME<string>(i => objMovimento.Ref_Interna), Entity.Field.TypeObjetos.MOVIMENTO));
                // The labels and member names do not line up one to one. For example, "Total
                // geral" reads getTotalProdutoMenosComissao, and "Total produtos com comissão"
                // reads getTotalProdutosMenosServico. When a label is changed, check the member
                // name, which is what gets printed.
                retorno.Add(new Entity.Field("Movimento - Total geral", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoMenosComissao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos com comissão", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutosMenosServico), Entity.Field.TypeObjetos.MOVIMENTO));
                // This entry uses a prefix constant plus a literal getter name, so the compiler
                // does not check it, unlike its neighbours.
                retorno.Add(new Entity.Field("Movimento - Total produtos com acréscimo", Entity.LayoutImpressaoField.MovimentoFieldName + "getTotalProdutosComAcrescimo", Entity.Field.TypeObjetos.MOVIMENTO));
                // "Total produtos" reads getTotalProdutosMenosServicoMenosComissao, whose name
                // subtracts both services and commission. The two entries just above each subtract
                // only one of them. Choose by the member name, not by the label.
                retorno.Add(new Entity.Field("Movimento - Total produtos", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutosMenosServicoMenosComissao), Entity.Field.TypeObjetos.MOVIMENTO));
                // From here each "menos desconto" label maps to its own getter. For example,
                // "menos desconto promoção" stores "getTotalProdutoMenosDescontoPromocao", and
                // "menos desconto forma pagamento" stores
                // "getTotalProdutoMenosDescontoFormaPagamento".
                retorno.Add(new Entity.Field("Movimento - Total produtos menos desconto total", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoMenosDescontoTotal), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos menos desconto e comissões totais", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoMenosDescontoAndComissaoTotal), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos menos desconto", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoMenosDesconto), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos menos desconto promoção", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoMenosDescontoPromocao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos menos desconto forma pagamento", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoMenosDescontoFormaPagamento), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos ajustado com valor unit desc", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutosAjustadoComValorUnitDesc), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total produtos ajustado com diferença valor unit desc", Tool.GETNAME<decimal>(i => objMovimento.getTotalProdutoAjustadoComDiferencaValorUnitDesc), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total serviços com comissão", Tool.GETNAME<decimal>(i => objMovimento.getTotalServicoComComissao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total serviços", Tool.GETNAME<decimal>(i => objMovimento.getTotalServicosMenosComissao), Entity.Field.TypeObjetos.MOVIMENTO));
                // Payment-method interest reads FormaPagamentoTotalJuros. This is the
                // movement-level counterpart of the item entry that reads FormaPagamentoJuros.
                retorno.Add(new Entity.Field("Movimento - Total Forma pagamento Juros", Tool.GETNAME<decimal>(i => objMovimento.FormaPagamentoTotalJuros), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total descontos", Tool.GETNAME<decimal>(i => objMovimento.Total_Desconto), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total desconto promoção", Tool.GETNAME<decimal>(i => objMovimento.Total_Promocao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total desconto forma pagamento", Tool.GETNAME<decimal>(i => objMovimento.FormaPagamentoTotalDesconto), Entity.Field.TypeObjetos.MOVIMENTO));
                // "Total desconto geral" reads getTotalDescontoAndPromocao, whose name joins the
                // Total_Desconto and Total_Promocao members listed just above. The payment-method
                // discount above it is a separate member.
                retorno.Add(new Entity.Field("Movimento - Total desconto geral", Tool.GETNAME<decimal>(i => objMovimento.getTotalDescontoAndPromocao), Entity.Field.TypeObjetos.MOVIMENTO));
                // Total_Final is a stored member. The two exchange-aware totals at the end of this
                // section use the MovimentoImpressao category instead of MOVIMENTO.
                retorno.Add(new Entity.Field("Movimento - Total Final", Tool.GETNAME<decimal>(i => objMovimento.Total_Final), Entity.Field.TypeObjetos.MOVIMENTO));
                // Tax bases and values come in pairs: Base_ICMS with Valor_ICMS, and Base_ICMS_ST
                // with Valor_ICMS_ST. The same member names exist on each item under
                // MOVIMENTO_PRODUTO, so the category is what decides which object is read.
                retorno.Add(new Entity.Field("Movimento - Base ICMS", Tool.GETNAME<decimal>(i => objMovimento.Base_ICMS), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor ICMS", Tool.GETNAME<decimal>(i => objMovimento.Valor_ICMS), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Base ICMS ST", Tool.GETNAME<decimal>(i => objMovimento.Base_ICMS_ST), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor ICMS ST", Tool.GETNAME<decimal>(i => objMovimento.Valor_ICMS_ST), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor PIS", Tool.GETNAME<decimal>(i => objMovimento.Valor_PIS), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor COFINS", Tool.GETNAME<decimal>(i => objMovimento.Valor_COFINS), Entity.Field.TypeObjetos.MOVIMENTO));
                // The federal figure reads Valor_Aprox_Trib, while state and municipal read
                // ValorAproximadoTributosEstadual and ValorAproximadoTributosMunicipal. The three
                // labels run in parallel, but the member names do not.
                retorno.Add(new Entity.Field("Movimento - Valor aproximado tributos federal", Tool.GETNAME<decimal>(i => objMovimento.Valor_Aprox_Trib), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor aproximado tributos estadual", Tool.GETNAME<decimal>(i => objMovimento.ValorAproximadoTributosEstadual), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor aproximado tributos municipal", Tool.GETNAME<decimal>(i => objMovimento.ValorAproximadoTributosMunicipal), Entity.Field.TypeObjetos.MOVIMENTO));
                // Freight type is named as an int member and stored as the bare path "Frete_Tipo".
                // The catalogue records no text for its values.
                retorno.Add(new Entity.Field("Movimento - Frete Tipo", Tool.GETNAME<int>(i => objMovimento.Frete_Tipo), Entity.Field.TypeObjetos.MOVIMENTO));
                // The confirmation group records a flag, a date, an employee code as int and an
                // employee Ide as Guid. The undo group below repeats the same four shapes with the
                // Desefetivado prefix.
                retorno.Add(new Entity.Field("Movimento - Efetivado", Tool.GETNAME<bool>(i => objMovimento.Efetivado), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Efetivado Data", Tool.GETNAME<DateTime>(i => objMovimento.Efetivado_Data), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Efetivado Por", Tool.GETNAME<int>(i => objMovimento.Efetivado_Por), Entity.Field.TypeObjetos.MOVIMENTO));
                // Members with a double underscore are stored exactly as named, so this path is
                // "Efetivado_Por__Ide".
                retorno.Add(new Entity.Field("Movimento - Efetivado Por Ide", Tool.GETNAME<Guid>(i => objMovimento.Efetivado_Por__Ide), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Desefetivado", Tool.GETNAME<bool>(i => objMovimento.Desefetivado), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Desefetivado Data", Tool.GETNAME<DateTime>(i => objMovimento.Desefetivado_Data), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Desefetivado Por", Tool.GETNAME<int>(i => objMovimento.Desefetivado_Por), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Desefetivado Por Ide", Tool.GETNAME<Guid>(i => objMovimento.Desefetivado_Por__Ide), Entity.Field.TypeObjetos.MOVIMENTO));
                // Freight appears twice. Valor_Frete is a stored member and getValorFreteNfe is a
                // getter. "Total Outro" and "Total Outro NFe" further down follow the same
                // pairing.
                retorno.Add(new Entity.Field("Movimento - Valor Frete", Tool.GETNAME<decimal>(i => objMovimento.Valor_Frete), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor Frete NFe", Tool.GETNAME<decimal>(i => objMovimento.getValorFreteNfe), Entity.Field.TypeObjetos.MOVIMENTO));
                // String and string are the same type in C#. The capital-S type arguments in this
                // block behave exactly like the lower-case ones used elsewhere.
                retorno.Add(new Entity.Field("Movimento - Transportadora Nome", Tool.GETNAME<String>(i => objMovimento.Transp_Nome), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Inscrição Estadual", Tool.GETNAME<String>(i => objMovimento.Transp_IE), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora CNPJ", Tool.GETNAME<String>(i => objMovimento.Transp_CNPJ), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Endereco", Tool.GETNAME<String>(i => objMovimento.Transp_Endereco), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Numero", Tool.GETNAME<String>(i => objMovimento.Transp_Numero), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Complemento", Tool.GETNAME<String>(i => objMovimento.Transp_Complemento), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Bairro", Tool.GETNAME<String>(i => objMovimento.Transp_Bairro), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Cidade", Tool.GETNAME<String>(i => objMovimento.Transp_Cidade), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora UF", Tool.GETNAME<String>(i => objMovimento.Transp_UF), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Placa", Tool.GETNAME<String>(i => objMovimento.Transp_Placa), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Placa UF", Tool.GETNAME<String>(i => objMovimento.Transp_Placa_UF), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora RNTC", Tool.GETNAME<String>(i => objMovimento.Transp_RNTC), Entity.Field.TypeObjetos.MOVIMENTO));
                // Quantity of volumes is named with a String type argument, not a numeric one, so
                // the lambda's member yields text. It is not grouped with the decimal weights that
                // follow.
                retorno.Add(new Entity.Field("Movimento - Transportadora Qtde", Tool.GETNAME<String>(i => objMovimento.Transp_Qtde), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Especie", Tool.GETNAME<String>(i => objMovimento.Transp_Especie), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Marca", Tool.GETNAME<String>(i => objMovimento.Transp_Marca), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Transportadora Numeracao", Tool.GETNAME<String>(i => objMovimento.Transp_Numeracao), Entity.Field.TypeObjetos.MOVIMENTO));
                // Movement weights read Peso_Liquido and Peso_Bruto on the movement. The product
                // section has members with the same names under "Produto.", and the item section
                // offers weight times quantity through string getters.
                retorno.Add(new Entity.Field("Movimento - Peso Líquido", Tool.GETNAME<decimal>(i => objMovimento.Peso_Liquido), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Peso Bruto", Tool.GETNAME<decimal>(i => objMovimento.Peso_Bruto), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total Seguro", Tool.GETNAME<decimal>(i => objMovimento.Valor_Seguro), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total Outro", Tool.GETNAME<decimal>(i => objMovimento.Valor_Outro), Entity.Field.TypeObjetos.MOVIMENTO));
                // The "NFe" total reads getValorOutroNfe, while the plain total above reads the
                // stored Valor_Outro.
                retorno.Add(new Entity.Field("Movimento - Total Outro NFe", Tool.GETNAME<decimal>(i => objMovimento.getValorOutroNfe), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Base IPI", Tool.GETNAME<decimal>(i => objMovimento.Base_IPI), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor IPI", Tool.GETNAME<decimal>(i => objMovimento.Valor_IPI), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Base PIS", Tool.GETNAME<decimal>(i => objMovimento.Base_PIS), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Base COFINS", Tool.GETNAME<decimal>(i => objMovimento.Base_COFINS), Entity.Field.TypeObjetos.MOVIMENTO));
                // FCP values on the movement use the short member names vFCP and vFCPST. The item
                // section has the same names, plus bases and percentages, under MOVIMENTO_PRODUTO.
                retorno.Add(new Entity.Field("Movimento - Valor FCP", Tool.GETNAME<decimal>(i => objMovimento.vFCP), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor FCP ST", Tool.GETNAME<decimal>(i => objMovimento.vFCPST), Entity.Field.TypeObjetos.MOVIMENTO));
                // The movement's price table reads Tabela_Preco. The item section reads
                // Tabela_Preco__Nome instead.
                retorno.Add(new Entity.Field("Movimento - Tabela Preço", Tool.GETNAME<String>(i => objMovimento.Tabela_Preco), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Valor FCP ST Retido", Tool.GETNAME<decimal>(i => objMovimento.vFCPSTRet), Entity.Field.TypeObjetos.MOVIMENTO));
                // The note observation reads Observacoes_Nota_Print, not the general Observacao
                // member near the top of this section.
                retorno.Add(new Entity.Field("Movimento - Obs. Nota", Tool.GETNAME<String>(i => objMovimento.Observacoes_Nota_Print), Entity.Field.TypeObjetos.MOVIMENTO));
                // Both percentage totals come from decimal getters. They sit beside the absolute
                // totals Total_Desconto and Total_Promocao above, but store different paths.
                retorno.Add(new Entity.Field("Movimento - Total Descontos (Percentual)", Tool.GETNAME<decimal>(i => objMovimento.getTotalDescontoPerc), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total Promoção (Percentual)", Tool.GETNAME<decimal>(i => objMovimento.getTotalPromocaoPerc), Entity.Field.TypeObjetos.MOVIMENTO));
                // SenhaPedido is an int member, stored as the bare path "SenhaPedido".
                retorno.Add(new Entity.Field("Movimento - Senha Pedido", Tool.GETNAME<int>(i => objMovimento.SenhaPedido), Entity.Field.TypeObjetos.MOVIMENTO));
                // The two entry-note dates read Nota_Entrada_Emissao and NotaEntradaRecebimento.
                // The note's number, model and series are offered separately under the Entrada
                // category at the end.
                retorno.Add(new Entity.Field("Movimento - Data Original (Nota Entrada)", Tool.GETNAME<DateTime>(i => objMovimento.Nota_Entrada_Emissao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Data Recebimento (Nota Entrada)", Tool.GETNAME<DateTime>(i => objMovimento.NotaEntradaRecebimento), Entity.Field.TypeObjetos.MOVIMENTO));
                // The item section has a member with the same name, DataAcerto, under
                // MOVIMENTO_PRODUTO. The stored text is identical, and only the category differs.
                retorno.Add(new Entity.Field("Movimento - Data Acerto Empréstimo", Tool.GETNAME<DateTime>(i => objMovimento.DataAcerto), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Data de alteração", Tool.GETNAME<DateTime>(i => objMovimento.Data_Alteracao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Tipo Operação", Tool.GETNAME<String>(i => objMovimento.Tipo_Operacao), Entity.Field.TypeObjetos.MOVIMENTO));
                // There are three machine-name entries, one each for the save, confirm and undo
                // actions. Each is stored as its own member name, such as "Save_Machine_Name".
                retorno.Add(new Entity.Field("Movimento - Nome do Micro (salvou)", Tool.GETNAME<String>(i => objMovimento.Save_Machine_Name), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Nome do Micro (efetivou)", Tool.GETNAME<String>(i => objMovimento.Efetivado_Machine_Name), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Nome do Micro (desefetivou)", Tool.GETNAME<String>(i => objMovimento.Desefetivado_Machine_Name), Entity.Field.TypeObjetos.MOVIMENTO));
                // These received-by-method entries read members on the movement. The receivables
                // footer near the end offers similar per-method totals, but only as custom fields.
                retorno.Add(new Entity.Field("Movimento - Total recebimento em Dinheiro", Tool.GETNAME<decimal>(i => objMovimento.Recebido_Dinheiro), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total recebimento em cartão", Tool.GETNAME<decimal>(i => objMovimento.Recebido_Cartao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total recebimento em cartão - Crédito", Tool.GETNAME<decimal>(i => objMovimento.Recebido_CartaoCredito), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total recebimento em cartão - Débito", Tool.GETNAME<decimal>(i => objMovimento.Recebido_CartaoDebito), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total recebimento em cheque", Tool.GETNAME<decimal>(i => objMovimento.Recebido_Cheques), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total recebimento em parcelamento", Tool.GETNAME<decimal>(i => objMovimento.Recebido_Parcelamento), Entity.Field.TypeObjetos.MOVIMENTO));
                // RecebidoPix does not follow the underscore pattern of its neighbours. The stored
                // path is "RecebidoPix", not "Recebido_Pix".
                retorno.Add(new Entity.Field("Movimento - Total recebimento em pix", Tool.GETNAME<decimal>(i => objMovimento.RecebidoPix), Entity.Field.TypeObjetos.MOVIMENTO));
                // Change is listed among the receipts and is stored as "Recebido_Troco".
                retorno.Add(new Entity.Field("Movimento - Total recebimento em troco", Tool.GETNAME<decimal>(i => objMovimento.Recebido_Troco), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total recebimento em outro", Tool.GETNAME<decimal>(i => objMovimento.Recebido_Outro), Entity.Field.TypeObjetos.MOVIMENTO));
                // This is named with DateTime but read through a getter, so the stored path is
                // "getDataHoraAtual".
                retorno.Add(new Entity.Field("Movimento - Data hora atual", Tool.GETNAME<DateTime>(i => objMovimento.getDataHoraAtual), Entity.Field.TypeObjetos.MOVIMENTO));
                // The text status reads getSituacaoMovimento under MOVIMENTO. The icon entry that
                // follows reads getImageSituacaoSource under its own category.
                retorno.Add(new Entity.Field("Movimento - Situação", Tool.GETNAME<String>(i => objMovimento.getSituacaoMovimento), Entity.Field.TypeObjetos.MOVIMENTO));
                // This is the only entry in the SITUACAO_MOVIMENTO category, which sets the icon
                // apart from the plain text status above it.
                retorno.Add(new Entity.Field("Movimento - Situação (ícone)", Tool.GETNAME<string>(i => objMovimento.getImageSituacaoSource), Entity.Field.TypeObjetos.SITUACAO_MOVIMENTO));
                // The member name is spelled this way on the entity; correcting the spelling here
                // alone would leave a path that resolves to nothing.
                retorno.Add(new Entity.Field("Movimento - Contato Nome", Tool.GETNAME<String>(i => objMovimento.getPeossaContato__Nome), Entity.Field.TypeObjetos.MOVIMENTO));
                // The contact type goes through getParentesco__Tipo on the movement. The
                // linked-contact section at the end reads a getter named getParentesco on
                // PessoaContato, with its own prefix and category.
                retorno.Add(new Entity.Field("Movimento - Contato Tipo", Tool.GETNAME<String>(i => objMovimento.getParentesco__Tipo), Entity.Field.TypeObjetos.MOVIMENTO));
                // These contact getters sit directly on the movement. The linked-contact section
                // reaches the same kind of data through "PessoaContato." paths, for example
                // "PessoaContato.Cnpj".
                retorno.Add(new Entity.Field("Movimento - Contato CPF", Tool.GETNAME<String>(i => objMovimento.getPessoaContato__CPF), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Contato Email", Tool.GETNAME<String>(i => objMovimento.getPessoaContato__Email), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Contato Telefone", Tool.GETNAME<String>(i => objMovimento.getPessoaContato__Telefone), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Contato RG", Tool.GETNAME<String>(i => objMovimento.getPessoaContato__RG), Entity.Field.TypeObjetos.MOVIMENTO));
                // Only the checker's code and name carry the "ConferidoPor." prefix. The check
                // date is read straight from the movement.
                retorno.Add(new Entity.Field("Movimento - Conferido - Codigo", "ConferidoPor." + Tool.GETNAME<int>(i => objMovimento.ConferidoPor.Codigo), Entity.Field.TypeObjetos.MOVIMENTO));
                // The checker's name is stored as "ConferidoPor.Nome". As with the ticket printer,
                // the employee is reached through a prefix, but the related date is not.
                retorno.Add(new Entity.Field("Movimento - Conferido - Nome", "ConferidoPor." + Tool.GETNAME<string>(i => objMovimento.ConferidoPor.Nome), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Conferido - Data", Tool.GETNAME<DateTime>(i => objMovimento.DataConferencia), Entity.Field.TypeObjetos.MOVIMENTO));
                // CashBackGerado is stored unprefixed. It is a different path from the
                // customer-section credit-plus-cashback entries above.
                retorno.Add(new Entity.Field("Movimento - CashBack gerado", Tool.GETNAME<decimal>(i => objMovimento.CashBackGerado), Entity.Field.TypeObjetos.MOVIMENTO));
                // These three entries prepend "Movimento." even though the rest of this section
                // does not, so they resolve one level deeper than their neighbours.
                retorno.Add(new Entity.Field("Movimento - Valor restante a receber", "Movimento." + Tool.GETNAME<decimal>(i => objMovimento.getValorRestanteVendasMovimentoZeroIfNegative), Entity.Field.TypeObjetos.MOVIMENTO));
                // With the extra prefix, the stored text is
                // "Movimento.getTotalQuantidadeTributadaMonofasicoProprio". The item-level
                // monofásico entries further down store unprefixed getter names.
                retorno.Add(new Entity.Field("Movimento - Icms Monofásico base", "Movimento." + Tool.GETNAME<decimal>(i => objMovimento.getTotalQuantidadeTributadaMonofasicoProprio), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Icms Monofásico valor", "Movimento." + Tool.GETNAME<decimal>(i => objMovimento.getTotalIcmsMonofasicoProprio), Entity.Field.TypeObjetos.MOVIMENTO));
                // "xPed" also appears under MOVIMENTO_PRODUTO later on. The category decides which
                // object the path is read from.
                retorno.Add(new Entity.Field("Movimento - Pedido", "xPed", Entity.Field.TypeObjetos.MOVIMENTO));
                // The literal paths in this group have no lambda behind them. A member renamed on
                // the movement leaves these strings unchanged, and they no longer match.
                retorno.Add(new Entity.Field("Movimento - Retirada ou Delivery", "RetiradaLojaDescricao", Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Informações do fisco", "InformacoesDoFiscoTicketNfc", Entity.Field.TypeObjetos.MOVIMENTO));
                // Payment-method text comes in three forms: this getter path, and the
                // RESUMO_PAGAMENTO and FORMA_PAGAMENTO_MARCADA_IMPRESSAO custom fields in the
                // custom-fields region.
                retorno.Add(new Entity.Field("Movimento - Forma de pagamento", "getFormaPagamentoDescricao", Entity.Field.TypeObjetos.MOVIMENTO));
                // The movement departure date is stored as "Data_Saida". Each fiscal section also
                // offers a Data_Saida under its own prefix, for example "NFe.Data_Saida".
                retorno.Add(new Entity.Field("Movimento - Data saída", "Data_Saida", Entity.Field.TypeObjetos.MOVIMENTO));
                // These two use the MovimentoImpressao category rather than MOVIMENTO, so they are
                // offered only where that category is listed.
                retorno.Add(new Entity.Field("Movimento - Total Final (Troca)", Tool.GETNAME<decimal>(i => objMovimento.getTotalFinalWithDescontoAndTroca), Entity.Field.TypeObjetos.MovimentoImpressao));
                // The exchange return total reads getTroca__Total_Final, and its double underscore
                // is kept in the stored path.
                retorno.Add(new Entity.Field("Movimento - Total de Devolução (Troca)", Tool.GETNAME<decimal>(i => objMovimento.getTroca__Total_Final), Entity.Field.TypeObjetos.MovimentoImpressao));

                #endregion
                #region "NFe"

                // The fiscal sections share one member layout. NFe, NFCe and NFSe each read
                // Chave_Acesso, Numero_Nota and so on, and only the prefix and category tell them
                // apart. For example, "NFe.Chave_Acesso" and "NFCe.Chave_Acesso" differ only in
                // their first segment.
                retorno.Add(new Entity.Field("NFe - Chave Acesso", "NFe." + Tool.GETNAME<string>(i => objMovimento.NFe.Chave_Acesso), Entity.Field.TypeObjetos.NFE));
                // Document type, emission type, model, series, number and environment are named as
                // int members. The status text, receipt and protocols are strings.
                retorno.Add(new Entity.Field("NFe - Tipo Documento", "NFe." + Tool.GETNAME<int>(i => objMovimento.NFe.Tipo_Documento), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Tipo Emissão", "NFe." + Tool.GETNAME<int>(i => objMovimento.NFe.Tipo_Emissao), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Modelo", "NFe." + Tool.GETNAME<int>(i => objMovimento.NFe.Modelo), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Serie", "NFe." + Tool.GETNAME<int>(i => objMovimento.NFe.Serie), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Numero Nota", "NFe." + Tool.GETNAME<int>(i => objMovimento.NFe.Numero_Nota), Entity.Field.TypeObjetos.NFE));
                // The status entry reads NFe_Situacao. The NFCe, CFe and NFSe sections use the
                // same member name under their own prefixes.
                retorno.Add(new Entity.Field("NFe - Numero Nota - Status", "NFe." + Tool.GETNAME<string>(i => objMovimento.NFe.NFe_Situacao), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Data Emissão", "NFe." + Tool.GETNAME<DateTime>(i => objMovimento.NFe.Data_Emissao), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Numero Recibo", "NFe." + Tool.GETNAME<string>(i => objMovimento.NFe.Numero_Recibo), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Tipo Ambiente", "NFe." + Tool.GETNAME<int>(i => objMovimento.NFe.Tipo_Ambiente), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Protocolo autorização", "NFe." + Tool.GETNAME<string>(i => objMovimento.NFe.Protocolo_Autorizacao), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Data Autorização", "NFe." + Tool.GETNAME<DateTime>(i => objMovimento.NFe.Data_Autorizacao), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Data Saída", "NFe." + Tool.GETNAME<DateTime>(i => objMovimento.NFe.Data_Saida), Entity.Field.TypeObjetos.NFE));
                // Cancellation and voiding each come as a bool flag, a date and a protocol string,
                // in that order. The NFCe and NFSe sections keep the same order.
                retorno.Add(new Entity.Field("NFe - Cancelado", "NFe." + Tool.GETNAME<bool>(i => objMovimento.NFe.Cancelado), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Cancelado Data", "NFe." + Tool.GETNAME<DateTime>(i => objMovimento.NFe.Data_Cancelamento), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Cancelado Protocolo", "NFe." + Tool.GETNAME<string>(i => objMovimento.NFe.Protocolo_Cancelamento), Entity.Field.TypeObjetos.NFE));
                // "Inutilizado" labels map to the member Inutilizada, so the stored path is
                // "NFe.Inutilizada".
                retorno.Add(new Entity.Field("NFe - Inutilizado", "NFe." + Tool.GETNAME<bool>(i => objMovimento.NFe.Inutilizada), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Inutilizado Data", "NFe." + Tool.GETNAME<DateTime>(i => objMovimento.NFe.Data_Inutilizada), Entity.Field.TypeObjetos.NFE));
                retorno.Add(new Entity.Field("NFe - Inutilizado Protocolo", "NFe." + Tool.GETNAME<string>(i => objMovimento.NFe.Protocolo_Inutilizada), Entity.Field.TypeObjetos.NFE));
                // These logo entries sit in the NFe region but are custom fields, not NFe data.
                // The same logo field is listed again under CUSTOM_FIELD_RECEBIVEIS.
                retorno.Add(new Entity.Field("Partner - Logo", Entity.LayoutImpressao.CUSTOM_FIELDS.PARTNER_LOGO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("LORDETRA Tech - Logo", Entity.LayoutImpressao.CUSTOM_FIELDS.MELLETIA_LOGO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));

                #endregion
                #region "NFCe"

                // The NFCe block repeats the NFe member list with the "NFCe." prefix and the NFCE
                // category. It then adds status entries and custom key and QR fields at its end.
                retorno.Add(new Entity.Field("NFCe - Chave Acesso", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.Chave_Acesso), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Tipo Documento", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Tipo_Documento), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Tipo Emissão", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Tipo_Emissao), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Modelo", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Modelo), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Serie", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Serie), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Numero nota", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Numero_Nota), Entity.Field.TypeObjetos.NFCE));
                // Even under NFCe the status member is still NFe_Situacao, which gives
                // "NFCe.NFe_Situacao".
                retorno.Add(new Entity.Field("NFCe - Numero nota - Status", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.NFe_Situacao), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Data Emissão", "NFCe." + Tool.GETNAME<DateTime>(i => objMovimento.NFCe.Data_Emissao), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Numero Recibo", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.Numero_Recibo), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Tipo Ambiente", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Tipo_Ambiente), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Protocolo autorização", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.Protocolo_Autorizacao), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Data Autorização", "NFCe." + Tool.GETNAME<DateTime>(i => objMovimento.NFCe.Data_Autorizacao), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Data Saída", "NFCe." + Tool.GETNAME<DateTime>(i => objMovimento.NFCe.Data_Saida), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Cancelado", "NFCe." + Tool.GETNAME<bool>(i => objMovimento.NFCe.Cancelado), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Cancelado Data", "NFCe." + Tool.GETNAME<DateTime>(i => objMovimento.NFCe.Data_Cancelamento), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Cancelado Protocolo", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.Protocolo_Cancelamento), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Inutilizado", "NFCe." + Tool.GETNAME<bool>(i => objMovimento.NFCe.Inutilizada), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Inutilizado Data", "NFCe." + Tool.GETNAME<DateTime>(i => objMovimento.NFCe.Data_Inutilizada), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Inutilizado Protocolo", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.Protocolo_Inutilizada), Entity.Field.TypeObjetos.NFCE));
                // The formatted key is a custom field, while the raw key at the top of this
                // section is a path. Both are offered and store unrelated text.
                retorno.Add(new Entity.Field("NFCe - Chave Acesso Formatada", Entity.LayoutImpressao.CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_NFCE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("NFCe - Url consulta web service", Entity.LayoutImpressao.CUSTOM_FIELDS.URL_CONSULTA_NFCE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("NFCe - Emissão normal ou contingência", Entity.LayoutImpressao.CUSTOM_FIELDS.EMISSAO_NORMAL_CONTINGENCIA_NFCE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // There are two NFCe QR entries, QR_CODE_NFCE and QR_CODE_MAIS_INFOS. The CFe
                // section has its own QR custom fields, so these names are not shared across
                // documents.
                retorno.Add(new Entity.Field("NFCe - QR Code", Entity.LayoutImpressao.CUSTOM_FIELDS.QR_CODE_NFCE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("NFCe - QR Code + infos", Entity.LayoutImpressao.CUSTOM_FIELDS.QR_CODE_MAIS_INFOS.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // The status code is named as int and the status text as string. The fiscal
                // message is split the same way: its code is the path "NFCe.cMsg" and its text is
                // the MENSAGEM_FISCO custom field.
                retorno.Add(new Entity.Field("NFCe - Código do status", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.Codigo_Status), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Mensagem de status", "NFCe." + Tool.GETNAME<string>(i => objMovimento.NFCe.Descricao_Status), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Código da mensagem do Fisco", "NFCe." + Tool.GETNAME<int>(i => objMovimento.NFCe.cMsg), Entity.Field.TypeObjetos.NFCE));
                retorno.Add(new Entity.Field("NFCe - Mensagem do Fisco", Entity.LayoutImpressao.CUSTOM_FIELDS.MENSAGEM_FISCO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));

                #endregion
                #region "CFe"

                // This CFe entry uses the NFCE category, while the rest of the CFe fields use CFE,
                // so it is grouped with the NFCe fields.
                retorno.Add(new Entity.Field("CFe - Chave Acesso", "CFe." + Tool.GETNAME<string>(i => objMovimento.CFe.Chave_Acesso), Entity.Field.TypeObjetos.NFCE));
                // The CFe number reads the string getter getCfeNumeroNota. NFe, NFCe and NFSe use
                // the int member Numero_Nota instead.
                retorno.Add(new Entity.Field("CFe - Numero Nota", "CFe." + Tool.GETNAME<string>(i => objMovimento.CFe.getCfeNumeroNota), Entity.Field.TypeObjetos.CFE));
                retorno.Add(new Entity.Field("CFe - Numero Nota - Status", "CFe." + Tool.GETNAME<string>(i => objMovimento.CFe.NFe_Situacao), Entity.Field.TypeObjetos.CFE));
                // CFe cancellation is offered only as text, through getStringCancelado. The other
                // fiscal sections offer a bool flag instead.
                retorno.Add(new Entity.Field("CFe - Cancelado (texto)", "CFe." + Tool.GETNAME<string>(i => objMovimento.CFe.getStringCancelado), Entity.Field.TypeObjetos.CFE));
                // The SAT serial is named as int and stored as "CFe.NumeroSerieSatEmissao".
                retorno.Add(new Entity.Field("CFe - Numero SAT", "CFe." + Tool.GETNAME<int>(i => objMovimento.CFe.NumeroSerieSatEmissao), Entity.Field.TypeObjetos.CFE));
                retorno.Add(new Entity.Field("CFe - Data emissão", "CFe." + Tool.GETNAME<DateTime>(i => objMovimento.CFe.Data_Emissao), Entity.Field.TypeObjetos.CFE));
                // The CFe custom fields come in normal and cancellation pairs (barcode, formatted
                // key, QR code). Each half of a pair has its own enum member.
                retorno.Add(new Entity.Field("CFe - Chave acesso em Codebar", Entity.LayoutImpressao.CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR_CFE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("CFe - Chave acesso em Codebar (cancelamento)", Entity.LayoutImpressao.CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR_CFE_CANCELAMENTO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("CFe - Chave acesso formatada", Entity.LayoutImpressao.CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_CFE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("CFe - Chave acesso formatada (cancelamento)", Entity.LayoutImpressao.CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_CFE_CANCELAMENTO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // Cancellation information is the only CFe custom field with no normal-emission
                // counterpart.
                retorno.Add(new Entity.Field("CFe - Informações completas de cancelamento", Entity.LayoutImpressao.CUSTOM_FIELDS.INFO_CANCELAMENTO_CFE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("CFe - QR Code", Entity.LayoutImpressao.CUSTOM_FIELDS.QR_CODE_CFE.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("CFe - QR Code (cancelamento)", Entity.LayoutImpressao.CUSTOM_FIELDS.QR_CODE_CFE_CANCELAMENTO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));

                #endregion
                #region "NFSe"

                // The NFSe block starts with the same members as NFe and NFCe. It then adds
                // NFSe-specific protocol, identifier and RPS entries.
                retorno.Add(new Entity.Field("NFSe - Chave Acesso", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.Chave_Acesso), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Tipo Documento", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.Tipo_Documento), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Tipo Emissão", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.Tipo_Emissao), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Modelo", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.Modelo), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Serie", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.Serie), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Numero Nota", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.Numero_Nota), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Numero Nota - Status", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.NFe_Situacao), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Data Emissão", "NFSe." + Tool.GETNAME<DateTime>(i => objMovimento.NFSe.Data_Emissao), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Numero Recibo", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.Numero_Recibo), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Tipo Ambiente", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.Tipo_Ambiente), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Protocolo autorização", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.Protocolo_Autorizacao), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Data Autorização", "NFSe." + Tool.GETNAME<DateTime>(i => objMovimento.NFSe.Data_Autorizacao), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Data Saída", "NFSe." + Tool.GETNAME<DateTime>(i => objMovimento.NFSe.Data_Saida), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Cancelado", "NFSe." + Tool.GETNAME<bool>(i => objMovimento.NFSe.Cancelado), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Cancelado Data", "NFSe." + Tool.GETNAME<DateTime>(i => objMovimento.NFSe.Data_Cancelamento), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Cancelado Protocolo", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.Protocolo_Cancelamento), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Inutilizado", "NFSe." + Tool.GETNAME<bool>(i => objMovimento.NFSe.Inutilizada), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Inutilizado Data", "NFSe." + Tool.GETNAME<DateTime>(i => objMovimento.NFSe.Data_Inutilizada), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Inutilizado Protocolo", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.Protocolo_Inutilizada), Entity.Field.TypeObjetos.NFSE));
                // NfseProtocolo is named as Guid, unlike the string protocol members above it in
                // this section.
                retorno.Add(new Entity.Field("NFSe - Protocolo", "NFSe." + Tool.GETNAME<Guid>(i => objMovimento.NFSe.NfseProtocolo), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - Id", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.NfseId), Entity.Field.TypeObjetos.NFSE));
                // RPS type and series are strings, while lot and number are ints. All four store
                // "NFSe." plus an Rps member, for example "NFSe.RpsNumero".
                retorno.Add(new Entity.Field("NFSe - RPS - Tipo", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.RpsTipo), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - RPS - Série", "NFSe." + Tool.GETNAME<string>(i => objMovimento.NFSe.RpsSerie), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - RPS - Lote", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.RpsLote), Entity.Field.TypeObjetos.NFSE));
                retorno.Add(new Entity.Field("NFSe - RPS - Número", "NFSe." + Tool.GETNAME<int>(i => objMovimento.NFSe.RpsNumero), Entity.Field.TypeObjetos.NFSE));

                #endregion
                #region "Endereço cobrança"

                // Both halves of the path come from lambdas. Renaming EnderecoCobranca or its
                // members changes the path automatically, but layouts saved before the rename keep
                // the old text.
                retorno.Add(new Entity.Field("Endereço cobrança - Descrição", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Descricao), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                // Each entry joins two names with a literal dot. For the CEP entry this yields
                // "EnderecoCobranca.Cep".
                retorno.Add(new Entity.Field("Endereço cobrança - CEP", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Cep), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança - Logradouro", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Logradouro), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança - Número", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Numero), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança - Complemento", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Complemento), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança - Bairro", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Bairro), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança - Referência", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.PontoReferencia), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança - Cidade", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Cidade), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                // The state member here is Uf, so the entry stores "EnderecoCobranca.Uf", with
                // different casing from "Cliente.UF" in the customer section.
                retorno.Add(new Entity.Field("Endereço cobrança - UF", Tool.GETNAME<object>(i => objMovimento.EnderecoCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoCobranca.Uf), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                
                // This variant reads an address chosen by the getter, as its name says, instead of
                // the stored billing address. It keeps the ENDERECO_COBRANCA category.
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Descrição", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Descricao), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                // The prefix is the getter's own name, so the stored path here is
                // "getEnderecoPrincipalOrCobranca.Cep". Renaming that getter changes every entry
                // in this block.
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - CEP", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Cep), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Logradouro", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Logradouro), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Número", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Numero), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Complemento", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Complemento), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Bairro", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Bairro), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Referência", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.PontoReferencia), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - Cidade", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Cidade), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));
                retorno.Add(new Entity.Field("Endereço cobrança ou princpal - UF", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrCobranca) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrCobranca.Uf), Entity.Field.TypeObjetos.ENDERECO_COBRANCA));

                #endregion
                #region "Endereço entrega"

                // The delivery address repeats the billing field list against EnderecoEntrega,
                // which gives paths such as "EnderecoEntrega.Descricao".
                retorno.Add(new Entity.Field("Endereço entrega - Descrição", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Descricao), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - CEP", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Cep), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - Logradouro", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Logradouro), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - Número", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Numero), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - Complemento", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Complemento), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - Bairro", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Bairro), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - Referência", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.PontoReferencia), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - Cidade", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Cidade), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega - UF", Tool.GETNAME<object>(i => objMovimento.EnderecoEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.EnderecoEntrega.Uf), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                
                // This is the delivery counterpart of the getter-based address fields above, in
                // the ENDERECO_ENTREGA category.
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Descrição", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Descricao), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                // The stored path is "getEnderecoPrincipalOrEntrega.Cep", the delivery counterpart
                // of the billing getter block.
                retorno.Add(new Entity.Field("Endereço entrega ou principal- CEP", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Cep), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Logradouro", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Logradouro), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Número", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Numero), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Complemento", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Complemento), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Bairro", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Bairro), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Referência", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.PontoReferencia), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- Cidade", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Cidade), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));
                retorno.Add(new Entity.Field("Endereço entrega ou principal- UF", Tool.GETNAME<object>(i => objMovimento.getEnderecoPrincipalOrEntrega) + "." + Tool.GETNAME<string>(i => objMovimento.getEnderecoPrincipalOrEntrega.Uf), Entity.Field.TypeObjetos.ENDERECO_ENTREGA));

                #endregion
                #region "Movimento_Mesa"

                // This path goes two levels deep; only the final segment, Numero, comes from the
                // lambda.
                retorno.Add(new Entity.Field("Mesa - Numero", "Movimento_Mesa.Mesa." + Tool.GETNAME<int>(i => objMovimento.Movimento_Mesa.Mesa.Numero), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                // The table's opening and closing dates sit one level below the movement. They are
                // stored as "Movimento_Mesa.Data_Abertura" and "Movimento_Mesa.Data_Fechamento".
                retorno.Add(new Entity.Field("Mesa - Data Abertura", "Movimento_Mesa." + Tool.GETNAME<DateTime>(i => objMovimento.Movimento_Mesa.Data_Abertura), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                retorno.Add(new Entity.Field("Mesa - Data Fechamento", "Movimento_Mesa." + Tool.GETNAME<DateTime>(i => objMovimento.Movimento_Mesa.Data_Fechamento), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                // Status, number of people and opening waiter are named as int members, so these
                // entries carry numeric members, not text.
                retorno.Add(new Entity.Field("Mesa - Status", "Movimento_Mesa." + Tool.GETNAME<int>(i => objMovimento.Movimento_Mesa.StatusMesa), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                retorno.Add(new Entity.Field("Mesa - Qtde pessoas", "Movimento_Mesa." + Tool.GETNAME<int>(i => objMovimento.Movimento_Mesa.Qtde_Pessoas), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                // Garcom_Abertura is stored as "Movimento_Mesa.Garcom_Abertura". No waiter name
                // entry appears in this section.
                retorno.Add(new Entity.Field("Mesa - Garçom Abertura", "Movimento_Mesa." + Tool.GETNAME<int>(i => objMovimento.Movimento_Mesa.Garcom_Abertura), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                // This path is a bare literal getter name with no "Movimento_Mesa." prefix,
                // although the entry is in the table category.
                retorno.Add(new Entity.Field("Mesa - Apelido da comanda", "getApelidoComandaOuNomeCliente", Entity.Field.TypeObjetos.MOVIMENTO_MESA));

                #endregion
                #region "Personalizados"

                // These barcode variants print the sequence and the identifier through custom
                // fields. They are separate from the plain Sequencia and Ide paths in the movement
                // section.
                retorno.Add(new Entity.Field("Movimento - Sequencia em Codebar", Entity.LayoutImpressao.CUSTOM_FIELDS.SEQUENCIA_CODEBAR.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("Movimento - Id em Codebar", Entity.LayoutImpressao.CUSTOM_FIELDS.ID_CODEBAR.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // The two payment custom fields differ by enum member, RESUMO_PAGAMENTO and
                // FORMA_PAGAMENTO_MARCADA_IMPRESSAO. The second one's label limits it to methods
                // marked for printing.
                retorno.Add(new Entity.Field("Financeiro - Forma de pagamento", Entity.LayoutImpressao.CUSTOM_FIELDS.RESUMO_PAGAMENTO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("Financeiro - Forma de pagamento marcadas para impressão", Entity.LayoutImpressao.CUSTOM_FIELDS.FORMA_PAGAMENTO_MARCADA_IMPRESSAO.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // Instalments as barcode and detailed payments use the PARCELAS_CODEBAR and
                // DETALHAR_PAGAMENTOS enum names, which are stored text like every other custom
                // field.
                retorno.Add(new Entity.Field("Financeiro - Parcelas via Codebar", Entity.LayoutImpressao.CUSTOM_FIELDS.PARCELAS_CODEBAR.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                retorno.Add(new Entity.Field("Financeiro - Detalhar pagamentos", Entity.LayoutImpressao.CUSTOM_FIELDS.DETALHAR_PAGAMENTOS.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // Although it is labelled NFe, this key barcode is the CHAVE_ACESSO_CODEBAR custom
                // field. It is distinct from the CFe barcode fields in the CFe section.
                retorno.Add(new Entity.Field("NFe - Chave acesso em Codebar", Entity.LayoutImpressao.CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR.ToString(), Field.TypeObjetos.CUSTOM_FIELD, false, false));
                // This table field sits in the custom-fields region but is a normal path with a
                // prefix, not a CUSTOM_FIELDS member.
                retorno.Add(new Entity.Field("Mesa - Tempo permanência", "Movimento_Mesa." + Tool.GETNAME<String>(i => objMovimento.Movimento_Mesa.getTempoPermanencia), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                // The item count is named as int and the total quantity as a String getter. The
                // service and product quantities after them are decimal.
                retorno.Add(new Entity.Field("Movimento - Qtde Itens", Tool.GETNAME<int>(i => objMovimento.getQtde_Itens), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Qtde Total", Tool.GETNAME<String>(i => objMovimento.getQtde_Total), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Qtde serviços", Tool.GETNAME<decimal>(i => objMovimento.getQuantidadeServico), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Qtde produtos", Tool.GETNAME<decimal>(i => objMovimento.getQuantidadeProdutos), Entity.Field.TypeObjetos.MOVIMENTO));
                // Commission totals come from three members: Total_Comissao, the summed getter
                // getTotalComissaoSoma and TotalComissaoServico.
                retorno.Add(new Entity.Field("Movimento - Total Comissão", Tool.GETNAME<decimal>(i => objMovimento.Total_Comissao), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total Comissão Somada", Tool.GETNAME<decimal>(i => objMovimento.getTotalComissaoSoma), Entity.Field.TypeObjetos.MOVIMENTO));
                retorno.Add(new Entity.Field("Movimento - Total Comissão Serviço", Tool.GETNAME<decimal>(i => objMovimento.TotalComissaoServico), Entity.Field.TypeObjetos.MOVIMENTO));
                // The path is read from the movement, not from Movimento_Mesa, even though the
                // category is MOVIMENTO_MESA.
                retorno.Add(new Entity.Field("Mesa - Valor por Pessoa", Tool.GETNAME<decimal>(i => objMovimento.getValor_Por_Pessoa), Entity.Field.TypeObjetos.MOVIMENTO_MESA));
                // Separator and free text are the only GERAL entries, and they are the only
                // entries whose two trailing flags differ from each other (true, false and false,
                // true).
                retorno.Add(new Entity.Field("Geral - Separador", Entity.LayoutImpressao.CUSTOM_FIELDS.SEPARADOR.ToString(), Entity.Field.TypeObjetos.GERAL, true, false));
                // The free-text entry passes false, true, the reverse of the separator just above
                // it.
                retorno.Add(new Entity.Field("Geral - Texto Personalizado", Entity.LayoutImpressao.CUSTOM_FIELDS.TEXTO_PERSONALIZADO.ToString(), Entity.Field.TypeObjetos.GERAL, false, true));

                #endregion
                #region "Movimento Produto"

                // Item fields are unprefixed member names on the movement product, resolved per
                // printed line.
                retorno.Add(new Entity.Field("Movimento Produto - Data lançamento", Tool.GETNAME<DateTime>(i => objMovimentoProduto.Data_Lancamento), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The item dates name DateTime members such as Efetivado_Estoque_Data and
                // Cancelado_Data. As with every entry, the type argument is not stored.
                retorno.Add(new Entity.Field("Movimento Produto - Data efetivado estoque", Tool.GETNAME<DateTime>(i => objMovimentoProduto.Efetivado_Estoque_Data), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Data cancelado", Tool.GETNAME<DateTime>(i => objMovimentoProduto.Cancelado_Data), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Data impressão", Tool.GETNAME<DateTime>(i => objMovimentoProduto.Impressao_Data), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Data acerto", Tool.GETNAME<DateTime>(i => objMovimentoProduto.DataAcerto), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Linha is the item's int line member and is stored unprefixed as "Linha".
                retorno.Add(new Entity.Field("Movimento Produto - Linha", Tool.GETNAME<int>(i => objMovimentoProduto.Linha), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Qtde", Tool.GETNAME<decimal>(i => objMovimentoProduto.Qtde), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor Unit", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Unit), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Desconto Valor", Tool.GETNAME<decimal>(i => objMovimentoProduto.Desc_Valor), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Unit discounts come as four getters: plain, promotion, payment method, and their
                // combined total, which is the fourth entry.
                retorno.Add(new Entity.Field("Movimento Produto - Desconto unitário", Tool.GETNAME<decimal>(i => objMovimentoProduto.getDescontoUnitario), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Desconto unitário promoção", Tool.GETNAME<decimal>(i => objMovimentoProduto.getDescontoPromocaoUnitario), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Desconto unitário forma pagamento", Tool.GETNAME<decimal>(i => objMovimentoProduto.getDescontoFormaPagamentoUnitario), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Desconto unitário total (desc, promoção e forma pagto)", Tool.GETNAME<decimal>(i => objMovimentoProduto.getDescontoTotalUnitario), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor Promoção", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Promocao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor Promoção e Desconto", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorDescontoTotal), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Valor_Total is the stored item total. Each "menos" getter that follows subtracts
                // one kind of discount, or all of them, as its name says.
                retorno.Add(new Entity.Field("Movimento Produto - Valor total", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Total), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor total menos desconto", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorTotalMenosDesconto), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor total menos promoção", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorTotalMenosDescontoPromocao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor total menos desconto forma pagamento", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorTotalMenosDescontoFormaPagamento), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor total menos desconto total", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorTotalMenosDescontoTotal), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor total menos desconto e comissões totais", Tool.GETNAME<decimal>(i => objMovimentoProduto.getTotalProdutoMenosDescontoAndComissaoTotal), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // This member has no get prefix, unlike its neighbours, so the stored path is
                // "ValorTotalBaseadoNoValorUnitComDesconto".
                retorno.Add(new Entity.Field("Movimento Produto - Valor total baseado no valor unit com desconto total", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorTotalBaseadoNoValorUnitComDesconto), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Valor_Final is the item's final value. The movement section uses Total_Final for
                // its total.
                retorno.Add(new Entity.Field("Movimento Produto - Valor Final", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Final), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Item taxes share member names with the movement's (Base_ICMS, Valor_ICMS and the
                // ST pair), so only MOVIMENTO_PRODUTO separates these entries from the movement
                // ones.
                retorno.Add(new Entity.Field("Movimento Produto - Base ICMS", Tool.GETNAME<decimal>(i => objMovimentoProduto.Base_ICMS), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor ICMS", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_ICMS), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Base ICMS ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.Base_ICMS_ST), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor ICMS ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_ICMS_ST), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor PIS", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_PIS), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor COFINS", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_COFINS), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // PIS and COFINS ST values are offered only at item level in this catalogue,
                // through ValorPisSt and ValorCofinsSt.
                retorno.Add(new Entity.Field("Movimento Produto - Valor PIS ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorPisSt), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor COFINS ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorCofinsSt), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor aproximado tributos", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Aprox_Trib), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // CFOP is named as int and stored as "CFOP".
                retorno.Add(new Entity.Field("Movimento Produto - CFOP", Tool.GETNAME<int>(i => objMovimentoProduto.CFOP), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Total Custo", Tool.GETNAME<decimal>(i => objMovimentoProduto.Total_Custo), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor Frete", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Frete), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The combined freight-plus-other getter is separate from the individual
                // Valor_Frete and Valor_Outro members around it.
                retorno.Add(new Entity.Field("Movimento Produto - Valor Frete + Valor Outros", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorFreteAndValorOutrosNfe), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor Seguro", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Seguro), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor Outro", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_Outro), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Item payment-method interest and discount read FormaPagamentoJuros and
                // FormaPagamentoDesconto. The movement totals read FormaPagamentoTotalJuros and
                // FormaPagamentoTotalDesconto.
                retorno.Add(new Entity.Field("Movimento Produto - Forma pagamento Juros", Tool.GETNAME<decimal>(i => objMovimentoProduto.FormaPagamentoJuros), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Forma pagamento Desconto", Tool.GETNAME<decimal>(i => objMovimentoProduto.FormaPagamentoDesconto), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Base IPI", Tool.GETNAME<decimal>(i => objMovimentoProduto.Base_IPI), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor IPI", Tool.GETNAME<decimal>(i => objMovimentoProduto.Valor_IPI), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The IPI enquadramento code is named as int and stored as "CodEnqIPI".
                retorno.Add(new Entity.Field("Movimento Produto - Cod enquadramento IPI", Tool.GETNAME<int>(i => objMovimentoProduto.CodEnqIPI), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Comissão", Tool.GETNAME<decimal>(i => objMovimentoProduto.Comissao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Complemento", Tool.GETNAME<string>(i => objMovimentoProduto.Complemento), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                
                // Profit reads Lucro_valor, with a lower-case v. The unit profit entry reads
                // getLucroValorUnitario.
                retorno.Add(new Entity.Field("Movimento Produto - Lucro", Tool.GETNAME<decimal>(i => objMovimentoProduto.Lucro_valor), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Lucro unitário", Tool.GETNAME<decimal>(i => objMovimentoProduto.getLucroValorUnitario), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                
                // Item FCP covers base, percentage and value for the plain, ST, retained ST and
                // destination-state variants. Each is stored under its short member name, such as
                // "vBCFCPUFDest".
                retorno.Add(new Entity.Field("Movimento Produto - Base FCP UF Dest", Tool.GETNAME<decimal>(i => objMovimentoProduto.vBCFCPUFDest), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Base FCP", Tool.GETNAME<decimal>(i => objMovimentoProduto.vBCFCP), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Perc FCP", Tool.GETNAME<decimal>(i => objMovimentoProduto.pFCP), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor FCP", Tool.GETNAME<decimal>(i => objMovimentoProduto.vFCP), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Base FCP ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.vBCFCPST), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Perc FCP ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.pFCPST), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor FCP ST", Tool.GETNAME<decimal>(i => objMovimentoProduto.vFCPST), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // This uses a prefix constant and a literal getter, so a rename on the item type
                // will not be caught here.
                retorno.Add(new Entity.Field("Movimento Produto - Valor FCP ST com ICMS ST", Entity.LayoutImpressaoField.MovimentoProdutoFieldName + "getValorFcpStComIcmsSt", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The retained ST trio repeats the base, percentage and value pattern with a Ret
                // suffix. The movement-level vFCPSTRet has the same last name.
                retorno.Add(new Entity.Field("Movimento Produto - Base FCP ST Retido", Tool.GETNAME<decimal>(i => objMovimentoProduto.vBCFCPSTRet), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Perc FCP ST Retido", Tool.GETNAME<decimal>(i => objMovimentoProduto.pFCPSTRet), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor FCP ST Retido", Tool.GETNAME<decimal>(i => objMovimentoProduto.vFCPSTRet), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The member read is ValorIcmsStDesonerado. The related motive code below is named
                // as int and stored as "MotDesIcmsSt".
                retorno.Add(new Entity.Field("Movimento Produto - Valor ICMS Perc Deson", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorIcmsStDesonerado), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Motivo Des ICMS ST", Tool.GETNAME<int>(i => objMovimentoProduto.MotDesIcmsSt), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // These three FCP members are PascalCase names, unlike the short v/p names above,
                // and are stored exactly as written, for example "ValorFcpEfet".
                retorno.Add(new Entity.Field("Movimento Produto - Perc FCP Dif", Tool.GETNAME<decimal>(i => objMovimentoProduto.PercFcpDif), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor FCP Dif", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorFcpDif), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor FCP Efet", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorFcpEfet), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The additional item's type and its description are two separate string getters:
                // getTipoAdicional and getStringTipoAdicional.
                retorno.Add(new Entity.Field("Movimento Produto - Adicional - Tipo", Tool.GETNAME<string>(i => objMovimentoProduto.getTipoAdicional), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Adicional - Descrição do Tipo", Tool.GETNAME<string>(i => objMovimentoProduto.getStringTipoAdicional), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The item's price table is the string Tabela_Preco__Nome. The movement section
                // reads Tabela_Preco instead.
                retorno.Add(new Entity.Field("Movimento Produto - Tabela Preço", Tool.GETNAME<string>(i => objMovimentoProduto.Tabela_Preco__Nome), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // These four unit-with-discount members have no get prefix. Each matches one
                // discount kind of the unit discount getters above.
                retorno.Add(new Entity.Field("Movimento Produto - Valor unitário com desconto", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorUnitarioComDesconto), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor unitário com desconto promoção", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorUnitarioComDescontoPromocao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor unitário com desconto forma pagamento", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorUnitarioComDescontoFormaPagamento), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor unitário com desconto total", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorUnitarioComDescontoTotal), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The item-level state and municipal approximate taxes use the same member names
                // as the movement-level ones, so the category decides which object is read.
                retorno.Add(new Entity.Field("Movimento Produto - Valor aproximado tributos estadual", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorAproximadoTributosEstadual), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Valor aproximado tributos municipal", Tool.GETNAME<decimal>(i => objMovimentoProduto.ValorAproximadoTributosMunicipal), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The dimension entries are named with String type arguments, so each getter
                // yields text rather than a number.
                retorno.Add(new Entity.Field("Movimento Produto - Dimensão com nome", Tool.GETNAME<String>(i => objMovimentoProduto.getNomeWithDimensao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Dimensão largura", Tool.GETNAME<String>(i => objMovimentoProduto.getDimensaoLargura), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Dimensão altura", Tool.GETNAME<String>(i => objMovimentoProduto.getDimensaoAltura), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Dimensão profundidade", Tool.GETNAME<String>(i => objMovimentoProduto.getDimensaoProfundidade), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Dimensão quantidade", Tool.GETNAME<String>(i => objMovimentoProduto.getDimensaoQuantidade), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // These expedition quantities are labelled as working only on the expedition
                // screen. Elsewhere the getter is expected to print nothing useful.
                retorno.Add(new Entity.Field("Movimento Produto - Qtde expedida (só funciona tela expedição)", Tool.GETNAME<String>(i => objMovimentoProduto.getQtdeExpedida), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Each expedition entry comes in a plain form and an "ou via fator" form. The
                // second reads a getter whose name adds the conversion-factor alternative.
                retorno.Add(new Entity.Field("Movimento Produto - Qtde expedida ou via fator (só funciona tela expedição)", Tool.GETNAME<String>(i => objMovimentoProduto.getQtdeExpedidaOrQtdeExpedidaViaFatorConversao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Saldo expedição (só funciona tela expedição)", Tool.GETNAME<String>(i => objMovimentoProduto.getSaldoQtdeExpedida), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Saldo expedição ou via fator (só funciona tela expedição)", Tool.GETNAME<String>(i => objMovimentoProduto.getSaldoQtdeExpedidaOrSaldoQtdeExpedidaViaFatorConversao), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // The item-level monofásico entries are unprefixed, unlike the movement totals,
                // which are stored under "Movimento.".
                retorno.Add(new Entity.Field("Movimento Produto - Icms Monofásico base de cálculo", Tool.GETNAME<decimal>(i => objMovimentoProduto.getQuantidadeMonofasicoTributavel), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Icms Monofásico Ad Rem perc", Tool.GETNAME<decimal>(i => objMovimentoProduto.getAdRemIcmsMonofasico), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Icms Monofásico valor", Tool.GETNAME<decimal>(i => objMovimentoProduto.getValorIcmsMonofasico), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Weight times quantity is read through a string getter, unlike the decimal weight
                // members on the product.
                retorno.Add(new Entity.Field("Movimento Produto - Peso líquido x Qtde", Tool.GETNAME<string>(i => objMovimentoProduto.getPesoLiquidoMultipliedByQtde), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Peso bruto x Qtde", Tool.GETNAME<string>(i => objMovimentoProduto.getPesoBrutoMultipliedByQtde), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // This is the same literal "xPed" as the movement entry. The MOVIMENTO_PRODUTO
                // category is the only difference in what is stored.
                retorno.Add(new Entity.Field("Movimento Produto - Pedido", "xPed", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));

                #endregion
                #region "Movimento Produto Encomenda"

                // This prefix comes from a shared constant. Only the trailing getter name is
                // checked against MovimentoProdutoEncomenda.
                retorno.Add(new Entity.Field("Movimento Produto Encomenda - Previsão entrega", Entity.LayoutImpressaoField.MovimentoProdutoEncomendaFieldName + Tool.GETNAME<String>(i => objMovimentoProduto.MovimentoProdutoEncomenda.getPrevisaoEntrega), Entity.Field.TypeObjetos.MovimentoProdutoEncomenda));
                // Each stored path is MovimentoProdutoEncomendaFieldName followed by a getter name
                // such as getDataEntrega. The lambda walks through MovimentoProdutoEncomenda, but
                // that navigation name does not appear in the path.
                retorno.Add(new Entity.Field("Movimento Produto Encomenda - Data entrega", Entity.LayoutImpressaoField.MovimentoProdutoEncomendaFieldName + Tool.GETNAME<String>(i => objMovimentoProduto.MovimentoProdutoEncomenda.getDataEntrega), Entity.Field.TypeObjetos.MovimentoProdutoEncomenda));
                retorno.Add(new Entity.Field("Movimento Produto Encomenda - Tipo encomenda", Entity.LayoutImpressaoField.MovimentoProdutoEncomendaFieldName + Tool.GETNAME<String>(i => objMovimentoProduto.MovimentoProdutoEncomenda.getTipoEntrega), Entity.Field.TypeObjetos.MovimentoProdutoEncomenda));
                retorno.Add(new Entity.Field("Movimento Produto Encomenda - Situação", Entity.LayoutImpressaoField.MovimentoProdutoEncomendaFieldName + Tool.GETNAME<String>(i => objMovimentoProduto.MovimentoProdutoEncomenda.getStrSituacao), Entity.Field.TypeObjetos.MovimentoProdutoEncomenda));
                // Observacao is the only order member in this block without a get prefix.
                retorno.Add(new Entity.Field("Movimento Produto Encomenda - Observação", Entity.LayoutImpressaoField.MovimentoProdutoEncomendaFieldName + Tool.GETNAME<String>(i => objMovimentoProduto.MovimentoProdutoEncomenda.Observacao), Entity.Field.TypeObjetos.MovimentoProdutoEncomenda));

                #endregion
                #region "Movimento Produto Entrega"

                // All these paths are literal member names after a shared prefix, so nothing is
                // checked at compile time.
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Data entrega", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "DataEntrega", Field.TypeObjetos.MovimentoProdutoEntrega));
                // The two delivery-type entries read a description and an abbreviation
                // description. Both member names end in Description.
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Tipo entrega", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "TipoEntregaDescription", Field.TypeObjetos.MovimentoProdutoEntrega));
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Tipo entrega sigla", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "TipoEntregaSiglaDescription", Field.TypeObjetos.MovimentoProdutoEntrega));
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Localização", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "Localizacao", Field.TypeObjetos.MovimentoProdutoEntrega));
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Obs", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "Obs", Field.TypeObjetos.MovimentoProdutoEntrega));
                // Because the path is a literal, it must match the member's spelling character for
                // character. Nothing checks it.
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Qtde entregue", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "getQtdeEntrege", Field.TypeObjetos.MovimentoProdutoEntrega));
                // These "via fator" entries use the MovimentoProduto prefix and category, not
                // MovimentoProdutoEntrega, even though they are listed in the delivery section.
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Qtde entregue ou via fator", Entity.LayoutImpressaoField.MovimentoProdutoFieldName + "getQtdeOrQtdeEntregueViaFatorMovimentoProdutoEntrega", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Each quantity in this section has a "via fator" sibling, stored under the
                // movement-product prefix and category instead of the delivery ones.
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Qtde pendente reservar", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "getQtdePendenteReservar", Field.TypeObjetos.MovimentoProdutoEntrega));
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Qtde pendente reservar ou via fator", Entity.LayoutImpressaoField.MovimentoProdutoFieldName + "getQtdeOrQtdePendenteViaFatorMovimentoProdutoEntrega", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Qtde saldo final", Entity.LayoutImpressaoField.MovimentoProdutoEntregaFieldName + "getQtdeSaldoFinal", Field.TypeObjetos.MovimentoProdutoEntrega));
                retorno.Add(new Entity.Field("Movimento Produto Entrega - Qtde saldo final ou via fator", Entity.LayoutImpressaoField.MovimentoProdutoFieldName + "getQtdeOrQtdeSaldoFinalViaFatorMovimentoProdutoEntrega", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));

                #endregion
                #region "Produto"

                // The lambda walks through objClasse, but the stored prefix is the hand-written
                // "Classe.". The resolver therefore has to know the alias, not the navigation
                // name.
                retorno.Add(new Entity.Field("Classe - Codigo", "Classe." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.objClasse.Codigo), Entity.Field.TypeObjetos.CLASSE));
                // Class code and name both store "Classe." paths, for example "Classe.Nome".
                retorno.Add(new Entity.Field("Classe - Nome", "Classe." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.objClasse.Nome), Entity.Field.TypeObjetos.CLASSE));
                // Subclasse, Grupo, Familia and Marca follow the same rule. The lambda goes
                // through objSubclasse, objGrupo, objFamilia or objMarca, and the path stores the
                // short alias, for example "Subclasse.Nome".
                retorno.Add(new Entity.Field("Subclasse - Codigo", "Subclasse." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.objSubclasse.Codigo), Entity.Field.TypeObjetos.SUBCLASSE));
                retorno.Add(new Entity.Field("Subclasse - Nome", "Subclasse." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.objSubclasse.Nome), Entity.Field.TypeObjetos.SUBCLASSE));
                retorno.Add(new Entity.Field("Grupo - Codigo", "Grupo." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.objGrupo.Codigo), Entity.Field.TypeObjetos.GRUPO));
                retorno.Add(new Entity.Field("Grupo - Nome", "Grupo." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.objGrupo.Nome), Entity.Field.TypeObjetos.GRUPO));
                retorno.Add(new Entity.Field("Familia - Codigo", "Familia." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.objFamilia.Codigo), Entity.Field.TypeObjetos.FAMILIA));
                retorno.Add(new Entity.Field("Familia - Nome", "Familia." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.objFamilia.Nome), Entity.Field.TypeObjetos.FAMILIA));
                // Brand codes are named as int, like the other product grouping codes.
                retorno.Add(new Entity.Field("Marca - Codigo", "Marca." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.objMarca.Codigo), Entity.Field.TypeObjetos.MARCA));
                retorno.Add(new Entity.Field("Marca - Nome", "Marca." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.objMarca.Nome), Entity.Field.TypeObjetos.MARCA));
                // The CEST and sale-unit prefixes come from shared constants, while the Classe,
                // Grupo and similar prefixes are literals. Keep them consistent with how the
                // resolver expects each one.
                retorno.Add(new Entity.Field("CEST - Codigo", Entity.LayoutImpressaoField.CestFieldName + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.CESTobj.Codigo), Entity.Field.TypeObjetos.CEST));
                // The CEST code is named as string, while the grouping codes above are int.
                retorno.Add(new Entity.Field("CEST - Nome", Entity.LayoutImpressaoField.CestFieldName + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.CESTobj.Nome), Entity.Field.TypeObjetos.CEST));
                // Sale unit code and name are both strings under UnidadeVendaFieldName. The factor
                // and tax-unit entries later reuse UNIDADE_VENDA but store "Produto." paths.
                retorno.Add(new Entity.Field("Unidade venda - Codigo", Entity.LayoutImpressaoField.UnidadeVendaFieldName + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Unidade.Codigo), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                retorno.Add(new Entity.Field("Unidade venda - Nome", Entity.LayoutImpressaoField.UnidadeVendaFieldName + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Unidade.Nome), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                // Colour and size are read through SelectedGrade on the entity, yet stored under
                // short "Cor." and "Tamanho." prefixes.
                retorno.Add(new Entity.Field("Cor - Codigo", "Cor." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.SelectedGrade.Cor.Codigo), Entity.Field.TypeObjetos.COR));
                // The colour code is stored as "Cor.Codigo", although the lambda passes through
                // Produto.SelectedGrade.Cor.
                retorno.Add(new Entity.Field("Cor - Nome", "Cor." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.SelectedGrade.Cor.Nome), Entity.Field.TypeObjetos.COR));
                // Size follows colour, storing "Tamanho.Codigo" and "Tamanho.Nome" under the
                // TAMANHO category.
                retorno.Add(new Entity.Field("Tamanho - Codigo", "Tamanho." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.SelectedGrade.Tamanho.Codigo), Entity.Field.TypeObjetos.TAMANHO));
                retorno.Add(new Entity.Field("Tamanho - Nome", "Tamanho." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.SelectedGrade.Tamanho.Nome), Entity.Field.TypeObjetos.TAMANHO));
                // The product code is named as string, unlike the int codes of its groupings.
                retorno.Add(new Entity.Field("Produto - Codigo", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Codigo), Entity.Field.TypeObjetos.PRODUTO));
                // The branch default code reads the getter getCodigo_PadraoFilial and is stored as
                // "Produto.getCodigo_PadraoFilial".
                retorno.Add(new Entity.Field("Produto - Codigo padrão filial", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.getCodigo_PadraoFilial), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Nome", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Nome), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Obs", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.getObs), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - NCM", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.NCM), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Codigo Fabricante 1", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Codigo_Fabricante1), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Codigo Fabricante 2", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Codigo_Fabricante2), Entity.Field.TypeObjetos.PRODUTO));
                // This is stored as "Produto.Localizacao". The per-branch location near the end of
                // this section is a literal stored after ProdutoFieldName.
                retorno.Add(new Entity.Field("Produto - Localizacao", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Localizacao), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Codigo EAN", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Codigo_EAN), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Peso Líquido", "Produto." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.Peso_Liquido), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Peso Bruto", "Produto." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.Peso_Bruto), Entity.Field.TypeObjetos.PRODUTO));
                // These two entries read getApelido and getNomeNota. Their labels say each falls
                // back to the product name.
                retorno.Add(new Entity.Field("Produto - Apelido do produto ou nome do produto", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.getApelido), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Nome utilizado para nota ou nome do produto", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.getNomeNota), Entity.Field.TypeObjetos.PRODUTO));
                // The Anvisa code is a string and the maximum consumer price is a decimal. Both
                // are Med-prefixed members under "Produto.".
                retorno.Add(new Entity.Field("Produto - Código Anvisa", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.MedCodigoAnvisa), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Preço máximo ao consumidor", "Produto." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.MedPrecoMaximoConsumidor), Entity.Field.TypeObjetos.PRODUTO));
                // Blocked and inactive are bool members, stored as "Produto.Bloqueado" and
                // "Produto.Inativo".
                retorno.Add(new Entity.Field("Produto - Bloqueado para movimento", "Produto." + Tool.GETNAME<bool>(i => objMovimentoProduto.Produto.Bloqueado), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Inativo", "Produto." + Tool.GETNAME<bool>(i => objMovimentoProduto.Produto.Inativo), Entity.Field.TypeObjetos.PRODUTO));
                // Shelf life in days is named as int.
                retorno.Add(new Entity.Field("Produto - Validade em dias", "Produto." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.Validade_Dias), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Tipo", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.Tipo), Entity.Field.TypeObjetos.PRODUTO));
                // The change date reads Ultima_Alteracao, not the Data_Alteracao used on the
                // movement.
                retorno.Add(new Entity.Field("Produto - Data de alteração", "Produto." + Tool.GETNAME<DateTime>(i => objMovimentoProduto.Produto.Ultima_Alteracao), Entity.Field.TypeObjetos.PRODUTO));
                retorno.Add(new Entity.Field("Produto - Filiais para cydaro", "Produto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.ProdutoFilialCodigo), Entity.Field.TypeObjetos.PRODUTO));
                // These product paths are literals after a prefix constant. "Area_Impressao.Nome"
                // adds a further level that the compiler cannot check.
                retorno.Add(new Entity.Field("Produto - Promoção colorir", Entity.LayoutImpressaoField.ProdutoFieldName + "hasPromocao", Entity.Field.TypeObjetos.PRODUTO));
                // This per-branch location is a literal member name with a double underscore,
                // stored after ProdutoFieldName.
                retorno.Add(new Entity.Field("Produto - Localizacao na filial", Entity.LayoutImpressaoField.ProdutoFieldName + "EstoqueAtual__LocalizacaoFilial", Entity.Field.TypeObjetos.PRODUTO));
                // The photo entry stores only the prefix constant, with no member name after it.
                retorno.Add(new Entity.Field("Produto - Foto", Entity.LayoutImpressaoField.FotoPrincipalFieldName, Field.TypeObjetos.PRODUTO));
                // The PIS/COFINS nature is another literal after ProdutoFieldName, so nothing
                // checks it against the product type.
                retorno.Add(new Entity.Field("Produto - Pis/Cofins - Natureza", Entity.LayoutImpressaoField.ProdutoFieldName + "NatRecPisCofins", Field.TypeObjetos.PRODUTO));
                // This is the only product literal that walks two members after the prefix
                // constant.
                retorno.Add(new Entity.Field("Produto - Área de impressão", Entity.LayoutImpressaoField.ProdutoFieldName + "Area_Impressao.Nome", Field.TypeObjetos.PRODUTO));

                #endregion
                #region "Imendes"

                // These entries are labelled as not working on the Bridge station.
                retorno.Add(new Entity.Field("Imendes - Data envio (não funciona na estação Bridge)", "ProdutoImendes." + Tool.GETNAME<DateTime>(i => objMovimentoProduto.Produto.ProdutoImendes.DataEnvio), Entity.Field.TypeObjetos.ProdutoImendes));
                // Both dates walk Produto into a nested record, and the literal prefix repeats
                // that record's member name.
                retorno.Add(new Entity.Field("Imendes - Data devolução (não funciona na estação Bridge)", "ProdutoImendes." + Tool.GETNAME<DateTime>(i => objMovimentoProduto.Produto.ProdutoImendes.DataDevolucao), Entity.Field.TypeObjetos.ProdutoImendes));

                #endregion
                #region "ClasseImposto"

                // The tax class code is int and the name is string, both under the literal
                // "ClasseImposto." prefix.
                retorno.Add(new Entity.Field("Classe de imposto - Código", "ClasseImposto." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.ClasseImposto.Codigo), Entity.Field.TypeObjetos.CLASSE_IMPOSTO));
                retorno.Add(new Entity.Field("Classe de imposto - Nome", "ClasseImposto." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.ClasseImposto.Nome), Entity.Field.TypeObjetos.CLASSE_IMPOSTO));

                #endregion
                #region "InformacaoNutricional"

                // The prefix is the navigation name taken from a lambda, followed by "." and the
                // member name, in the same way as the address sections.
                retorno.Add(new Entity.Field("Informação nutricional - Porção", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.InformacaoNutricional.Porcao), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                // The portion size is named as int, and its unit comes from a string getter stored
                // as "InformacaoNutricional.getUnidadePorcao".
                retorno.Add(new Entity.Field("Informação nutricional - Porção (unid.)", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.InformacaoNutricional.getUnidadePorcao), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                // The household measure comes in three forms: an integer member, a decimal getter
                // named as string, and a unit getter.
                retorno.Add(new Entity.Field("Informação nutricional - Medida caseira", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.InformacaoNutricional.MedidaCaseiraInteira), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Medida caseira (decimal)", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.InformacaoNutricional.getMedidaCaseiraDecimal), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Medida caseira (unid.)", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<string>(i => objMovimentoProduto.Produto.InformacaoNutricional.getMedidaCaseira), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Valor calórico", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.InformacaoNutricional.ValorCalorico), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                // Each nutrient has an absolute entry and a "%" entry whose member ends in Vd, for
                // example Carboidrato and CarboidratoVd.
                retorno.Add(new Entity.Field("Informação nutricional - Valor calórico %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.ValorCaloricoVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Carboidratos", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.Carboidrato), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Carboidratos %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.CarboidratoVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Proteínas", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.Proteina), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Proteínas %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.ProteinaVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Gorduras totais", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.GorduraTotal), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Gorduras totais %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.GorduraTotalVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Gorduras saturadas", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.GorduraSaturada), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Gorduras saturadas %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.GorduraSaturadaVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Gorduras trans", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.GorduraTrans), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Gorduras trans %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.GorduraTransVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                // Cholesterol amount is named as int, like ValorCalorico, while the other nutrient
                // amounts are decimal.
                retorno.Add(new Entity.Field("Informação nutricional - Colesterol", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<int>(i => objMovimentoProduto.Produto.InformacaoNutricional.Colesterol), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Colesterol %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.ColesterolVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Fibra", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.Fibra), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Fibra %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.FibraVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Cálcio", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.Calcio), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Cálcio %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.CalcioVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Ferro", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.Ferro), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Ferro %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.FerroVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Sódio", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.Sodio), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));
                retorno.Add(new Entity.Field("Informação nutricional - Sódio %", Tool.GETNAME<object>(i => objMovimentoProduto.Produto.InformacaoNutricional) + "." + Tool.GETNAME<decimal>(i => objMovimentoProduto.Produto.InformacaoNutricional.SodioVd), Entity.Field.TypeObjetos.INFORMACAO_NUTRICIONAL));

                #endregion
                #region "Atributos herdados que mudam e são gravados no movimento produto / ponto de venda"
                // This percentage is recorded on the item at sale time, so it can differ from the
                // product's current value.
                retorno.Add(new Entity.Field("Movimento Produto - Desconto %", Tool.GETNAME<decimal>(i => objMovimentoProduto.Desc_Perc), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));

                #endregion
                #region "Propriedades calculadas - Utiliza apenas em MovimentoProdutoImpressao"
                // These formatted strings are meant for MovimentoProdutoImpressao only, as the
                // region title says.
                retorno.Add(new Entity.Field("Movimento Produto - Valor Unit (formatado decimal)", Tool.GETNAME<string>(i => objMovimentoProduto.getStrValor_Unit), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // These string getters carry the MOVIMENTO_PRODUTO category. Nothing in the entry
                // itself limits them to MovimentoProdutoImpressao.
                retorno.Add(new Entity.Field("Movimento Produto - Valor Final (formatado decimal)", Tool.GETNAME<string>(i => objMovimentoProduto.getStrValorFinal), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Quantity comes in two text forms: getQtde_str with decimals and
                // getQtdeFormatInteiro without them.
                retorno.Add(new Entity.Field("Movimento Produto - Qtde (formatado decimal)", Tool.GETNAME<string>(i => objMovimentoProduto.getQtde_str), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Qtde (inteiro - sem decimal)", Tool.GETNAME<string>(i => objMovimentoProduto.getQtdeFormatInteiro), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));

                #endregion
                #region "Vendedor"
                // These paths are the same as the movement-level salesperson paths above. Only
                // MOVIMENTO_PRODUTO_VENDEDOR makes them refer to the item's salesperson.
                retorno.Add(new Entity.Field("Vendedor - Código", "Vendedor.Codigo", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO_VENDEDOR));
                retorno.Add(new Entity.Field("Vendedor - Nome", "Vendedor.Nome", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO_VENDEDOR));
                retorno.Add(new Entity.Field("Vendedor - Apelido", "Vendedor.Apelido", Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO_VENDEDOR));

                #endregion
                #region "Encomenda - Campos Personalizados"
                // Both factor quantities are decimal getters stored unprefixed on the item.
                retorno.Add(new Entity.Field("Movimento Produto - Qtde via fator conversão", Tool.GETNAME<decimal>(i => objMovimentoProduto.getQtdeViaFator), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Qtde ou Qtde via fator de conversão", Tool.GETNAME<decimal>(i => objMovimentoProduto.getQtdeOuQtdeViaFator), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // Unit fields read product getters but are grouped under UNIDADE_VENDA.
                retorno.Add(new Entity.Field("Unidade do fator - Unidade", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getFator_Unidade), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                // The unit entries in this block read getters on Produto and store "Produto."
                // paths under UNIDADE_VENDA, for example "Produto.getFator_Descricao".
                retorno.Add(new Entity.Field("Unidade do fator - Descrição", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getFator_Descricao), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                retorno.Add(new Entity.Field("Unidade do fator ou Unidade de venda - Unidade", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getUnidade_Venda_Ou_Fator_Unidade), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                retorno.Add(new Entity.Field("Unidade do fator ou Unidade de venda - Descrição", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getUnidade_Venda_Ou_Fator_Descricao), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                // Both taxable-quantity entries are decimal getters: getQtdeTributavel and
                // getQtdeOuQtdeTributavel.
                retorno.Add(new Entity.Field("Movimento Produto - Qtde para tributação", Tool.GETNAME<decimal>(i => objMovimentoProduto.getQtdeTributavel), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                retorno.Add(new Entity.Field("Movimento Produto - Qtde comercial ou para tributação", Tool.GETNAME<decimal>(i => objMovimentoProduto.getQtdeOuQtdeTributavel), Entity.Field.TypeObjetos.MOVIMENTO_PRODUTO));
                // These getter names keep their double underscore, for example
                // "Produto.getUnidadeTributavel__Unidade".
                retorno.Add(new Entity.Field("Unidade de tributação - Unidade", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getUnidadeTributavel__Unidade), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                retorno.Add(new Entity.Field("Unidade de tributação - Descrição", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getUnidadeTributavel__Descricao), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                retorno.Add(new Entity.Field("Unidade de tributação ou Unidade de venda - Unidade", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getUnidadeVendaOuTributavel__Unidade), Entity.Field.TypeObjetos.UNIDADE_VENDA));
                retorno.Add(new Entity.Field("Unidade de tributação ou Unidade de venda - Descrição", "Produto." + Tool.GETNAME<String>(i => objMovimentoProduto.Produto.getUnidadeVendaOuTributavel__Descricao), Entity.Field.TypeObjetos.UNIDADE_VENDA));

                #endregion
                #region "Delivery"

                // This path is three levels deep, and every prefix segment is typed by hand.
                retorno.Add(new Field("Entregador - Apelido", "Delivery.Entregador." + Tool.GETNAME<String>(i => objMovimento.Delivery.Entregador.Apelido), Field.TypeObjetos.DELIVERY));
                // The vehicle entries add a fourth segment, giving
                // "Delivery.Entregador.Veiculo.Modelo".
                retorno.Add(new Field("Veículo - Modelo", "Delivery.Entregador.Veiculo." + Tool.GETNAME<String>(i => objMovimento.Delivery.Entregador.Veiculo.Modelo), Field.TypeObjetos.DELIVERY));
                retorno.Add(new Field("Veículo - Placa", "Delivery.Entregador.Veiculo." + Tool.GETNAME<String>(i => objMovimento.Delivery.Entregador.Veiculo.Placa), Field.TypeObjetos.DELIVERY));

                #endregion
                #region "Mesa"

                // This entry is stored as "Movimento_Mesa.getMesaAssociada" under MOVIMENTO_MESA,
                // the same category as the table block earlier.
                retorno.Add(new Field("Mesa Associada - Número", "Movimento_Mesa." + Tool.GETNAME<String>(i => objMovimento.Movimento_Mesa.getMesaAssociada), Field.TypeObjetos.MOVIMENTO_MESA));

                #endregion
                #region "Delivery"

                // "Delivery.Id" is a literal with no compiler check, and it lives in a second
                // Delivery region separate from the one above.
                retorno.Add(new Field("Delivery - Código lote", "Delivery.Id", Field.TypeObjetos.DELIVERY));

                #endregion
                #region "Movimento_OS"

                // The service order code is stored as "Movimento_OS.Codigo_OS".
                retorno.Add(new Field("Ordem de serviço - Código", "Movimento_OS." + Tool.GETNAME<int>(i => objMovimento.Movimento_OS.Codigo_OS), Field.TypeObjetos.MOVIMENTO_OS));
                // The situation entries go two levels deep, as in "Movimento_OS.OS_Situacao.Nome".
                // Cor is a string here.
                retorno.Add(new Field("Ordem de serviço - Situação - Nome", "Movimento_OS.OS_Situacao." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.OS_Situacao.Nome), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Situação - Sigla", "Movimento_OS.OS_Situacao." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.OS_Situacao.Sigla), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Situação - Cor", "Movimento_OS.OS_Situacao." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.OS_Situacao.Cor), Field.TypeObjetos.MOVIMENTO_OS));
                // The type entry reads OS_Tipo.Nome and stores "Movimento_OS.OS_Tipo.Nome".
                retorno.Add(new Field("Ordem de serviço - Tipo", "Movimento_OS.OS_Tipo." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.OS_Tipo.Nome), Field.TypeObjetos.MOVIMENTO_OS));
                
                // The object type argument only names the member; the value printed is whatever
                // that getter returns.
                retorno.Add(new Field("Ordem de serviço - Prioridade", "Movimento_OS." + Tool.GETNAME<object>(i => objMovimento.Movimento_OS.getStr_Prioridade), Field.TypeObjetos.MOVIMENTO_OS));
                // The service order dates are read through getStr_ getters, so they are named with
                // string rather than DateTime.
                retorno.Add(new Field("Ordem de serviço - Data Prevista de Conclusão", "Movimento_OS." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.getStr_DataPrevisao), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Data de Conclusão", "Movimento_OS." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.getStr_DataConclusao), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Data de Cadastro", "Movimento_OS." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.getStr_DataCadastro), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Data de Retirada", "Movimento_OS." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.getStr_DataRetirada), Field.TypeObjetos.MOVIMENTO_OS));
                // The staff entries store each employee's Apelido, for example
                // "Movimento_OS.Cadastro_Funcionario.Apelido".
                retorno.Add(new Field("Ordem de serviço - Funcionário de Cadastro", "Movimento_OS.Cadastro_Funcionario." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.Cadastro_Funcionario.Apelido), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Funcionário de Alteração", "Movimento_OS.Alteracao_Funcionario." + Tool.GETNAME<string>(i => objMovimento.Movimento_OS.Alteracao_Funcionario.Apelido), Field.TypeObjetos.MOVIMENTO_OS));

                retorno.Add(new Field("Ordem de serviço - Problema Relatado", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Problema_Relatado), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Problema Encontrado", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Problema_Encontrado), Field.TypeObjetos.MOVIMENTO_OS));
                // The custom fields are inserted as 2, then 1, then 3 to 10, with other entries in
                // between, so the returned order is not numeric.
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 2", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo2), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Descrição do equipamento", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Descricao_Equip), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 1", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo1), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Responsável", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Responsavel), Field.TypeObjetos.MOVIMENTO_OS));
                // The closed state is offered as text through getStrFechada.
                retorno.Add(new Field("Ordem de serviço - Fechada", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.getStrFechada), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Retirado Por", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Retirado_Por), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 3", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo3), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 4", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo4), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 5", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo5), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 6", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo6), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 7", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo7), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 8", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo8), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 9", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo9), Field.TypeObjetos.MOVIMENTO_OS));
                retorno.Add(new Field("Ordem de serviço - Campo personalizado 10", "Movimento_OS." + Tool.GETNAME<String>(i => objMovimento.Movimento_OS.Campo10), Field.TypeObjetos.MOVIMENTO_OS));

                #endregion
                #region "Historico_Produto"

                // Product history fields read from the wrapper object rather than from the item
                // itself.
                retorno.Add(new Field("Histórico - Saldo anterior", Tool.GETNAME<string>(i => objMovimentoProdutoWrapper.getSaldo_Anterior), Field.TypeObjetos.HISTORICO_PRODUTO));
                // Both history entries are string getters stored unprefixed, for example
                // "getSaldo_Final".
                retorno.Add(new Field("Histórico - Saldo final", Tool.GETNAME<string>(i => objMovimentoProdutoWrapper.getSaldo_Final), Field.TypeObjetos.HISTORICO_PRODUTO));
                // The logo and print date here belong to the CUSTOM_FIELD_RECEBIVEIS category used
                // for receivables layouts, despite the history region.
                retorno.Add(new Field("LORDETRA Tech - Logo", Entity.LayoutImpressao.CUSTOM_FIELDS.MELLETIA_LOGO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS, false, false));
                // The print date exists only as the DATA_IMPRESSAO custom field in the receivables
                // category. The movement's getDataHoraAtual is a separate path.
                retorno.Add(new Field("Data da impressão", Entity.LayoutImpressao.CUSTOM_FIELDS.DATA_IMPRESSAO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS, false, false));

                #endregion
                #region "Filial"

                // This repeats the branch fields above but is read from the cash wrapper and uses
                // a receivables category. Change both sets together when a branch field changes.
                retorno.Add(new Field("Filial - Codigo", "Filial." + Tool.GETNAME<int>(i => objFinanceiroCaixaWrapper.Filial.Codigo), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                // Unlike the movement branch list, this copy has no CEP entry and no logo entry.
                retorno.Add(new Field("Filial - Nome", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Nome), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Razão", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Razao), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Fantasia", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Fantasia), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Endereço", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Endereco), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Número", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Num), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Complemento", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Comp), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Bairro", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Bairro), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Cidade", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Cidade), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - UF", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.UF), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - CNPJ", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.CNPJ), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Inscricao_Estadual", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Inscricao_Estadual), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Inscricao Municipal", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Inscricao_Municipal), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Telefone", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Telefone), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Telefone 2", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Telefone2), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Email Comercial", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.EmailComercial), Field.TypeObjetos.FILIAL_RECEBIVEIS));
                retorno.Add(new Field("Filial - Site", "Filial." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Filial.Site), Field.TypeObjetos.FILIAL_RECEBIVEIS));

                #endregion
                #region "UsuarioCaixa"

                // The cash user's code is int and the name is string, both under "UsuarioCaixa.".
                retorno.Add(new Field("Usuario do Caixa - Código", "UsuarioCaixa." + Tool.GETNAME<int>(i => objFinanceiroCaixaWrapper.UsuarioCaixa.Codigo), Field.TypeObjetos.USUARIO_CAIXA));
                retorno.Add(new Field("Usuario do Caixa - Nome", "UsuarioCaixa." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.UsuarioCaixa.Nome), Field.TypeObjetos.USUARIO_CAIXA));

                #endregion
                #region "Caixa"

                // The cash identifier is a custom field, unlike the cash code, which is a path.
                retorno.Add(new Field("Caixa - Código", "Financeiro_Caixa.Caixa." + Tool.GETNAME<int>(i => objFinanceiroCaixaWrapper.Financeiro_Caixa.Caixa.Codigo), Field.TypeObjetos.CAIXA_RECEBIVEIS));
                // The movement identifier of the cash entry is the CAIXA_MOV_IDE custom field,
                // passing false, false like most custom fields.
                retorno.Add(new Field("Caixa - Caixa Mov. Ide", Entity.LayoutImpressao.CUSTOM_FIELDS.CAIXA_MOV_IDE.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS, false, false));

                #endregion
                #region "Cliente"

                // This is the receivables copy of the customer fields. The credit limit and debt
                // balance are custom fields here, and the set differs slightly from the movement
                // list.
                retorno.Add(new Field("Cliente - Codigo", "Cliente." + Tool.GETNAME<long>(i => objFinanceiroCaixaWrapper.Cliente.Codigo), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                // This copy uses the same "Cliente." prefix as the movement customer, so
                // "Cliente.Nome" is stored under both CLIENTE and CLIENTE_RECEBIVEIS.
                retorno.Add(new Field("Cliente - Nome", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Nome), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Fantasia", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Fantasia), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Endereço", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Endereco), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Número", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Numero), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Complemento", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Complemento), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Referência", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.PontoReferencia), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Bairro", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Bairro), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Cidade", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Cidade), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - UF", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.UF), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - CEP", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.CEP), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - CNPJ", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.CNPJ), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Inscricao Estadual", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Inscricao), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Fone 1", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Fone1), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Fone 2", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Fone2), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                // The mobile phone here also reads Fax, which keeps the same stored path as the
                // movement customer list.
                retorno.Add(new Field("Cliente - Celular", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Fax), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Nascimento", "Cliente." + Tool.GETNAME<DateTime>(i => objFinanceiroCaixaWrapper.Cliente.Nascimento), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Contato", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Contato), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Data Lembrete", "Cliente." + Tool.GETNAME<DateTime>(i => objFinanceiroCaixaWrapper.Cliente.DataLembrete), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Data Cadastro", "Cliente." + Tool.GETNAME<DateTime>(i => objFinanceiroCaixaWrapper.Cliente.DataCadastro), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Data Alteração", "Cliente." + Tool.GETNAME<DateTime>(i => objFinanceiroCaixaWrapper.Cliente.DataAlteracao), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Email", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Email), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Email NFe", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.EmailNFe), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Salário", "Cliente." + Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.Cliente.Salario), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                // Available credit here is the LIMITE_CREDITO_DISPONIVEL custom field. The
                // movement section offered the member Limite_Credito and two derived custom fields
                // instead.
                retorno.Add(new Field("Cliente - Limite credito disponível", Entity.LayoutImpressao.CUSTOM_FIELDS.LIMITE_CREDITO_DISPONIVEL.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS, false, false));
                retorno.Add(new Field("Cliente - Desconto %", "Cliente." + Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.Cliente.Desc_Percentual), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Dia base", "Cliente." + Tool.GETNAME<int>(i => objFinanceiroCaixaWrapper.Cliente.Dia_Base), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Contador nome", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.NomeContador), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Contador e-mail", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.EmailContador), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Passaporte", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Passaporte), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Frete conta", "Cliente." + Tool.GETNAME<int>(i => objFinanceiroCaixaWrapper.Cliente.Frete_Conta), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Frete valor", "Cliente." + Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.Cliente.Frete_Valor), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Frete percentual", "Cliente." + Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.Cliente.Frete_Perc), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Situação SPC", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.Situacao_Spc), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Cód. Consulta SPC", "Cliente." + Tool.GETNAME<string>(i => objFinanceiroCaixaWrapper.Cliente.CodigoConsultaSpc), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Data Consulta SPC", "Cliente." + Tool.GETNAME<DateTime>(i => objFinanceiroCaixaWrapper.Cliente.DataConsultaSpc), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                retorno.Add(new Field("Cliente - Validade Consulta SPC", "Cliente." + Tool.GETNAME<DateTime>(i => objFinanceiroCaixaWrapper.Cliente.DataValidadeConsultaSpc), Field.TypeObjetos.CLIENTE_RECEBIVEIS));
                // The receivables customer copy ends here. Observations, profession and similar
                // entries from the movement customer list have no counterpart in it.
                retorno.Add(new Field("Cliente - Saldo devedor", Entity.LayoutImpressao.CUSTOM_FIELDS.SALDO_DEVEDOR.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS, false, false));

                #endregion
                #region "Financeiro_Conta"

                // Account fields carry no prefix and are read per account record.
                retorno.Add(new Field("Financeiro - Vencimento", Tool.GETNAME<DateTime>(i => objfinanceiroConta.Vencimento), Field.TypeObjetos.FINANCEIRO_CONTA));
                // Valor is a stored member, while discount, interest and final value below come
                // from calculated getters.
                retorno.Add(new Field("Financeiro - Valor", Tool.GETNAME<decimal>(i => objfinanceiroConta.Valor), Field.TypeObjetos.FINANCEIRO_CONTA));
                // Each "por extenso" entry is a string getter paired with an amount: value, final
                // value, amount paid and net value.
                retorno.Add(new Field("Financeiro - Valor (por extenso)", Tool.GETNAME<string>(i => objfinanceiroConta.getValorPorExtenso), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Desconto", Tool.GETNAME<decimal>(i => objfinanceiroConta.getDesconto_Calculado), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Juros", Tool.GETNAME<decimal>(i => objfinanceiroConta.getJuros_Calculado), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Valor final", Tool.GETNAME<decimal>(i => objfinanceiroConta.getValor_Final_Calculado), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Valor final (por extenso)", Tool.GETNAME<string>(i => objfinanceiroConta.getValorFinalPorExtenso), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Descrição", Tool.GETNAME<string>(i => objfinanceiroConta.Descricao), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Emissão", Tool.GETNAME<DateTime>(i => objfinanceiroConta.Emissao), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Sequencia", Tool.GETNAME<int>(i => objfinanceiroConta.Sequencia), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Situação", Tool.GETNAME<string>(i => objfinanceiroConta.getSituacao), Field.TypeObjetos.FINANCEIRO_CONTA));
                // Settlement is offered as the DateTime member Quitacao and as the string getter
                // getQuitacao, whose label says it is empty while the account is open.
                retorno.Add(new Field("Financeiro - Quitação", Tool.GETNAME<DateTime>(i => objfinanceiroConta.Quitacao), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Quitação (vazio se em aberto)", Tool.GETNAME<string>(i => objfinanceiroConta.getQuitacao), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Valor quitado", Tool.GETNAME<decimal>(i => objfinanceiroConta.Valor_Quitado), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Valor quitado (por extenso)", Tool.GETNAME<string>(i => objfinanceiroConta.getValorQuitadoPorExtenso), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Valor líquido", Tool.GETNAME<decimal>(i => objfinanceiroConta.ValorLiquido), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Valor líquido (por extenso)", Tool.GETNAME<string>(i => objfinanceiroConta.getValorLiquidoPorExtenso), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Competência", Tool.GETNAME<DateTime>(i => objfinanceiroConta.DataCompetencia), Field.TypeObjetos.FINANCEIRO_CONTA));
                // Controle is named as int and stored unprefixed.
                retorno.Add(new Field("Financeiro - Controle", Tool.GETNAME<int>(i => objfinanceiroConta.Controle), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Multa", Tool.GETNAME<decimal>(i => objfinanceiroConta.Multa), Field.TypeObjetos.FINANCEIRO_CONTA));

                // The two type entries read getTipo and getTipo_Parcelamento.
                retorno.Add(new Field("Financeiro - Tipo", Tool.GETNAME<string>(i => objfinanceiroConta.getTipo), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Tipo Conta", Tool.GETNAME<string>(i => objfinanceiroConta.getTipo_Parcelamento), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Parcela descrição", Tool.GETNAME<string>(i => objfinanceiroConta.Parcela_Descricao), Field.TypeObjetos.FINANCEIRO_CONTA));
                // The "Num. Nota" label reads the member Fatura.
                retorno.Add(new Field("Financeiro - Num. Nota", Tool.GETNAME<string>(i => objfinanceiroConta.Fatura), Field.TypeObjetos.FINANCEIRO_CONTA));
                // NotaEntrada is named as int here, while the Entrada section at the end reads a
                // Nota_Entrada member.
                retorno.Add(new Field("Financeiro - Nota Entrada", Tool.GETNAME<int>(i => objfinanceiroConta.NotaEntrada), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Boleto nosso número", Tool.GETNAME<string>(i => objfinanceiroConta.Boleto_Nosso_Numero), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Nosso número", Tool.GETNAME<string>(i => objfinanceiroConta.Nosso_Numero), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Cartão número", Tool.GETNAME<string>(i => objfinanceiroConta.Cartao_Numero), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Cheque agencia", Tool.GETNAME<string>(i => objfinanceiroConta.Cheque_Agencia), Field.TypeObjetos.FINANCEIRO_CONTA));
                // The cheque bank code is an int stored as "Cheque_Banco__Codigo", while the other
                // cheque fields are strings.
                retorno.Add(new Field("Financeiro - Cheque banco código", Tool.GETNAME<int>(i => objfinanceiroConta.Cheque_Banco__Codigo), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Cheque conta", Tool.GETNAME<string>(i => objfinanceiroConta.Cheque_Conta), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Cheque número", Tool.GETNAME<string>(i => objfinanceiroConta.Cheque_Numero), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Cheque terceiro", Tool.GETNAME<string>(i => objfinanceiroConta.Cheque_Terceiro), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Status vencimento", Tool.GETNAME<string>(i => objfinanceiroConta.getStatusVencimento), Field.TypeObjetos.FINANCEIRO_CONTA));
                // On the account, NFCe and NFe are int members stored as bare "NFCe" and "NFe". On
                // the movement those names are prefixes for fiscal document paths, so
                // FINANCEIRO_CONTA is what separates them.
                retorno.Add(new Field("Financeiro - NFC-e", Tool.GETNAME<int>(i => objfinanceiroConta.NFCe), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - NF-e", Tool.GETNAME<int>(i => objfinanceiroConta.NFe), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Confirmação entregue", Tool.GETNAME<bool>(i => objfinanceiroConta.ConfirmacaoEntregue), Field.TypeObjetos.FINANCEIRO_CONTA));
                // The days until due date come from the int getter getDiasToVencer.
                retorno.Add(new Field("Financeiro - Dias a vencer", Tool.GETNAME<int>(i => objfinanceiroConta.getDiasToVencer), Field.TypeObjetos.FINANCEIRO_CONTA));
                // Some plan and customer entries have a prefix and others do not.
                // Plano_Conta__Codigo is read straight from the account, while the name goes
                // through "Plano_Conta.".
                retorno.Add(new Field("Financeiro - Plano de Conta - Código", Tool.GETNAME<int>(i => objfinanceiroConta.Plano_Conta__Codigo), Field.TypeObjetos.FinanceiroContaPlanoConta));
                // The plan name is stored as "Plano_Conta.Nome", while the plan code just above is
                // a flat member on the account.
                retorno.Add(new Field("Financeiro - Plano de Conta - Nome", "Plano_Conta." + Tool.GETNAME<string>(i => objfinanceiroConta.Plano_Conta.Nome), Field.TypeObjetos.FinanceiroContaPlanoConta));
                // GETNAME<object> accepts any member type, so the brush getter can be named
                // without a specific type argument. The stored path is "Plano_Conta.getBrush".
                retorno.Add(new Field("Financeiro - Plano de Conta - Cor", "Plano_Conta." + Tool.GETNAME<object>(i => objfinanceiroConta.Plano_Conta.getBrush), Field.TypeObjetos.FinanceiroContaPlanoConta));
                // These customer entries use the "Cliente." prefix with the FinanceiroContaCliFor
                // category, and the lambdas walk objfinanceiroConta.Cliente.
                retorno.Add(new Field("Financeiro - Cliente - Código", "Cliente." + Tool.GETNAME<long>(i => objfinanceiroConta.Cliente.Codigo), Field.TypeObjetos.FinanceiroContaCliFor));
                retorno.Add(new Field("Financeiro - Cliente - Nome", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.Nome), Field.TypeObjetos.FinanceiroContaCliFor));
                // The CNPJ here reads getFormatCNPJ, not the plain CNPJ member used in the
                // customer sections.
                retorno.Add(new Field("Financeiro - Cliente - CNPJ", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.getFormatCNPJ), Field.TypeObjetos.FinanceiroContaCliFor));
                retorno.Add(new Field("Financeiro - Cliente - Fantasia", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.Fantasia), Field.TypeObjetos.FinanceiroContaCliFor));
                retorno.Add(new Field("Financeiro - Cliente - Fone1", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.Fone1), Field.TypeObjetos.FinanceiroContaCliFor));
                retorno.Add(new Field("Financeiro - Cliente - Fone2", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.Fone2), Field.TypeObjetos.FinanceiroContaCliFor));
                retorno.Add(new Field("Financeiro - Cliente - Celular", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.Fax), Field.TypeObjetos.FinanceiroContaCliFor));
                retorno.Add(new Field("Financeiro - Cliente - Email", "Cliente." + Tool.GETNAME<string>(i => objfinanceiroConta.Cliente.Email), Field.TypeObjetos.FinanceiroContaCliFor));
                // The branch, salesperson and cash codes are flat double-underscore members on the
                // account, not prefixed paths.
                retorno.Add(new Field("Financeiro - Filial - Código", Tool.GETNAME<int>(i => objfinanceiroConta.Filial__Codigo), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Vendedor - Código", Tool.GETNAME<int>(i => objfinanceiroConta.Vendedor__Codigo), Field.TypeObjetos.FINANCEIRO_CONTA));
                retorno.Add(new Field("Financeiro - Caixa - Código", Tool.GETNAME<int>(i => objfinanceiroConta.Caixa__Codigo), Field.TypeObjetos.FINANCEIRO_CONTA));
                // These card administrator paths are literals and are not checked against the
                // type.
                retorno.Add(new Field("Financeiro - Administradora de cartão - Código", "AdministradoraCartao.Codigo", Field.TypeObjetos.FINANCEIRO_CONTA));
                // The administrator name is the literal "AdministradoraCartao.Nome" under
                // FINANCEIRO_CONTA.
                retorno.Add(new Field("Financeiro - Administradora de cartão - Nome", "AdministradoraCartao.Nome", Field.TypeObjetos.FINANCEIRO_CONTA));

                #endregion
                #region "Totais"
                // The totals are sums held on the cash wrapper, not on individual accounts.
                retorno.Add(new Field("Totais - Valor", Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.SomaValor), Field.TypeObjetos.TOTAIS_RECEBIVEIS));
                // All four totals are decimal members whose names start with Soma.
                retorno.Add(new Field("Totais - Desconto", Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.SomaDesconto), Field.TypeObjetos.TOTAIS_RECEBIVEIS));
                retorno.Add(new Field("Totais - Juros", Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.SomaJuros), Field.TypeObjetos.TOTAIS_RECEBIVEIS));
                // SomaValorFinal closes the totals and is stored unprefixed as "SomaValorFinal".
                retorno.Add(new Field("Totais - Valor Final", Tool.GETNAME<decimal>(i => objFinanceiroCaixaWrapper.SomaValorFinal), Field.TypeObjetos.TOTAIS_RECEBIVEIS));

                #endregion
                #region "Totais por meio"
                // The per-method totals are footer custom fields; their enum names are what saved
                // layouts store.
                retorno.Add(new Field("Financeiro Caixa - Dinheiro", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_DINHEIRO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                // Each footer field passes false, false and stores its enum name as the path.
                retorno.Add(new Field("Financeiro Caixa - Cheque", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CHEQUE.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Cartão", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Cartão de crédito", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO_CREDITO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Cartão de débito", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTAO_DEBITO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Parcelamento (boleto)", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_BOLETO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Parcelamento (carnê)", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARNE.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Parcelamento (carteira)", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_CARTEIRA.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                // RecebivelPix and RecebivelContaBancaria are PascalCase enum members, unlike the
                // upper-case names around them. The stored text matches each enum name exactly.
                retorno.Add(new Field("Financeiro Caixa - Pix", Entity.LayoutImpressao.CUSTOM_FIELDS.RecebivelPix.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Conta Bancária", Entity.LayoutImpressao.CUSTOM_FIELDS.RecebivelContaBancaria.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                retorno.Add(new Field("Financeiro Caixa - Outros", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_OUTROS.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));
                // Change closes the footer list, stored as "RECEBIVEL_TROCO".
                retorno.Add(new Field("Financeiro Caixa - Troco", Entity.LayoutImpressao.CUSTOM_FIELDS.RECEBIVEL_TROCO.ToString(), Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE, false, false));

                #endregion
                #region "ClienteContatoVinculado"

                // The linked contact uses the "PessoaContato." prefix and its own category,
                // ClienteContatoVinculado.
                retorno.Add(new Entity.Field("Cliente Contato - Nome", "PessoaContato." + Tool.GETNAME<String>(i => objMovimento.PessoaContato.Nome), Entity.Field.TypeObjetos.ClienteContatoVinculado));
                // Relationship reads the getter getParentesco, stored as
                // "PessoaContato.getParentesco".
                retorno.Add(new Entity.Field("Cliente Contato - Parentesco", "PessoaContato." + Tool.GETNAME<String>(i => objMovimento.PessoaContato.getParentesco), Entity.Field.TypeObjetos.ClienteContatoVinculado));
                retorno.Add(new Entity.Field("Cliente Contato - CPF/CNPJ", "PessoaContato." + Tool.GETNAME<String>(i => objMovimento.PessoaContato.Cnpj), Entity.Field.TypeObjetos.ClienteContatoVinculado));

                #endregion
                #region "Expedição"
                // The expedition dates are stored under "ExpedicaoRelacionada.", for example
                // "ExpedicaoRelacionada.DataInicio".
                retorno.Add(new Entity.Field("Expedição - Data início", "ExpedicaoRelacionada." + Tool.GETNAME<DateTime>(i => objMovimento.ExpedicaoRelacionada.DataInicio), Entity.Field.TypeObjetos.Expedicao));
                retorno.Add(new Entity.Field("Expedição - Data fim", "ExpedicaoRelacionada." + Tool.GETNAME<DateTime>(i => objMovimento.ExpedicaoRelacionada.DataFim), Entity.Field.TypeObjetos.Expedicao));
                // The person responsible is the double-underscore member
                // FuncionarioResponsavel__Nome.
                retorno.Add(new Entity.Field("Expedição - Responsável", "ExpedicaoRelacionada." + Tool.GETNAME<String>(i => objMovimento.ExpedicaoRelacionada.FuncionarioResponsavel__Nome), Entity.Field.TypeObjetos.Expedicao));
                retorno.Add(new Entity.Field("Expedição - Observação", "ExpedicaoRelacionada." + Tool.GETNAME<String>(i => objMovimento.ExpedicaoRelacionada.Observacao), Entity.Field.TypeObjetos.Expedicao));
                #endregion
                #region "Entrada"
                // Entry-note and raffle paths are bare literal member names. The category decides
                // which object they are read from.
                retorno.Add(new Entity.Field("Entrada - Pedido filial", "getStrPedido__Filial", Field.TypeObjetos.Entrada));
                // Number, model and series are literals such as "Nota_Entrada" and are not checked
                // at compile time.
                retorno.Add(new Entity.Field("Entrada - Número nota", "Nota_Entrada", Field.TypeObjetos.Entrada));
                retorno.Add(new Entity.Field("Entrada - Modelo nota", "Nota_Entrada_Modelo", Field.TypeObjetos.Entrada));
                retorno.Add(new Entity.Field("Entrada - Série nota", "Nota_Entrada_Serie", Field.TypeObjetos.Entrada));

                #endregion
                #region "Sorteio"

                // These names, such as "Nome" and "DataInicio", would clash with other objects if
                // the category were ignored.
                retorno.Add(new Entity.Field("Sorteio - Nome", "Nome", Field.TypeObjetos.Sorteio));
                // DataInicio and DataFim also appear in the expedition section, there behind the
                // "ExpedicaoRelacionada." prefix.
                retorno.Add(new Entity.Field("Sorteio - Data início", "DataInicio", Field.TypeObjetos.Sorteio));
                retorno.Add(new Entity.Field("Sorteio - Data fim", "DataFim", Field.TypeObjetos.Sorteio));
                retorno.Add(new Entity.Field("Sorteio - Valor mínimo", "ValorMinimo", Field.TypeObjetos.Sorteio));
                retorno.Add(new Entity.Field("Sorteio - Quantidade mínima", "QuantidadeMinima", Field.TypeObjetos.Sorteio));
                // Descricao is also the last segment of the address paths, where a prefix comes
                // before it.
                retorno.Add(new Entity.Field("Sorteio - Descrição", "Descricao", Field.TypeObjetos.Sorteio));

                #endregion

                // The list returned belongs to this read alone, so callers may sort or filter it
                // without affecting other callers.
                return retorno;
            }
        }
    }
}
