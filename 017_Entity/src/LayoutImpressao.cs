/*
 * Holds a print layout: its type, printer, number of copies, header and footer images, and a list
 * of field rows. Each field row is placed in a group and on a line. Fields enter through
 * addFieldItem, which first lets the field validate itself. Two validators reject a field that
 * would share a line with an "exclusive" field. One handles the header group, using a fixed set of
 * property paths. The other handles the receivables header or footer, taking its names from
 * Field.listFields. Both validators look only at the rows FieldsOnlyAtivo keeps. getTipoImpressao
 * turns Tipo and TicketOS into a ticket printing kind.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class LayoutImpressao
    {
		public System.Guid Ide { get; set; 	}
		public int Id { get; set; 	}
		public string Nome { get; set; 	}
		public System.DateTime DataAlteracao { get; set; 	}
		public int Status { get; set; 	}
		/// <summary>
		/// Every field row of the layout, including rows that FieldsOnlyAtivo filters out.
		/// </summary>
		public List<LayoutImpressaoField> Fields { get; set; 	}
		public bool TicketOS { get; set; 	}
		public int OrdenacaoItens { get; set; 	}
		public Byte[] FotoCabecalho { get; set; 	}
		public Byte[] FotoRodape { get; set; 	}
		public int Tipo { get; set; 	}
		public string Impressora { get; set; 	}
		public int Vias { get; set; }

		/// <summary>
		/// A new layout starts as an active, single-copy ticket layout sorted by entry order. Its
		/// images, name and printer are empty rather than null.
		/// </summary>
		public LayoutImpressao()
		{
			Ide = System.Guid.Empty; 
			Nome = string.Empty; 
			DataAlteracao = Tool.getDefaultDateTime(); 
			Status = (int)Registro.Status.Ativo; 
			Fields = new List<LayoutImpressaoField>();
            TicketOS = false;
			FotoCabecalho = new byte[] { };
			FotoRodape = new byte[] { };
			OrdenacaoItens = LayoutImpressao.CAMPO_ORDENACAO.LANCAMENTO.toInt();
			Tipo = LayoutImpressao.TIPO.TICKET.toInt();
			Impressora = string.Empty;
			Vias = 1;
		}

        /// <summary>
        /// Validation runs before Add, so if it throws, Fields is left unchanged. The
        /// line-exclusivity validators are not called here; callers run them separately.
        /// </summary>
        public void addFieldItem(LayoutImpressaoField obj)
        {
            this.validAddField(obj);
            this.Fields.Add(obj);
        }

        /// <summary>
        /// Builds a new list on each call, keeping only rows whose Status passes isNotApagado. Both
        /// line validators use it, so a filtered-out row never blocks a line.
        /// </summary>
        public List<LayoutImpressaoField> FieldsOnlyAtivo() => this.Fields.Where(i => i.Status.isNotApagado()).ToList();

        /// <summary>
        /// Whatever isValidItem returns is discarded here, so only an exception from it can stop
        /// addFieldItem.
        /// </summary>
        public void validAddField(LayoutImpressaoField field) => field.isValidItem();

        /// <summary>
        /// Handles two cases. If the given field is exclusive, any other active header field on its
        /// line is rejected. Otherwise, the field is rejected when an exclusive active header field
        /// already sits on that line. Excluding the field's own Ide lets an existing row be
        /// re-checked without clashing with itself.
        /// </summary>
        public void validaLinhasExclusivasCabecalho(LayoutImpressaoField field)
        {
            // Keys are "Class." followed by the name Tool.GETNAME returns for the property,
            // matched exactly against LayoutImpressaoField.Nome. Values are the labels quoted in
            // the error. The dictionary is rebuilt on every call.
            Dictionary<string, string> camposExclusivos = new Dictionary<string, string>();
            camposExclusivos.Add("Movimento_OS." + Tool.GETNAME<string>(i => new Movimento_OS().Problema_Relatado), "Ordem de serviço - Problema relatado");
            camposExclusivos.Add("Movimento_OS." + Tool.GETNAME<string>(i => new Movimento_OS().Problema_Encontrado), "Problema encontrado");
            camposExclusivos.Add("Movimento_OS." + Tool.GETNAME<string>(i => new Movimento_OS().Descricao_Equip), "Descrição do equipamento");
            camposExclusivos.Add("Cliente." + Tool.GETNAME<string>(i => new Cli_For().Obs), "Cliente - observação");

            if (camposExclusivos.Select(i => i.Key).Contains(field.Nome))
            {
                // Example: an exclusive field on Linha 3 is rejected if another active row with
                // Grupo CABECALHO (4) and a different Ide is also on Linha 3.
                if (this.FieldsOnlyAtivo().Any(i => i.Linha.Equals(field.Linha) && i.Grupo.Equals(LayoutImpressao.GRUPO.CABECALHO.toInt()) && !i.Ide.Equals(field.Ide)))
                {
                    // An entry for field.Nome exists here because Contains has just matched it.
                    string mensagem = getExceptionMessageByFieldName(camposExclusivos.Where(i => i.Key.Equals(field.Nome)).FirstOrDefault().Value);
                    throw new ExceptionFP(mensagem);
                }
            }
            else
            {
                // Looks for an active exclusive header field on the same line as the new field,
                // whichever of the exclusive fields it is.
                LayoutImpressaoField fieldExclusivo = this.FieldsOnlyAtivo().Where(i => camposExclusivos.Select(j => j.Key).Contains(i.Nome) && i.Grupo.Equals(LayoutImpressao.GRUPO.CABECALHO.toInt()) && !i.Ide.Equals(field.Ide) && i.Linha.Equals(field.Linha)).FirstOrDefault() ?? new LayoutImpressaoField();
                // The placeholder from ?? is told apart from a found row by its Ide. This relies
                // on a new LayoutImpressaoField having an empty Ide.
                if (fieldExclusivo.Ide.isNotEmpty() && fieldExclusivo.Linha.Equals(field.Linha))
                {
                    string mensagem = getExceptionMessageByFieldName(camposExclusivos.Where(i => i.Key.Equals(fieldExclusivo.Nome)).FirstOrDefault().Value);
                    throw new ExceptionFP(mensagem);
                }
            }
        }

        /// <summary>
        /// Follows the same two-case rule as the header check, but for receivables. tipo selects
        /// both the group and the exclusive names, which are the Field entries whose Objeto equals
        /// tipo. This method throws a plain Exception, not ExceptionFP.
        /// </summary>
        public void validaLinhasExclusivasRecebivel(LayoutImpressaoField field, Field.TypeObjetos tipo)
        {
            // 0 is GRUPO.NONE. For any tipo other than the two receivable kinds, both checks
            // compare against group 0.
            LayoutImpressao.GRUPO grupoTipo = 0;
            if (tipo.Equals(Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS))
                grupoTipo = LayoutImpressao.GRUPO.RECEBIVEIS_CABECALHO;
            else if (tipo.Equals(Field.TypeObjetos.CUSTOM_FIELD_RECEBIVEIS_RODAPE))
                grupoTipo = LayoutImpressao.GRUPO.RECEBIVEIS_RODAPE;


            List<Field> camposExclusivos = Field.listFields.Where(i => i.Objeto.Equals(tipo)).ToList();

            if (camposExclusivos.Select(i => i.Value).Contains(field.Nome))
            {
                if (this.FieldsOnlyAtivo().Any(i => i.Linha.Equals(field.Linha) && i.Grupo.Equals(grupoTipo.toInt()) && !i.Ide.Equals(field.Ide)))
                {
                    // Value equals field.Nome here, so the message quotes the stored name rather
                    // than a separate label.
                    throw new Exception(getExceptionMessageByFieldName(camposExclusivos.Where(i => i.Value.Equals(field.Nome)).FirstOrDefault().Value));
                }
            }
            else
            {
                LayoutImpressaoField fieldExclusivo = this.FieldsOnlyAtivo().Where(i => camposExclusivos.Select(j => j.Value).Contains(i.Nome) && i.Grupo.Equals(grupoTipo.toInt()) && !i.Ide.Equals(field.Ide) && !i.Status.Equals((int)Registro.Status.Todos) && i.Linha.Equals(field.Linha)).FirstOrDefault() ?? new LayoutImpressaoField();
                if (fieldExclusivo.Ide.isNotEmpty() && fieldExclusivo.Linha.Equals(field.Linha))
                {
                    throw new Exception(getExceptionMessageByFieldName(camposExclusivos.Where(i => i.Value.Equals(fieldExclusivo.Nome)).FirstOrDefault().Value));
                }
            }
        }

        /// <summary>
        /// Wraps the given name in quotes inside the fixed sentence thrown by both validators.
        /// </summary>
        private string getExceptionMessageByFieldName(string fieldName) => "O campo \"" + fieldName + "\" deve ser o único em uma linha";

		/// <summary>
		/// Tipo 0 casts to TICKET, or to its aliases PEDIDO and Venda. All three carry "Ticket", so
		/// the text is the same whichever name the cast yields.
		/// </summary>
		public string getStrTipo => ((LayoutImpressao.TIPO)this.Tipo).toStringDescription();

		/// <summary>
		/// The order of checks matters: NFCE, CFE and COZINHA layouts win over TicketOS. Example:
		/// Tipo 4 (COZINHA) with TicketOS true gives COZINHA. Any other Tipo, including RECEBIVEIS
		/// and Sorteio, gives GERAL unless TicketOS is set.
		/// </summary>
		public LayoutImpressao.TIPO_IMPRESSAO_TICKET getTipoImpressao
		{
			get
			{
                if (this.Tipo.Equals(LayoutImpressao.TIPO.NFCE.toInt()))
                    return LayoutImpressao.TIPO_IMPRESSAO_TICKET.NFCE;
                else if (this.Tipo.Equals(LayoutImpressao.TIPO.CFE.toInt()))
                    return LayoutImpressao.TIPO_IMPRESSAO_TICKET.CFE;
                else if (this.Tipo.Equals(LayoutImpressao.TIPO.COZINHA.toInt()))
                    return LayoutImpressao.TIPO_IMPRESSAO_TICKET.COZINHA;
                else if (this.TicketOS)
                    return LayoutImpressao.TIPO_IMPRESSAO_TICKET.ORDEM_SERVICO;
                else
                    return LayoutImpressao.TIPO_IMPRESSAO_TICKET.GERAL;
            }
		} 
		/// <summary>
		/// Codes stored in OrdenacaoItens, numbered 0 to 3. The constructor picks LANCAMENTO.
		/// </summary>
		public enum CAMPO_ORDENACAO
		{
			[Description("Lançamento")]
			LANCAMENTO,
			[Description("Codigo padrão")]
			CODIGO_PADRAO_FILIAL,
			[Description("Nome")]
			NOME,
			[Description("Localização")]
			LOCALIZACAO
		}

		/// <summary>
		/// Numbered in order from 0. PULA_LINHA is pinned to Contato + 1, so a member inserted
		/// anywhere above it shifts every later code.
		/// </summary>
		public enum CUSTOM_FIELDS
        {
            SEPARADOR = 0,
            TEXTO_PERSONALIZADO,
            RESUMO_PAGAMENTO,
            CHAVE_ACESSO_CODEBAR,
            SEQUENCIA_CODEBAR,
            PARCELAS_CODEBAR,
            DETALHAR_PAGAMENTOS,
            ID_CODEBAR,
            URL_CONSULTA_NFCE,
            CHAVE_ACESSO_FORMATADA_NFCE,
            EMISSAO_NORMAL_CONTINGENCIA_NFCE,
            QR_CODE_NFCE,
            QR_CODE_MAIS_INFOS,
            CHAVE_ACESSO_CODEBAR_CFE,
            CHAVE_ACESSO_CODEBAR_CFE_CANCELAMENTO,
            CHAVE_ACESSO_FORMATADA_CFE,
            CHAVE_ACESSO_FORMATADA_CFE_CANCELAMENTO,
            INFO_CANCELAMENTO_CFE,
            QR_CODE_CFE,
            QR_CODE_CFE_CANCELAMENTO,
            PARTNER_LOGO,
            MELLETIA_LOGO,
            FILIAL_LOGO,
            CREDITO_CLIENTE,
            RECEITUARIO,
            DATA_IMPRESSAO,
            CAIXA_MOV_IDE,
            LIMITE_CREDITO_DISPONIVEL,
            LimiteCreditoDisponivelMenosVendaAtual,
            LimiteCreditoUtilizadoMaisVendaAtual,
            SALDO_DEVEDOR,
            RECEBIVEL_DINHEIRO,
            RECEBIVEL_CHEQUE,
            RECEBIVEL_CARTAO,
            RECEBIVEL_CARTAO_CREDITO,
            RECEBIVEL_CARTAO_DEBITO,
            RECEBIVEL_BOLETO,
            RECEBIVEL_CARNE,
            RECEBIVEL_CARTEIRA,
            RecebivelPix,
            RecebivelContaBancaria,
            RECEBIVEL_OUTROS,
            RECEBIVEL_TROCO,
            FORMA_PAGAMENTO_MARCADA_IMPRESSAO,
            MENSAGEM_FISCO,
            Contato,
            // A field of its own: the layout tests its name.
            PULA_LINHA = Contato + 1
        }

        /// <summary>
        /// Codes stored in a field row's Grupo. CABECALHO is 4, RECEBIVEIS_CABECALHO is 22 and
        /// RECEBIVEIS_RODAPE is 25, as counted from CHARACTERES_LINHA = 1.
        /// </summary>
        public enum GRUPO
        {
            NONE = 0,
            CHARACTERES_LINHA = 1,
            TIPO,
            FONTE,
            CABECALHO,
            ITENS,
            RODAPE,
            ITEMS_CAB,
            TROCA_CAB,
            TROCA,
            INSUMOS_CAB,
            INSUMOS,
            MARGEM_ESQUERDA,
            MARGEM_DIREITA,
            ALTURA_PAGINA,
            LARGURA_PAGINA,
            BUSCA_PRODUTOS,
            PEDIDO,
            ADICIONAIS_INSUMOS_CAB,
            ADICIONAIS_INSUMOS,
            BUSCA_CLIFOR,
            CUSTOM_MOVIMENTO,
            RECEBIVEIS_CABECALHO,
            ITENS_RECEBIVEIS_CABECALHO,
            RECEBIVEIS,
            RECEBIVEIS_RODAPE,
            ITENS_CANCELADOS,
            ITENS_CANCELADOS_CAB,
            ServicosCabecalho,
            Servicos,
            AdicionaisCabecalho,
            Adicionais,
            Sorteio
        }
        
        /// <summary>
        /// Stored in Tipo, with TICKET 0, NFCE 1, CFE 2, RECEBIVEIS 3, COZINHA 4, Sorteio 5,
        /// Expedicao 6 and Devolucao 7. Each alias repeats its target's Description.
        /// </summary>
        public enum TIPO
        {
            // The names callers also use for these values.
            [Description("Ticket")]
            PEDIDO = TICKET,
            [Description("Ticket")]
            TICKET = 0,
            [Description("NFCe")]
            NFCE,
            [Description("CFe")]
            CFE,
            [Description("Recebíveis")]
            RECEBIVEIS,
            [Description("Cozinha")]
            COZINHA,
            [Description("Sorteio")]
            Sorteio,
            [System.ComponentModel.Description("Recebíveis")] RECEBIVEL = RECEBIVEIS,
            [Description("Ticket")] Venda = TICKET,
            [Description("Expedição")] Expedicao = 6,
            [Description("Devolução")] Devolucao = 7
        }
        
        /// <summary>
        /// These numbers differ from TIPO's: NFCE is 1 in TIPO but 3 here. So values cannot be cast
        /// between the two enums, and getTipoImpressao maps them by name.
        /// </summary>
        public enum TIPO_IMPRESSAO_TICKET
        {
            // The names callers also use for these values.
            CANCELAMENTO = COZINHA_CANCELAMENTO,
            PEDIDO_COZINHA = COZINHA,
            TICKET_MODELO_CFE = CFE,
            TICKET_MODELO_NFC = NFCE,
            TICKET_PAGAMENTO = FORMA_PAGAMENTO,
            // The names the printing code also uses for the same tickets.
            Venda = GERAL,
            TICKET = GERAL,
            NORMAL = GERAL,
            Nfce = NFCE,
            TICKET_NFCE = NFCE,
            CFe = CFE,
            TICKET_CFE = CFE,
            OS = ORDEM_SERVICO,
            RESERVA_BANCADA = ORDEM_SERVICO,
            FormaPagemento = FORMA_PAGAMENTO,
            Cozinha = COZINHA,
            TICKET_COZINHA = COZINHA,
            CozinhaCancelamento = COZINHA_CANCELAMENTO,
            Droid = PosDroid,
            /// <summary>The establishment's copy of the ticket.</summary>
            VIA_ESTABELECIMENTO = 100,

            /// <summary>
            /// The explicit 0 restarts numbering after VIA_ESTABELECIMENTO = 100. From here,
            /// ORDEM_SERVICO is 1, and so on up to Sorteio at 10.
            /// </summary>
            GERAL = 0,
            ORDEM_SERVICO,
            FORMA_PAGAMENTO,
            NFCE,
            CFE,
            COZINHA,
            COZINHA_CANCELAMENTO,
            GERAL_AND_COZINHA,
            PosDroid,
            Recebiveis,
            Sorteio,
            PDV = GERAL,
            COMPLETO = GERAL,
            NAO_FISCAL = GERAL,
            Consumidor = GERAL,
            SORTEIO = Sorteio,
            TICKET_SORTEIO = Sorteio,
            ORCAMENTO = GERAL,
            // The names the Estoque screens use for the same values.
            MOVIMENTO = GERAL,
            Pedido = GERAL,
            ORCAMENTO_OU_PEDIDO = GERAL,
            VENDA = GERAL,
            PEDIDO = GERAL,
            TICKET_POS_PAPEL_80X210_PRETO_BRANCO = GERAL,
            Recebimento_Recebivel = Recebiveis,
            TICKET_RECIBO = Recebiveis,
            RECIBO_ASSINATURA = Recebiveis,
            // The names the Gourmet's callers use: a table's bill prints as the ticket.
            Conferencia = GERAL,
            /// <summary>
            /// Resolves through Conferencia to GERAL, which is 0.
            /// </summary>
            TICKET_CONFERENCIA = Conferencia,
            // The names the PDV's callers use
            CONFERENCIA = Conferencia,
            Ticket = GERAL
        }
        
        /// <summary>
        /// Each name of a value carries its description, the text of the layout window's combo.
        /// </summary>
        public enum TIPO_PAGINACAO
        {
            // The names callers also use for these values.
            [Description("Paginado")] Paginado = PAGINADO,
            [Description("Paginado POS")] Paginado_Droid = PosAndPaginado,
            [Description("Contínuo")] BOBINA = CONTINUO,
            // The POS terminal's ticket, of which only the lines are taken.
            [Description("Paginado POS")] ETIQUETA = PosAndPaginado,
            /// <summary>
            /// The base codes are CONTINUO 0, PAGINADO 1 and PosAndPaginado 2. BOBINA maps to 0,
            /// Paginado to 1, and Paginado_Droid and ETIQUETA to 2.
            /// </summary>
            [Description("Contínuo")] CONTINUO = 0,
            [Description("Paginado")] PAGINADO,
            [Description("Paginado POS")] PosAndPaginado
        }

        /// <summary>
        /// Compares with code 0, so any name sharing 0 (PEDIDO, Venda) also counts as a ticket.
        /// </summary>
        public bool isTicket() => this.Tipo.Equals(LayoutImpressao.TIPO.TICKET.toInt());

        public bool isNotTicket() => !this.isTicket();

        public bool isCozinha() => this.Tipo.Equals(LayoutImpressao.TIPO.COZINHA.toInt());

        public bool isNotCozinha() => !this.isCozinha();

        /// <summary>
        /// RECEBIVEL shares code 3, so a layout of that kind also passes.
        /// </summary>
        public bool isRecebiveis() => this.Tipo.Equals(LayoutImpressao.TIPO.RECEBIVEIS.toInt());

        public bool isNotRecebiveis() => !this.isRecebiveis();
    }
    
}
