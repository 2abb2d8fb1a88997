using DAL;
using DALCore.Databases.SqlRecords;
using ElasticEmail.ApiTypes;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// MovimentoBLL members the Comercial screens (sale, freight, notes, loans) call, written
    /// beside their siblings.
    /// </summary>
    public partial class MovimentoBLL
    {
        /// <summary>Sets one settlement date on the given loan movements (their product lines are set by MovimentoEmprestimoBLL).</summary>
        public static void updateDataAcertoEmprestimoPendente(List<Guid> idesMovimento, DateTime newDataAcerto)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = "DataAcerto = @DataAcerto";
            db.where = "(" + SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, idesMovimento) + ")";
            db.param = new List<SqlParameter> { SqlDbParameter.create("DataAcerto", SqlDbType.DateTime, newDataAcerto) };
            db.updateField();
        }

        /// <summary>Saves only the note of the movement (it may already be posted).</summary>
        public static void saveObservacaoMovimentoEfetivado(Movimento obj)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Observacao) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Observacao), SqlDbType.VarChar, obj.Observacao ?? string.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// The customer's freight (by whose account, a fixed value or a percentage of the products)
        /// is put on an open movement; a posted one is left as it is.
        /// </summary>
        public static void setFreteCliente(Movimento movimento)
        {
            if (movimento.Efetivado || movimento.Cli_For == null) return;

            Cli_For cliente = movimento.Cli_For;
            if (cliente.Frete_Conta.isNotZero()) movimento.Frete_Tipo = cliente.Frete_Conta;
            if (cliente.Frete_Valor.isGreaterThanZero()) movimento.Valor_Frete = cliente.Frete_Valor;
            else if (cliente.Frete_Perc.isGreaterThanZero()) movimento.Valor_Frete = Math.Round(movimento.Total_Produtos * cliente.Frete_Perc / 100, 2);
        }

        /// <summary>The movements, in full, whose delivery labels are printed.</summary>
        public static List<Movimento> listMovimentosToEtiquetaEntrega(List<Guid> ides) =>
            ides.Select(ide => get(ide, 0)).ToList();

        /// <summary>True when the fiscal document was printed before and reprints are refused.</summary>
        public static bool validPermiteReimpressaoDfe(Movimento movimento) =>
            movimento.Dados_NFe.isImpresso() && negado(getPermissaoReimpressaoByMovimento(movimento));

        /// <summary>
        /// Mails the movement's PDF: through the chosen mail server, or the system's own mailer
        /// when none is chosen; a copy goes to the branch's address when asked.
        /// </summary>
        public static void sendMailTicket(Movimento mov, string destinatarios, byte[] pdf, Servidor_Email servidorEmail, string assuntoEmail, string mensagem, bool enviarCopiaParaEmailFilial)
        {
            if (enviarCopiaParaEmailFilial && Login.get.Filial.Email.isNotEmpty())
                destinatarios += ";" + Login.get.Filial.Email;

            // The mail log refuses an empty message, so a mail without one goes out (and is logged)
            // with a line naming its attachment.
            string bodyTxt = mensagem.isNotEmpty() ? mensagem : "Segue em anexo o movimento " + mov.Sequencia + ".";
            string body = bodyTxt.Replace(Environment.NewLine, "<br>");
            var fileData = new List<FileData> { new FileData { FileName = "Movimento_" + mov.Sequencia + ".pdf", Content = pdf, ContentType = "application/pdf" } };

            if (servidorEmail == null || servidorEmail.Codigo.isZero())
                sendMailTicketServidorProprio(mov, Login.get.Filial.Fantasia, destinatarios, pdf, assuntoEmail, body, bodyTxt, fileData);
            else
                sendMailTicketByServidor(mov, destinatarios, pdf, servidorEmail, assuntoEmail, body, bodyTxt, fileData);
        }

        /// <summary>Removes (cancels) the item on the given line of an open sale.</summary>
        public static void removeProdutoSaida(Movimento movimento, int linha)
        {
            Movimento_Produto item = movimento.ProdutosOnlyEntradaSaida.FirstOrDefault(i => i.Linha.Equals(linha));
            if (item == null) throw new ExceptionFP("Linha " + linha + " não encontrada.");
            removeProdutosSaida(movimento, new List<Movimento_Produto> { item });
        }

        /// <summary>Removes (cancels) the given items of an open sale, each in its own transaction, and their ordered items.</summary>
        public static void removeProdutosSaida(Movimento movimento, List<Movimento_Produto> itens)
        {
            foreach (Movimento_Produto item in itens)
                cancelaItemTransaction(movimento, item, Login.get.copyUser, Tela.Permite_Retirar_Item_Saida);
            MovimentoProdutoEncomendaBLL.delEncomendaByMovProdutoApagado(movimento);
        }

        /// <summary>Items are removed only from a movement that is neither posted nor merged.</summary>
        public static void validExcluirProduto(Movimento movimento) => validMovimentoEfetivadoOuMesclado(movimento, true);

        /// <summary>
        /// True when the customer has a quote (an unposted movement of a quote operation) from the
        /// last <paramref name="dias"/> days.
        /// </summary>
        public static bool verificaOrcamentoEmAbertoCliente(Guid ideCliente, int dias)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Cli_For__Ide) + " AND " + SqlFilter.notEqualOnlyField(() => db.tbl.Status) + " AND " + nameof(db.tbl.Efetivado) + " = 0 AND "
                + nameof(db.tbl.Data) + " >= @DataInicio AND "
                + nameof(db.tbl.Operacao__Ide) + " IN (SELECT Ide FROM Operacao WHERE Tipo = @TipoOrcamento)";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, ideCliente),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create("DataInicio", SqlDbType.DateTime, DateTime.Today.AddDays(-dias)),
                SqlDbParameter.create("TipoOrcamento", SqlDbType.VarChar, Operacao.TIPO.ORCAMENTO.toStringDescription())
            };
            return db.exists();
        }

        /// <summary>Freight values may not be negative, the net weight not exceed the gross, and a plate needs its state.</summary>
        public static void validSaveFrete(Movimento movimento, decimal pesoBruto, decimal pesoLiquido, string placa, string placaUf, decimal valorFrete)
        {
            if (pesoBruto < 0 || pesoLiquido < 0 || valorFrete < 0) throw new ExceptionFP("Peso e valor do frete não podem ser negativos.");
            if (pesoLiquido > pesoBruto && pesoBruto.isGreaterThanZero()) throw new ExceptionFP("Peso líquido não pode ser maior que o peso bruto.");
            if (placa.isNotEmpty() && placaUf.isEmpty()) throw new ExceptionFP("Informe a UF da placa do veículo.");
            movimento.Peso_Bruto = pesoBruto;
            movimento.Peso_Liquido = pesoLiquido;
            movimento.Transp_Placa = placa;
            movimento.Transp_Placa_UF = placaUf;
        }

        /// <summary>
        /// Writes the freight data of a posted movement (its items stay as posted): every field
        /// the freight window (SaidaUIFrete.saveForm) sets, as the movement's save writes them.
        /// </summary>
        public static void updateDadosFrete(Movimento movimento)
        {
            updateCampos(movimento.Ide, db =>
            {
                var t = db.tbl;
                var campos = new System.Linq.Expressions.Expression<Func<int>>[] { () => t.Transp_Por, () => t.Transportadora_ID, () => t.Transp_Nome, () => t.Transp_Fisica_Juridica,
                    () => t.Transp_CNPJ, () => t.Transp_Tipo_IE, () => t.Transp_IE, () => t.Transp_Endereco, () => t.Transp_Numero, () => t.Transp_Complemento,
                    () => t.Transp_Bairro, () => t.Transp_Cidade, () => t.Transp_UF, () => t.TransportadoraCep, () => t.Pagamento_Frete, () => t.Frete_Tipo,
                    () => t.Peso_Bruto, () => t.Peso_Liquido, () => t.Transp_Qtde, () => t.Transp_Especie, () => t.Transp_Marca, () => t.Transp_Numeracao,
                    () => t.Transp_Placa, () => t.Transp_Placa_UF, () => t.Transp_RNTC, () => t.Data_Saida, () => t.Valor_Frete, () => t.EntregaEndereco__Ide,
                    () => t.CobrancaEndereco__Ide, () => t.PessoaContatoRecebedor__Ide, () => t.IndicadorPresenca };
                var nomes = campos.Select(c => SqlFilter.get(c)).ToList();
                db.field = string.Join(", ", campos.Select(c => SqlFilter.equalOnlyField(c)));
                db.param.AddRange(t.getParameters(movimento).Where(p => nomes.Contains(p.ParameterName)));
            });
        }

        /// <summary>A prescription enters the list only with its number and the technician's CPF filled in (not checked as a CPF), once.</summary>
        public static void validAndInsertDefensivosAgricolas(DefensivosAgricolas defensivo, List<DefensivosAgricolas> listValidos)
        {
            if (defensivo == null || defensivo.nReceituario.isEmpty()) throw new ExceptionFP("Informe o número do receituário.");
            if (defensivo.CpfResponsavelTecnico.isEmpty()) throw new ExceptionFP("Informe o CPF do responsável técnico.");
            if (listValidos.Any(i => i != defensivo && i.nReceituario.Equals(defensivo.nReceituario))) throw new ExceptionFP("Receituário já informado.");
            if (!listValidos.Contains(defensivo)) listValidos.Add(defensivo);
        }

        /// <summary>
        /// After the salesperson is changed: with alterarItens the items take the movement's
        /// salespeople; the commission is then recalculated (unless recalcularComissao is false).
        /// </summary>
        public static void recalculaComissaoAoTrocarDeVendedor(Movimento movimento, bool alterarItens, bool recalcularComissao = true)
        {
            if (alterarItens)
                foreach (Movimento_Produto item in movimento.ProdutosOnlyEntradaSaida)
                {
                    item.Vendedor = movimento.Vendedor;
                    item.Vendedor2 = movimento.Vendedor2;
                }
            if (recalcularComissao) movimento.resetComissao();
        }

        /// <summary>Only a posted movement, not reversed, has a document to cancel.</summary>
        public static void validCancelarNf(Movimento movimento)
        {
            if (movimento.Desefetivado) throw new ExceptionFP("Sequência já foi desefetivada.");
            if (!movimento.Efetivado) throw new ExceptionFP("Sequência não efetivada.");
        }

        /// <summary>The freight's payment needs a freight value.</summary>
        public static void validFinanceiroFrete(Movimento movimento, Entity.Configs.Entrada_Config config)
        {
            if (!movimento.Valor_Frete.isGreaterThanZero()) throw new ExceptionFP("Informe o valor do frete antes de lançar o pagamento.");
        }

        /// <summary>A TEF payment needs a payment form and a value above zero.</summary>
        public static void validPagamentoTEF(Movimento movimento, decimal valorPago, FormaPagamento forma)
        {
            if (forma == null || forma.Ide.isEmpty()) throw new ExceptionFP("Selecione a forma de pagamento.");
            if (!valorPago.isGreaterThanZero()) throw new ExceptionFP("Informe o valor a pagar.");
        }
    }
}
