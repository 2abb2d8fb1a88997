/*
 * Builds the free-text and display strings a movement needs for printing fiscal documents and for
 * the delivery tile UI, and checks a movement before an electronic fiscal document is sent. The
 * two complementary-information builders append the same fragments in a fixed order: observation,
 * contingency reason, approximate taxes, FCP totals, desonerated ICMS, operation fiscal notes,
 * referenced documents and returned IPI. The delivery color and code getters test status
 * predicates in sequence, so the first match decides. isValidNF hands every model except MDFE to
 * isValid_NFe, which runs its rules in order and throws ExceptionFP at the first one that fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Util.Exceptions;
using Util.Extensions;
using dto = Entity.Enumerators.DfeEnumerators;
using System.Linq.Expressions;
using System.Text.RegularExpressions;


namespace Entity
{
	public partial class Movimento : ICloneable
	{
		#region LayoutDiversos

		/// <summary>
		/// True in exactly the two cases where Informacoes_Complementares appends reference text:
		/// there are active referenced documents, or this is an NF-e that references an NFC-e or
		/// CF-e.
		/// </summary>
		public bool isPrintDocumentoReferenciado() => DocumentosReferenciadosOnlyAtivos.Any() || isNfeComNfceOuCfeReferenciada();

		public string Informacoes_Complementares
		{
			get
			{
				// Each whitespace character becomes one space and runs are not collapsed, so
				// "a\r\nb" becomes "a  b". Observacao must not be null here, because Regex.Replace
				// rejects a null input.
				string strFormat = Regex.Replace(Observacao, @"\s", " ");
				// The contingency reason, built from the emission date, is added only for an NF-e
				// issued under SVC-AN/SVC-RS or FS-DA.
				if (isNfe() && (Dados_NFe.isSVCAnOuSVCRs || Dados_NFe.isTipoEmissaoFSDA))
					strFormat += Movimento_NFe.getMotivoContingenciaInformacaoesComplementares
						(Dados_NFe.Data_Emissao);

				// The tax block appears when any one of the three approximate values is positive.
				// Each percentage comes from calcPercByValor against the same product-only tax
				// base, with 2 passed as its second argument.
				if (Valor_Aprox_Trib.isGreaterThanZero() || ValorAproximadoTributosEstadual.isGreaterThanZero() || ValorAproximadoTributosMunicipal.isGreaterThanZero())
					strFormat += string.Format(" Valor Aprox Tributos Federal R$ {0} ({1}%), Estadual R$ {2}" +
						" ({3}%), Municipal R$ {4} ({5}%) Fonte: IBPT.",
						Valor_Aprox_Trib.ToString("n"),
						Valor_Aprox_Trib.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2),
						ValorAproximadoTributosEstadual.ToString("n"),
						ValorAproximadoTributosEstadual.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2),
						ValorAproximadoTributosMunicipal.ToString("n"),
						ValorAproximadoTributosMunicipal.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2));

				// Each FCP part is added only when its own value is positive, and all three are
				// totalled by getTotalTodosFcp first. For example, FCP 10 and FCPSTRet 5 give
				// "Info fisco: total FCP: … total FCPSTRet: …." The Trim applies to the whole
				// accumulated text, not just this block.
				if (Dados_NFe.isNfe() && getTotalTodosFcp().isGreaterThanZero())
				{
					strFormat += "Info fisco: ";
					if (getValorFcp().isGreaterThanZero())
						strFormat += "total FCP: " + getValorFcp().toCurrencyString() + " ";
					if (vFCPST.isGreaterThanZero())
						strFormat += "total FCPST: " + vFCPST.toCurrencyString() + " ";
					if (vFCPSTRet.isGreaterThanZero())
						strFormat += "total FCPSTRet: " + vFCPSTRet.toCurrencyString() + " ";
					strFormat = strFormat.Trim() + ".";
				}
				if (Dados_NFe.isNfe() && getTotalIcmsDesonProdutosNfe.isGreaterThanZero())
					strFormat += "Total ICMS Desonerado: " + getTotalIcmsDesonProdutosNfe.toCurrencyString() + ".";

				// The operation's fiscal observation is trimmed and joined with one leading space.
				if (getOperacao__ObsFiscais.isNotEmpty()) strFormat += " " + getOperacao__ObsFiscais.Trim();

				// Active referenced documents take precedence, and the NFC-e key is used only when
				// there are none.
				if (DocumentosReferenciadosOnlyAtivos.Any())
					strFormat += DescricaoNotasReferenciadas();
				else if (isNfeComNfceOuCfeReferenciada())
					strFormat += "Chave NF referenciada: " + NFCe.Chave_Acesso + ".";

				if (getTotalIPIDevol.isGreaterThanZero())
					strFormat += "Valor do IPI devolvido: " +
						getTotalIPIDevol.toCurrencyString() + ".";

				// toNFeRemoveEspeciais runs over the fully assembled text, and only then is the
				// result trimmed.
				return strFormat.toNFeRemoveEspeciais().Trim();
			}
        }

        /// <summary>
        /// Lists up to 10 active references that have an access key under one "Chave NF
        /// referenciada:" prefix, then up to 10 without a key as "Nota: number CPF/CNPJ". Every
        /// entry ends with a comma. For example, keys K1 and K2 produce "Chave NF referenciada:
        /// K1,K2,", which the final step shortens to end at K2.
        /// </summary>
        public string DescricaoNotasReferenciadas()
        {
            string strFormat = string.Empty;
            if (DocumentosReferenciadosOnlyAtivos.Where(i => i.ChaveAcesso.isNotEmpty()).Any())
            {
                strFormat += "Chave NF referenciada: ";
                foreach (var v in DocumentosReferenciadosOnlyAtivos.Where(i => i.ChaveAcesso.isNotEmpty()).Take(10))
                    strFormat += v.ChaveAcesso + ",";
            }
            if (DocumentosReferenciadosOnlyAtivos.Where(i => i.ChaveAcesso.isEmpty()).Any())
            {
                foreach (var v in DocumentosReferenciadosOnlyAtivos.Where(i => i.ChaveAcesso.isEmpty()).Take(10))
                    strFormat += string.Format("Nota: {0} {1},", v.Numero, v.getDescricaoCpfCnpj());
            }

            // Cutting the text to one character less than its length removes the comma left after
            // the last entry.
            string strNew = strFormat.formatMaxLenght(strFormat.Length - 1);
            return strNew;
        }

		public int Indice_Informacoes_Complementares { get; set; }

		public bool TotalizaSPED { get; set; }

		/// <summary>
		/// This is the printed variant of Informacoes_Complementares. It keeps the observation's
		/// own line breaks, skips toNFeRemoveEspeciais, adds the tax block only when the federal
		/// value is positive, and appends IRRF data at the end.
		/// </summary>
		public string Informacoes_Complementares_Print
		{
			get
			{
				string strFormat = string.Empty;

                // The observation goes after the third of five leading breaks. The final Trim
                // removes the breaks before it, so the three breaks that follow it survive only
                // when more text comes after them.
                string strW1 = System.Environment.NewLine + string.Empty;
                string strW2 = System.Environment.NewLine + string.Empty;
                string strW3 = System.Environment.NewLine + string.Empty;
                string strW4 = System.Environment.NewLine + string.Empty;
                string strW5 = System.Environment.NewLine + string.Empty;

                if (!string.IsNullOrEmpty(Observacao)) strW3 += Observacao;

				strFormat = strFormat + strW1 + strW2 + strW3 + strW4 + strW5;

				strFormat += System.Environment.NewLine;

				if (isNfe() && (Dados_NFe.isSVCAnOuSVCRs || Dados_NFe.isTipoEmissaoFSDA))
					strFormat += Movimento_NFe.getMotivoContingenciaInformacaoesComplementares(Dados_NFe.Data_Emissao);

				// Unlike the non-printed builder, only the federal value decides here whether the
				// tax block appears.
				if (Valor_Aprox_Trib > 0) strFormat += string.Format(" Valor Aprox Tributos Federal R$ {0} ({1}%), Estadual R$ {2}" +
					" ({3}%), Municipal R$ {4} ({5}%), Fonte: IBPT.", 
					Valor_Aprox_Trib.ToString("n"),
					Valor_Aprox_Trib.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2),
					ValorAproximadoTributosEstadual.ToString("n"),
					ValorAproximadoTributosEstadual.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2),
					ValorAproximadoTributosMunicipal.ToString("n"),
					ValorAproximadoTributosMunicipal.calcPercByValor(getTotalBaseImpostoOnlyProduto(), 2));

				if (Dados_NFe.isNfe() && getTotalTodosFcp().isGreaterThanZero())
				{
					strFormat += Environment.NewLine + "Info fisco: ";
					if (getValorFcp().isGreaterThanZero())
						strFormat += "total FCP: " + getValorFcp().toCurrencyString() + " ";
					if (vFCPST.isGreaterThanZero())
						strFormat += "total FCPST: " + vFCPST.toCurrencyString() + " ";
					if (vFCPSTRet.isGreaterThanZero())
						strFormat += "total FCPSTRet: " + vFCPSTRet.toCurrencyString() + " ";
					strFormat = strFormat.Trim() + ".";
				}
				if (Dados_NFe.isNfe() && getTotalIcmsDesonProdutosNfe.isGreaterThanZero())
					strFormat += "Total ICMS Desonerado: " + getTotalIcmsDesonProdutosNfe.toCurrencyString() + ".";

				if (getOperacao__ObsFiscais.isNotEmpty()) strFormat += " " + getOperacao__ObsFiscais.Trim();

				if (DocumentosReferenciadosOnlyAtivos.Any())
					strFormat += DescricaoNotasReferenciadas();
				else if (isNfeComNfceOuCfeReferenciada())
					strFormat += "Chave NF referenciada: " + NFCe.Chave_Acesso + ".";

				if (getTotalIPIDevol.isGreaterThanZero())
					strFormat += "Valor do IPI devolvido: " +
						getTotalIPIDevol.toCurrencyString() + ".";

				// The IRRF value and rate come straight from getValorIrrf and getPercIrrf, without
				// the currency formatting used for the other amounts.
				if (getTotalIrrf().isGreaterThanZero())
					strFormat += "Valor do IRRF: " + getValorIrrf() + ". Alíquota do IRRF: " + getPercIrrf() + ".";

				return strFormat.Trim();
			}
		}

		/// <summary>
		/// A single space separates the observation from the trimmed operation notes, and only when
		/// both are non-empty.
		/// </summary>
		public string Observacoes_Nota_Print
		{
			get => Observacao + (Observacao.isNotEmpty() && getOperacao__ObsFiscais.Trim().isNotEmpty() ? " " : string.Empty) + getOperacao__ObsFiscais.Trim();
		}

		/// <summary>
		/// Returns text only for purchase-order operations. A Pedido_Filial of 0 marks a grouped
		/// order, described by the branches found on its entry and exit products.
		/// </summary>
		public string getFiliaisPedido()
		{
			if (!this.Operacao.Tipo.Equals(Operacao.TIPO.PEDIDO_DE_COMPRA.toStringDescription()))
				return string.Empty;
			return Pedido_Filial.Equals(0) ? "Pedido agrupado (" + strFiliais(this.ProdutosOnlyEntradaSaida) + ")" : Pedido_Filial.ToString();
		}

		/// <summary>
		/// Joins the branches with ", " and then drops the last two characters. For example,
		/// branches 1 and 3 give "1, 3", and an empty list gives an empty string.
		/// </summary>
		private string strFiliais(List<Movimento_Produto> lo)
		{
			var listFiliais = Extensions.getFiliais_Pedido(lo);

			string filiais = string.Empty;
			foreach (var filial in listFiliais)
			{
				filiais += filial.ToString() + ", ";
			}
			return filiais.Length > 2 ? filiais.Substring(0, filiais.Length - 2) : filiais;
		}

		/// <summary>
		/// Lists the active financial rows of type C or P, in Linha order, as "note-index/count-due
		/// date-value;  ". For example, note 150 with two installments gives "150-1/2-…;
		/// 150-2/2-…;  ". The date and number formats follow the current culture.
		/// </summary>
		public string Fatura
		{
			get
			{
				var strFormat = string.Empty;
				var f = FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals('C'.ToString()) || i.Tipo.Equals('P'.ToString()));
				int c = 0;
				foreach (var fin in f.OrderBy(i => i.Linha))
				{
					c++;
					strFormat += Dados_NFe.Numero_Nota.ToString() + "-" + c.ToString() + "/" +
						f.Count().ToString() + "-" + fin.Vencimento.ToShortDateString() + "-" +
						fin.Valor.ToString("n") + ";  ";
				}
				return strFormat;
			}
		}

		/// <summary>
		/// Only codes 0, 1, 2 and 9 have a label; any other value returns an empty string.
		/// </summary>
		public string getFrete_Tipo
		{
			get
			{
				if (Frete_Tipo == 0) return "0 - Emitente";
				if (Frete_Tipo == 1) return "1 - Destinatário";
				if (Frete_Tipo == 2) return "2 - Terceiros";
				if (Frete_Tipo == 9) return "9 - Sem frete";
				return string.Empty;
            }
        }

		/// <summary>
		/// Only the letters E, D, T and O are mapped, compared case-sensitively; anything else
		/// returns an empty string.
		/// </summary>
		public string getTransp_Por
		{
			get
			{
				if (Transp_Por.Equals("E")) return "Emitente";
				if (Transp_Por.Equals("D")) return "Destinatário";
				if (Transp_Por.Equals("T")) return "Transportadora";
				if (Transp_Por.Equals("O")) return "Outro";
				return string.Empty;
            }
        }

		/// <summary>
		/// The length test runs on the raw value, punctuation included. A formatted CPF such as
		/// "123.456.789-01" has 14 characters, so it is stripped but not padded, while
		/// "12345678901" becomes "00012345678901".
		/// </summary>
		public string getFormatTransp_CNPJ
		{
			get
			{
				if (Transp_CNPJ.Length > 11) return Transp_CNPJ.removeCaracteresEspeciais();
				return Transp_CNPJ.removeCaracteresEspeciais().PadLeft(14, '0');
			}
		}

		/// <summary>
		/// Number, complement and district are appended only when non-empty, each with its own
		/// separator.
		/// </summary>
		public string getTransp_Endereco_Completo
		{
			get
			{
				return Transp_Endereco +
				(Transp_Numero.isNotEmpty() ? ", " + Transp_Numero : string.Empty) +
				(Transp_Complemento.isNotEmpty() ? " " + Transp_Complemento : string.Empty) +
				(Transp_Bairro.isNotEmpty() ? " - " + Transp_Bairro : string.Empty);
			}
		}

		/// <summary>
		/// One-letter status code; the predicates are tested in order and the first true one wins.
		/// </summary>
		public string getDelivery_StatusStr
		{
			get
			{
				if (isPreparacao()) return "R";
				if (isProntoPraEntrega()) return "P";
				if (isSaiuPraEntrega()) return "E";
				if (isBaixado()) return "B";
				return string.Empty;
            }
        }

		public string getDeliveryForegroundColor
		{
			get
			{
				// These four statuses get white text. Awaiting confirmation gets yellow, the
				// cancellation states get dark red, and everything else gets black.
				var listTextWhite = new List<int>()
				{
					Movimento_Delivery_Status.DELIVERY_STATUS.PRONTO_PARA_ENTREGA.toInt(),
					Movimento_Delivery_Status.DELIVERY_STATUS.AGUARDANDO_RETIRADA.toInt(),
					Movimento_Delivery_Status.DELIVERY_STATUS.BAIXA.toInt(),
					Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt()
				};

				if (listTextWhite.Contains(this.Delivery_Status)) return "White";

				if (this.isAguardandoConfirmacao())
					return "#f9d61c";

				if (this.isAguardandoCancelamento() || this.isSolicitandoCancelamento())
					return "#a81e00";

				return "Black";
			}
		}

		public string getDeliveryBackgroundColor
		{
			get
			{
				// The first matching status decides the background, and a movement that matches
				// none falls back to dark blue.
				if (isPreparacao()) return "White";
				if (this.isProntoPraEntrega() || this.isAguardandoRetirada()) return "#34c84a";
				if (this.isSaiuPraEntrega()) return "#f9d61c";
				if (this.isCancelado()) return "#fc605c";
				if (this.isAguardandoCancelamento() || this.isSolicitandoCancelamento()) return "#ff9780";
				if (this.isAguardandoEntregador()) return "#FF8C00 ";

				if (this.isAguardandoAlteracaoEndereco()) return "#90A4AE";
				if (this.isAguardandoCancelamentoEntregador()) return "#0073FF";
                
				return "#1b4478";
			}
		}

		public string getDeliveryDotColor
		{
			get
			{
				// A movement in preparation gets a white dot in the dark theme and a black dot
				// otherwise, so the dot stays visible on either background.
				if (this.isPreparacao()) return Login.get.User.Theme.Equals(Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark.toInt()) ? "White" : "Black";
				if (this.isProntoPraEntrega() || this.isAguardandoRetirada()) return "#34c84a";
				if (this.isSaiuPraEntrega()) return "#f9d61c";
				if (this.isCancelado()) return "#fc605c";
				if (this.isAguardandoCancelamento() || this.isSolicitandoCancelamento()) return "#a81e00";
				return "#1b4478";
			}
		}

		public string getDeliveryDotColorGourmet
		{
			get
			{
				// Same mapping as getDeliveryDotColor, except that preparation is always black
				// whatever the user's theme.
				if (this.isPreparacao()) return "Black";
				if (this.isProntoPraEntrega() || this.isAguardandoRetirada()) return "#34c84a";
				if (this.isSaiuPraEntrega()) return "#f9d61c";
				if (this.isCancelado()) return "#fc605c";
				if (this.isAguardandoCancelamento() || this.isSolicitandoCancelamento()) return "#a81e00";
				return "#1b4478";
			}
		}

		public bool ShowRecebimentosOnTileDelivery { get; set; }

		/// <summary>
		/// Visibility is returned as a string for binding. Showing receipts also raises the tile
		/// height from 175 to 215.
		/// </summary>
		public string getVisibilityRecebimentosOnTileDelivery => ShowRecebimentosOnTileDelivery ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
		public double getDeliveryTileHeight => ShowRecebimentosOnTileDelivery ? 215 : 175;

		public bool SelectedForDelivery { get; set; }

		/// <summary>
		/// Icons take the status dot color only in the dark theme; otherwise they are black.
		/// </summary>
		public string getDeliveryIconsColor => Login.get.User.Theme.Equals(Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators.ThemeFuncionario.Dark.toInt()) ? this.getDeliveryDotColor : "Black";

		/// <summary>
		/// A selected tile uses fixed colors in place of the user's theme colors.
		/// </summary>
		public string getDeliveryTileBackground => SelectedForDelivery ? "#1b4479" : Login.get.User.getTileBackgroundColor;
		public string getDeliveryTileForeground => SelectedForDelivery ? "#FFFFFF" : Login.get.User.getTileForegroundColor;
		public string getDeliveryTileOnlyWhiteBackground => SelectedForDelivery ? "#1b4479" : "#FFFFFF";
		public string getDeliveryTileOnlyWhiteForeground => SelectedForDelivery ? "#FFFFFF" : "#4e4d4d";
		public string getDeliveryTileBorderBrush => Login.get.User.getBorderBrushColorLinha;

		/// <summary>
		/// Each integration is recognized only by whether its id or order number is filled in.
		/// </summary>
		public bool isIfood() => IdIfood.isNotEmpty();
		public bool isCcmPedido() => NroPedidoCcm.isNotZero();
		public bool isTelriBex() => NroPedidoTelriBex.isNotZero();
		public bool isDeliveryIfood() => Delivery.IdIfoodSolicitacaoEntregador.isNotEmpty();
		public bool isNotDeliveryIfood() => !isDeliveryIfood();
		public bool isNotIfood() => !isIfood();
		/// <summary>
		/// An order counts as non-integrated only when it has no iFood id, no CCM or TelriBex
		/// number, and zero Mercos and NuvemShop ids.
		/// </summary>
		public bool isNotIntegracao() => isNotIfood() && !isCcmPedido() && !isTelriBex() && IdMercos.isZero() && IdNuvemShop.isZero();

        /// <summary>
        /// The status dot is hidden for iFood, CCM and TelriBex orders, which show their own icon
        /// instead.
        /// </summary>
        public string isDeliveryDotVisible => !(isIfood() || isCcmPedido() || isTelriBex()) ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
		/// <summary>
		/// Each icon is visible only for its own integration, the counterpart of
		/// isDeliveryDotVisible.
		/// </summary>
		public string isIfoodIconVisible => isIfood() ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
		public string isCcmIconVisible => isCcmPedido() ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
		public string isTelriBexIconVisible => isTelriBex() ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
		/// <summary>
		/// Delivery_Status is cast to the enum, so a value with no matching member still goes
		/// through toStringDescription.
		/// </summary>
		public string getDeliveryDescription => ((Movimento_Delivery_Status.DELIVERY_STATUS)this.Delivery_Status).toStringDescription();

		#endregion LayoutDiversos

		#region Logica

		public bool isValidEfetivarDelivery() => !isNotValidEfetivarDelivery();
		/// <summary>
		/// A movement that is not yet effected is invalid while received plus exchange minus change
		/// is below the final total. For example, a total of 100 with 120 received, 0 exchange and
		/// 20 change nets exactly 100, which passes.
		/// </summary>
		public bool isNotValidEfetivarDelivery() => !Efetivado && (Recebido_Total + getTroca__Total_Final - Recebido_Troco) < Total_Final;

		/// <summary>
		/// MDFE skips all the checks in isValid_NFe.
		/// </summary>
		public void isValidNF()
		{
			if (setTipo_NFe_Emissao != Movimento_NFe.MODELO.MDFE) isValid_NFe();
		}

		public void isValid_NFe()
		{
			if (Ide.Equals(Guid.Empty)) throw new ExceptionFP("Movimento não localizado");
			if (Desefetivado) throw new ExceptionFP("Movimento desefetivado, não é permitido enviar a nota");

			///Liberar Movimento
			if (Login.get.BridgeOn)
			{
				// With the bridge on, a release state of 2 requires running on the bridge server
				// and a state of 1 requires bridge mode on the station.
				if (Liberar_Movimento != 0)
				{
					if (Liberar_Movimento.Equals(2) && !Login.get.BridgeServer)
						throw new ExceptionFP("Necessário cancelar a liberação no servidor para poder enviar a nota");
					if (Liberar_Movimento.Equals(1) && !Login.get.ModoBridge)
						throw new ExceptionFP("Necessário liberar o movimento na estação para poder enviar a nota");
				}
			}

			///Valid Tipo Nota	
			if ((setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFCe) && !Operacao.CupomFiscal) ||
				(setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFe) && !Operacao.Nota) ||
				(setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.CFe) && !Operacao.PermiteEmitirCfe) ||
				(setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFSe) && !Operacao.PermiteEmitirNFSe))
				throw new ExceptionFP("Operação não permite a emissão de " + Dados_NFe.getModelo.toStringDescription());

			if (Dados_NFe == null)
				throw new ExceptionFP("Não foi definido o tipo de emissão da NF");

			// Type 'P' marks an entry movement, and entries cannot be sent as NFC-e.
			if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe && Tipo.Equals('P'.ToString()))
				throw new ExceptionFP("Não é permitido enviar NFC-e de Operações de Entrada.");

			// Situations A, C and I (authorized, cancelled, voided) each block sending again.
			if (Dados_NFe.NFe_Situacao.Equals('A'.ToString()))
				throw new ExceptionFP("Nota Eletrônica já foi autorizada, não é possível enviar novamente.");

			if (Dados_NFe.NFe_Situacao.Equals('C'.ToString()))
				throw new ExceptionFP("Nota Eletrônica cancelada, não é possível enviar novamente");

			if (Dados_NFe.NFe_Situacao.Equals('I'.ToString()))
				throw new ExceptionFP("Nota Eletrônica está inutilizada, não é possível enviar");

			//Operação Tipo Venda
			if (this.Operacao.Tipo.Equals(Operacao.TIPO.VENDA.toStringDescription()) && !this.Operacao.Emitir_NF_Sem_Receb && !Efetivado)
				throw new ExceptionFP("Saída não efetivada, para enviar a NF deve estar recebida");

			// Any operation that is not a return, other entry or exit, complementary note or
			// adjustment needs financial processing, unless the operation allows issuing without
			// receipt.
			if (!isDevolucaoFornecedor() && !isDevolucaoCliente() && !isOutrasSaidas() && !isOutrasEntradas() && !this.Operacao.isNFeComplementarEntrada() && !this.Operacao.isNFeComplementarSaida() && !this.Operacao.isNfeAjusteEntrada() && !this.Operacao.isNfeAjusteSaida())
			{
				if ((!this.Operacao.Financeiro || !EfetivadoFinanceiro) && !this.Operacao.Emitir_NF_Sem_Receb)
					throw new ExceptionFP("Não é permitido enviar nota para operações sem Financeiro, exceto devoluções.");
			}

			// The home-delivery presence indicator is passed on, so the customer validation can
			// apply rules specific to that case.
			if (nfeExigeDestinatario())
				this.Cli_For.isValid_NFe("cliente", setTipo_NFe_Emissao, getInd_Presencial.Equals(Enumerators.DfeEnumerators.IndicadorPresencaEnumerator.EntregaDomicilio.toInt()));

			// NFC-e needs a configured printer (not required under sync bridge), the branch token
			// and sequential code, and no CF-e already sent or authorized for this movement.
			if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.NFCe)
			{
				if (!Login.get.IsSyncBridge && Impressoras.printNFCe.isEmpty())
					throw new ExceptionFP("Configure uma impressora para impressão da NFC-e");
				if (this.Filial.NFCe_Token == null || this.Filial.NFCe_Token == string.Empty)
					throw new ExceptionFP("Informe um Token no cadastro de Filial para emissão da NFC-e");
				if (this.Filial.NFCe_Cod_Seq == 0)
					throw new ExceptionFP("Informe o Código Sequencial no cadastro de Filial para emissão da NFC-e");
				if (CFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) || CFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()) || CFe.Ide.isNotEmpty())
					throw new ExceptionFP("Já foi enviada uma CFe deste movimento");
			}
			else if (setTipo_NFe_Emissao == Movimento_NFe.MODELO.CFe)
			{
				if (!Login.get.IsSyncBridge && Impressoras.printCfe.isEmpty())
					throw new ExceptionFP("Configure uma impressora para impressão da CF-e");
				// CF-e is restricted to the "VND" operation type.
				if (!Operacao.Tipo.Equals("VND"))
					throw new ExceptionFP("Não é permitido enviar CF-e para operações que não sejam de Venda");
				if (NFCe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) || NFCe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()) || NFCe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.PENDENTE.toStringDescription()) || NFCe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CONTINGENCIA.toStringDescription()))
					throw new ExceptionFP("Já foi emitida uma NFCe deste movimento");
			}
			else if (setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFSe))
			{
				// NFS-e accepts only service items, needs at least one, and requires them all to
				// share the same tax class, CNAE and ISS taxation code.
				if (this.ProdutosOnlyEntradaSaida.Where(i => !i.Produto.Tipo.Equals(Produto.TIPO.SERVICO.toStringDescription())).Any())
					throw new ExceptionFP("Não é possível enviar uma NFS-e com produtos informados.");

				if (ServicosOnlyEntradaSaida.isEmpty())
					throw new ExceptionFP("Não é possível enviar uma NFS-e sem serviços informados.");

				if (this.ServicosOnlyEntradaSaida.GroupBy(i => i.Produto.ClasseImposto__Ide).Count() > 1 ||
					this.ServicosOnlyEntradaSaida.GroupBy(i => i.Produto.IssCnae).Count() > 1 ||
					this.ServicosOnlyEntradaSaida.GroupBy(i => i.Produto.IssCodTributacao).Count() > 1)
					throw new ExceptionFP("Não é possível enviar uma NFS-e com produtos de tribuitações diferentes.");
			}

			this.validTransportadoraNfe();

			if (ProdutosForNFe.isEmpty()) throw new ExceptionFP("Operação não possui itens adicionados");

			decimal valorFreteTotalProduto = new decimal();

			// Each item must have a tax class, a non-zero quantity and an NCM. When freight type 1
			// is set, the item freights are summed for the check below.
			foreach (Movimento_Produto prod in ProdutosOnlyEntradaSaida)
			{
				if (prod.Produto.ClasseImposto.Ide.isEmpty()) throw new ExceptionFP("Item " + prod.Linha.ToString() + " não possui classe de imposto configurada");
				if (prod.Qtde == 0) throw new ExceptionFP("Item " + prod.Linha.ToString() + " não possui quantidade.");
				if (prod.Produto.NCM == null || prod.Produto.NCM.Equals(string.Empty)) throw new ExceptionFP("Item " + prod.Linha.ToString() + " não possui NCM configurado.");
				if (Frete_Tipo == 1) valorFreteTotalProduto += prod.Valor_Frete;
			}

			// For example, items with freight 5 and 5 pass only when the note freight is exactly
			// 10.
			if (Frete_Tipo == 1)
				if (valorFreteTotalProduto != Valor_Frete) throw new ExceptionFP("A soma de frete dos produtos não confere com o total de frete da nota");

			// The "DEF" operation type requires at least one active referenced document.
			if (this.Operacao.Tipo.Equals("DEF"))
				if (!DocumentosReferenciadosOnlyAtivos.Any()) throw new ExceptionFP("Nota Fiscal de Devolução deve ter documento referenciado");

			// The UF is tested with a substring search on this comma-separated list. A
			// state-exempt destination in one of these states is accepted only if some product
			// carries ICMS ST.
			string sefazIdentificacaoDestinatarioIsento = "AM, BA, CE, GO, MG, MS, MT, PE, RN, SE, SP";
			if (sefazIdentificacaoDestinatarioIsento.Contains(this.Cli_For.UF) &&
					this.Cli_For.Tipo_IE.Equals(dto.TipoIe.ISENTO.toStringDescription()))
			{
				if (!this.Produtos.Exists(i => i.Valor_ICMS_ST > 0))
					throw new ExceptionFP("Rejeição 805 - A SEFAZ do destinatário não permite Contribuinte Isento de Inscrição Estadual");
			}
		}

		public void validTransportadoraNfe()
		{
			// A vehicle plate without its UF is rejected.
			if (Transp_Placa.isNotEmpty() && Transp_Placa_UF.isEmpty())
				throw new ExceptionFP("Informe a UF da placa no frete");
		}

		/// <summary>
		/// Concatenates "6", the series and the note number with no padding; series 1 and note 123
		/// give "61123".
		/// </summary>
		public string genLoteNF()
		{
			string s = string.Format("6{0}{1}", Dados_NFe.Serie, Dados_NFe.Numero_Nota);
			return s;
		}

		#endregion Logica
	}
}
