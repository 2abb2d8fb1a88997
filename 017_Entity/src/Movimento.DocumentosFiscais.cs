/*
 * Builds and checks the fiscal documents of a movement and derives values from its state.
 * Authorized NF-e movements are added as MDFe cargo entries, and an unloading-city entry is added
 * when no active one matches. Removal only marks entries REMOVIDO. Weight, value and note counts
 * are summed over active note entries. The NFe, NFCe, CFe, MDFe and NFSe records are seeded from
 * Filial settings, and a shared filler stamps branch, owner, emission date and normal emission
 * type. Other members give display strings, totals, discount and recalculation checks, and the
 * parties allowed to download the NF-e XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
      /// <summary>
      /// Checks run in a fixed order and the first failure throws ExceptionFP: the movement must
      /// not be Efetivado, the note must have an Ide, its NF-e must be authorized, it must not
      /// already be linked, and its customer's UF must match the active notes' unloading UF.
      /// </summary>
      private void validAddMDFeMovimento(Movimento mov)
      {
        if (Efetivado)
          throw new ExceptionFP(MOVIMENTO_EFETIVADO);

        if (mov.Ide.isEmpty())
          throw new ExceptionFP("Ide do movimento não existe!");

        if (!mov.Dados_NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
          throw new ExceptionFP("Nota precisa estar autorizada para ser adicionada.");

        // Only non-removed INF_NFE entries for the same Ide count as duplicates, so a note removed
        // earlier can be added again.
        if (MovMDFe.Any((i) => i.MovimentoRelacionado != null && i.MovimentoRelacionado.Ide.Equals(mov.Ide) && i.Tipo.Equals
        (MovimentoMDFe.TIPO.INF_NFE.toInt()) && !i.Status.Equals(Registro.Status.REMOVIDO.toInt())))
          throw new ExceptionFP("Movimento já foi adicionado");

        // Any is false on an empty set, so the first note always passes. The comparison ignores
        // case and accents and uses Cli_For.UF.
        if (MDFeOnlyAtivosNotas.Any((i) => !i.UFDescarregamento.equalsIgnoreCaseAccents(mov.Cli_For.UF)))
          throw new ExceptionFP("Município com UF divergente da UF de descarregamento");
      }

      /// <summary>
      /// Validates first, so nothing is appended on failure. The new INF_NFE entry gets a fresh
      /// Guid, takes its unloading UF and city from the customer's city, its weight from Peso_Bruto
      /// and its value from Total_Final.
      /// </summary>
      public void addMDFeMovimento(Movimento mov)
      {
        validAddMDFeMovimento(mov);

        MovMDFe.Add(new MovimentoMDFe
        {
          Ide = Guid.NewGuid(),
          Movimento__Ide = Ide,
          Tipo = MovimentoMDFe.TIPO.INF_NFE.toInt(),
          MovimentoRelacionado = mov,
          UFDescarregamento =  mov.Cli_For.Cidades.UF,
          CidadeNomeDescarregamento = mov.Cli_For.Cidades.Cidade,

          PesoTotalCarga = mov.Peso_Bruto,
          ValorCarga = mov.Total_Final
        });

        // A city entry is added only when no active CIDADE_DESCARREGAMENTO entry has the same UF
        // and city. For example, two notes for customers in the same city yield one city entry.
        if(!MDFeOnlyAtivos.Any((i) => i.CidadeDescarregamento.UF.equalsIgnoreCaseAccents(mov.Cli_For.Cidades.UF) &&
        i.CidadeDescarregamento.Cidade.equalsIgnoreCaseAccents(mov.Cli_For.Cidades.Cidade) && i.Tipo.Equals(MovimentoMDFe.TIPO.CIDADE_DESCARREGAMENTO.toInt())))
        addMDFeDescarregamento(mov.Cli_For.Cidades);
      }

      /// <summary>
      /// Soft delete: matching entries stay in MovMDFe with Status REMOVIDO. Any unloading-city
      /// entries they created are left as they are.
      /// </summary>
      public void removeMDFeMovimento(List<MovimentoMDFe> lo)
      {

        validRemoveMDFeMovimento();

        var ls = lo.Select((i) => i.Ide).ToList();

        foreach (var obj in lo)
        {
          // Entries are matched by Ide rather than by reference, so each passed entry is expected
          // to have a counterpart in MovMDFe.
          var item = MovMDFe.FirstOrDefault((i) => i.Ide.Equals(obj.Ide));
          item.Status = Registro.Status.REMOVIDO.toInt();
        }
      }

      private void validRemoveMDFeMovimento()
      {
        if (Efetivado)
          throw new ExceptionFP(MOVIMENTO_EFETIVADO);
      }

      /// <summary>
      /// These totals and the count read only MDFeOnlyAtivosNotas, so removed notes drop out of
      /// them; with no notes they give zero.
      /// </summary>
      public decimal getTotalValorCargaMDFe => MDFeOnlyAtivosNotas.Sum((i) => i.ValorCarga);

      public decimal getTotalPesoCargaMDFe => MDFeOnlyAtivosNotas.Sum((i) => i.PesoTotalCarga);

      public int QuantNotasMDFe => MDFeOnlyAtivosNotas.Count();

  public string Veiculo__getNome => Veiculo.getNome;

  public string MDFe__NFe_Situacao => MDFe.NFe_Situacao;

  /// <summary>
  /// With Serie 1 and number 45 this gives "1-45"; a number of zero or less gives an empty string.
  /// </summary>
  public string getStr_MDFe => MDFe__Numero_Nota > 0 ? $"{MDFe__Serie}-{MDFe__Numero_Nota}" : string.Empty;

  /// <summary>
  /// Reads and writes pass straight through to the MDFe record, so MDFe must already be set.
  /// </summary>
  public int MDFe__Numero_Nota
  {
    get => MDFe.Numero_Nota;
    set => MDFe.Numero_Nota = value;
  }

  public int MDFe__Serie
  {
    get => MDFe.Serie;
    set => MDFe.Serie = value;
  }

  public int ProdutosContados { get; set; } = 0;

  public decimal UnidadesContadas { get; set; } = 0;

  /// <summary>
  /// Shared stamp applied after each type-specific initializer. Data_Emissao is the local time of
  /// the call, so refilling moves the date forward.
  /// </summary>
  public void fillDfeDefaultValues(Movimento_NFe Dfe)
  {
   Dfe.Filial =  Filial.Codigo;
   Dfe.Movimento__Ide = Ide;
   Dfe.Data_Emissao = DateTime.Now;
   Dfe.Tipo_Emissao = Movimento_NFe.TIPO_EMISSAO.Normal.toInt();
  }

  /// <summary>
  /// Serie, environment and model come from the Filial NF-e settings, and the document type follows
  /// isEntrada.
  /// </summary>
  public void fillNfeDefaultValues()
  {
   NFe = new Movimento_NFe
   {
    Serie = Filial.NFe_Serie,
    Tipo_Ambiente = Filial.NFe_Ambiente,
    Tipo_Documento = isEntrada() ? Movimento_NFe.TIPO_DOCUMENTO.ENTRADA.toInt() : Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt(),
    Modelo = Filial.NFe_Modelo
   };

   // The first matching operation type wins. Supplier and customer returns both get
   // Devolucao.
   if (isTipoOperacaoDevolucaoFornecedor()) NFe.Finalidade = Movimento_NFe.FINALIDADE.Devolucao.toInt();
   else if (isTipoOperacaoDevolucaoCliente()) NFe.Finalidade = Movimento_NFe.FINALIDADE.Devolucao.toInt();
   else if (isTipoOperacaoNFeComplementarEntrada() || isTipoOperacaoNFeComplementarSaida()) NFe.Finalidade = Movimento_NFe.FINALIDADE.Complementar.toInt();
   else if (isTipoOperacaoNFeAjusteEntrada() || isTipoOperacaoNFeAjusteSaida()) NFe.Finalidade = Movimento_NFe.FINALIDADE.Ajuste.toInt();
   else NFe.Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt();

          fillDfeDefaultValues(NFe);
  }

  public void fillNfceDefaultValues()
  {
   NFCe = new Movimento_NFe
   {
    Serie = Filial.NFCe_Serie,
    Tipo_Ambiente = Filial.NFCe_Ambiente,
    Tipo_Documento = Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt(),
    Modelo = Filial.NFCe_Modelo,
    Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt(),
   };

   fillDfeDefaultValues(NFCe);
  }


  /// <summary>
  /// Unlike the others, CFe takes no series or environment from Filial, and its model is fixed to
  /// CFe.
  /// </summary>
  public void fillCfeDefaultValues()
  {
   CFe = new Movimento_NFe
   {
    Tipo_Documento = Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt(),
    Modelo = Movimento_NFe.MODELO.CFe.toInt(),
    Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt(),
   };

   fillDfeDefaultValues(CFe);
  }


  public void fillMdfeDefaultValues()
  {
   MDFe = new Movimento_NFe
   {
    Serie = Filial.MDFe_Serie,
    Tipo_Ambiente = Filial.MDFe_Ambiente,
    Tipo_Documento = Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt(),
    Modelo = Filial.MDFe_Modelo,
    Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt(),
   };

   fillDfeDefaultValues(MDFe);
  }

  /// <summary>
  /// The environment depends on the login's DebugMode rather than on Filial: homologation under
  /// debug, production otherwise. No series or model is set.
  /// </summary>
  public void fillNfseDefaultValues()
  {
   NFSe = new Movimento_NFe
   {
    Tipo_Ambiente = Entity.Login.get.DebugMode ? Movimento_NFe.AMBIENTE.HOMOLOGACAO.toInt() : Movimento_NFe.AMBIENTE.PRODUCAO.toInt(),
    Tipo_Documento = Movimento_NFe.TIPO_DOCUMENTO.SAIDA.toInt(),
    Finalidade = Movimento_NFe.FINALIDADE.Normal.toInt(),
   };

   fillDfeDefaultValues(NFSe);
  }


  /// <summary>
  /// The Gourmet null check comes first so the flag is never read from null. The result is true
  /// only for a saved, non-effected, non-delivery movement without a table whose gourmet settings
  /// ask for an observation.
  /// </summary>
  public bool gourmetCheckObsPedido() =>
   Entity.Login.get.Gourmet != null &&
   Entity.Login.get.Gourmet.SolicitaObservacaoAoLimparPedido &&
   Movimento_Mesa.Mesa.Ide.isEmpty() &&
   !Efetivado &&
   Ide.isNotEmpty() &&
   isNotDelivery();

  /// <summary>
  /// A pedido is a movement with a Movimento_Mesa record that has no table attached.
  /// </summary>
  public bool isPedido() => Movimento_Mesa.Ide.isNotEmpty() && Movimento_Mesa.Mesa.Ide.isEmpty();

  public bool isNotPedido() => !isPedido();

  public bool hasMovimentoPai() => MovimentoRelacionadoPai__Ide.isNotEmpty();

  /// <summary>
  /// Applies only to sales with a positive minimum and without Liberou_Saida. With a minimum of 100
  /// and Total_Produtos of 80, adding 15 gives 95 &lt; 100 and throws, while adding 20 gives 100
  /// and passes.
  /// </summary>
  public void validPossibilidadeDesconto(decimal valorProdutoAdicionado = 0)
  {
   if (Operacao.Tipo.Equals(Entity.Operacao.TIPO.VENDA.toStringDescription()) &&
       Entity.Login.get.Filial.ValorMinimoDescontoVenda.isGreaterThanZero() &&
       Total_Produtos + valorProdutoAdicionado < Entity.Login.get.Filial.ValorMinimoDescontoVenda &&
    !Liberou_Saida)
    throw new ExceptionFP("Desconto não permitido para movimento de valor inferior ao mínimo.");
  }

  public static List<string> tipoOperacaoVendaOuDevolucao() =>
   new List<string> { Entity.Operacao.TIPO.VENDA.toStringDescription(), Entity.Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription() };

  public static List<string> tipoOperacaoVendaDevolucaoOuCompra() =>
   new List<string> { Entity.Operacao.TIPO.VENDA.toStringDescription(), Entity.Operacao.TIPO.DEVOLUCAO_CLIENTE.toStringDescription(), Entity.Operacao.TIPO.COMPRA.toStringDescription() };

  /// <summary>
  /// Total_Produtos is divided by the summed service quantities: 300 over quantities 2 and 1 gives
  /// 100. With a zero sum, decimal division throws DivideByZeroException.
  /// </summary>
  public decimal getValorUnitarioServico() => Total_Produtos / ServicosOnlyEntradaSaida.Sum((i) => i.Qtde);


  /// <summary>
  /// Sequencia 123 gives "123", or "-123" when it is a cancellation.
  /// </summary>
  public string getCupomToScanntech(bool cancelamento)
  {
   var cupom = Sequencia.ToString();
   return cancelamento ? "-" + cupom : cupom;
  }

  /// <summary>
  /// Clears the general, financial and stock effectivation groups together: flags to false, dates
  /// to Util.Tool's default, user codes to 0, user Ides to Guid.Empty and version/machine fields to
  /// empty. Efetivado_Estoque_Bridge is reset only as a flag.
  /// </summary>
  public void resetAllEfetivadoValues()
  {
   Efetivado
       = Efetivado_Estoque_Bridge
       = EfetivadoFinanceiro
       = EfetivadoEstoque
       = false;

   Efetivado_Data
       = EfetivadoFinanceiroData
       = EfetivadoEstoqueData
       = Util.Tool.getDefaultDateTime();

   Efetivado_Por
       = EfetivadoFinanceiroPor
       = EfetivadoEstoquePor
       = 0;

   Efetivado_Por__Ide
       = Efetivado_Financeiro_Por__Ide
       = Efetivado_Estoque_Por__Ide
       = Guid.Empty;

   Efetivado_Versao
       = Efetivado_Machine_Name
       = Efetivado_Machine_Mac = string.Empty;
  }

  public void setMotivoCancelamentoMovimento(MotivoCancelamento motivo)
  {
   MotivoCancelamento__Ide = motivo.Ide;
   MotivoCancelamento__Codigo = motivo.Codigo;
  }

  public string getSituacaoMovimento => ((SITUACAO_MOVIMENTO)SituacaoMovimento).toStringDescription();

  /// <summary>
  /// Each listed situation maps to an icon file named after its own integer value under the
  /// movimento icons folder. Any unlisted value gives an empty string.
  /// </summary>
  public string getImageSituacaoSource
  {
   get
   {
    if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.PENDENTE.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.PENDENTE.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.AGUARDANDO_PAGAMENTO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.AGUARDANDO_PAGAMENTO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.EMBALADO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.EMBALADO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.PRONTO_PARA_ENTREGA.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.PRONTO_PARA_ENTREGA.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.ENTREGUE.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.ENTREGUE.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.SAIU_PARA_ENTREGA.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.SAIU_PARA_ENTREGA.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.CANCELADO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.CANCELADO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.PRONTO_PARA_EMBALAR.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.PRONTO_PARA_EMBALAR.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.CONFERIDO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.CONFERIDO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.AGUARDANDO_CONFERENCIA.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.AGUARDANDO_CONFERENCIA.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.RECUSADO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.RECUSADO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.FINALIZADO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.FINALIZADO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.INTEGRADO.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.INTEGRADO.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.Conferindo.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.Conferindo.toInt());
    else if (SituacaoMovimento.Equals(SITUACAO_MOVIMENTO.Preparacao.toInt())) return string.Format("/Resources/img/icons/movimento/{0}.png", SITUACAO_MOVIMENTO.Preparacao.toInt());
    else return string.Empty;
   }
  }

  /// <summary>
  /// Only for commission operations: each entry/exit product gets its commission recomputed from
  /// both percentages and its Valor_Final reset to include it. calcTotais must run afterwards so
  /// the movement totals match.
  /// </summary>
  public void resetComissao()
  {
   if (Operacao.Comissao)
   {
    foreach (var item in ProdutosOnlyEntradaSaida)
    {
     item.calcComissao(item.getPercComissaoByProdutoTipo, item.getPercentualComissaoByProdutoTipoVendedor2());
     item.Valor_Final = item.getValorFinalComComissao;
    }

    calcTotais();
   }
  }

  public decimal getTotalLiquidoProdutos() => ProdutosOnlyEntradaSaida.Sum(i => i.Total_Liquido);

  /// <summary>
  /// Age is compared by date only and must exceed the limit strictly: with Data 10 days ago and a
  /// limit of 10, 10 &gt; 10 is false. A limit of zero or less skips the age test.
  /// </summary>
  public bool needsRecalculate(int validadeVenda)
  {
   if (validadeVenda > 0)
    return (DateTime.Now.Date - Data.Date).Days > validadeVenda && validRecalculate();
   else
    return validRecalculate();
  }

  /// <summary>
  /// Recalculation is allowed only while the movement is not Efetivado and no NFCe, NFe or CFe has
  /// an Ide.
  /// </summary>
  private bool validRecalculate() => !Efetivado &&
     NFCe.Ide.isEmpty() &&
     NFe.Ide.isEmpty() &&
     CFe.Ide.isEmpty();

  public string getDescricao => Operacao.Descricao.isEmpty() ? Operacao.Nome : Operacao.Descricao;

  /// <summary>
  /// Without an operation name, a throwaway Operacao built from Tipo_Operacao supplies the type
  /// name.
  /// </summary>
  public string getNomeOperacao => Operacao.Nome.isNotEmpty() ? Operacao.Nome : new Operacao { Tipo = Tipo_Operacao }.getTipo__Nome;

  public string getDataHora => Data.toStringDateTimeOrEmpty();

  public decimal getTotalServicosMenosComissao => TotalServico - getTotalComissaoSoma;

  public decimal getTotalServicoComComissao => TotalComissaoServico + TotalServico;

  public decimal getTotalProdutosMenosServico => Total_Produtos - TotalServico;

  public decimal getTotalProdutosComAcrescimo => Total_Produtos + getTotalAcrescimos;

  public decimal getTotalProdutosMenosServicoMenosComissao => Total_Produtos - TotalServico - getTotalComissaoSoma;

  public decimal getQuantidadeServico => ServicosOnlyEntradaSaida.Sum((i) => i.Qtde);

  /// <summary>
  /// Product quantity is the overall quantity minus the summed service quantities.
  /// </summary>
  public decimal getQuantidadeProdutos => getQtde_Total.toDecimal() - getQuantidadeServico;

  /// <summary>
  /// The stored value is split on commas without trimming, and a new list is returned on each read,
  /// so callers may change it.
  /// </summary>
  public List<string> getAutorizadoDownloadXml => AutorizadoDownloadXmlNfe.isEmpty() ? new List<string>() : AutorizadoDownloadXmlNfe.Split(',').ToList();

  /// <summary>
  /// Adds the accountant's CNPJ and CPF as digits, the carrier's CNPJ when transport is by third
  /// parties, and the branch defaults. Duplicates are not removed.
  /// </summary>
  public List<string> getAllAutorizadoDownloadXmlNfe()
  {
   var ls = getAutorizadoDownloadXml;
   ls.addIfNotEmpty(Filial.CNPJ_Contador.removeCaracteresEspeciais());
   ls.addIfNotEmpty(Filial.CPF_Contador.removeCaracteresEspeciais());
   if (Transp_Por.Equals(TRANSPORTE_POR.TERCEIROS.toStringDescription()) && Transp_CNPJ.isNotEmpty()) ls.addIfNotEmpty(Transp_CNPJ.removeCaracteresEspeciais());
   ls.AddRange(Filial.getAutorizadoDefaultDownloadXmlNfe);

   // Outside RS, entries equal to the customer's or the branch's own CNPJ are dropped; in RS they
   // stay.
   if(Filial.UF.isNotEquals(UF.RS.toStringDescription()))
    ls.RemoveAll(i => i.Equals(Cli_For.CNPJ.removeCaracteresEspeciais()) || i.Equals(Filial.CNPJ.removeCaracteresEspeciais()));

   return ls;
  }

  /// <summary>
  /// Both checks are false when no product controls stock, even though All alone would be true on
  /// an empty set.
  /// </summary>
  public bool isAllEstoqueDesefetivado() => ProdutosOnlyEntradaSaida.Where(i => i.Produto.Controlar_Estoque).Any() && ProdutosOnlyEntradaSaida.Where(i => i.Produto.Controlar_Estoque).All(i => i.Desefetivado_Estoque);

  public bool isAllEstoqueEfetivado() => ProdutosOnlyEntradaSaida.Where(i => i.Produto.Controlar_Estoque).Any() && ProdutosOnlyEntradaSaida.Where(i => i.Produto.Controlar_Estoque).All(i => i.Efetivado_Estoque);

  public bool isShowPrintCarne() => isEfetivadoFinanceiro() && FinanceiroOnlyAtivos.Any(i => i.isParcelado());

  public string getPeossaContato__Nome => PessoaContato.Nome;

  public string getParentesco__Tipo => PessoaContato.Ide.isNotEmpty() ? PessoaContato.getTipoParentesco.ToString() : string.Empty;

  public string getPessoaContato__CPF => PessoaContato.Cnpj;

  public string getPessoaContato__Email => PessoaContato.Email;

  public string getPessoaContato__Telefone => PessoaContato.Telefone;

  public string getPessoaContato__RG => PessoaContato.InscricaoEstadual;

  public bool isConferido => getSituacaoMovimento.Equals(SITUACAO_MOVIMENTO.CONFERIDO.toStringDescription());

  public bool ConferenciaPedidoEfetivado => MovimentoConferenciaPedido__Ide.isNotEmpty();

  public List<Movimento_Produto> listProdutosRelatorioQtdeConferenciaPedido { get; set; }

  public List<Movimento_Produto> listProdutosRelatorioValorConferenciaPedido { get; set; }

  /// <summary>
  /// Falls back to a new empty Movimento_Financeiro, so callers never receive null.
  /// </summary>
  public Movimento_Financeiro getFinanceiroIntermediador() => FinanceiroOnlyAtivos.FirstOrDefault(i => i.AdministradoraCartao.Intermediador && i.AdministradoraCartao.Cli_For.CNPJ.isNotEmpty() && i.AdministradoraCartao.CodigoMarketPlace.isNotEmpty()) ?? new Movimento_Financeiro();

  /// <summary>
  /// This test requires the administrator's Cli_For Ide, not its CNPJ, together with the
  /// intermediary flag and marketplace code.
  /// </summary>
  public bool verificaIntermediador() => FinanceiroOnlyAtivos.Any(i => i.AdministradoraCartao.Intermediador && i.AdministradoraCartao.Cli_For.Ide.isNotEmpty() && i.AdministradoraCartao.CodigoMarketPlace.isNotEmpty());

  public string getIndicadorIntermediador() => verificaIntermediador() ? "1" : "0";

  /// <summary>
  /// The volume tag is needed when any transport volume field is filled or either weight is
  /// positive.
  /// </summary>
  public bool criarTagVolXmlNfe() =>
   (Transp_Qtde.isNotEmpty() ||
    Transp_Especie.isNotEmpty() ||
    Transp_Marca.isNotEmpty() ||
    Transp_Numeracao.isNotEmpty() ||
    Peso_Liquido.isGreaterThanZero())
    || Peso_Bruto.isGreaterThanZero();

  /// <summary>
  /// Only products whose CST or CSOSN without origin is in the monophasic list excluding retained
  /// count toward these sums.
  /// </summary>
  public decimal getTotalQuantidadeTributadaMonofasicoProprio => ProdutosForNFe.Where(i => ClasseImposto.listAllCstMonofasicoExcetoRetido().Contains(i.getCsosnOrCstSemOrigem())).Sum(i => i.getQuantidadeMonofasicoTributavel);

  public decimal getTotalIcmsMonofasicoProprio => ProdutosForNFe.Where(i => ClasseImposto.listAllCstMonofasicoExcetoRetido().Contains(i.getCsosnOrCstSemOrigem())).Sum(i => i.getValorIcmsMonofasico);
 }
}
