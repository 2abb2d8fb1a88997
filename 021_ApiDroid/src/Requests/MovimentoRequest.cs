/*
 * Carries every field that any sale-movement operation might need in one flat object: table, order
 * pad, item, add-on, printing, listing and Nfce data. Each operation has a static fill method that
 * sets only the fields it uses. Fields a fill method leaves alone keep their defaults: Guid.Empty,
 * 0, false, DateTime.MinValue or null. The exception is CodProduto, which the constructor sets to
 * an empty string. MacAddress and HostName are inherited from BaseEntity and are filled by the
 * methods that identify the calling device. fillForPrintConferencia also reads the shared
 * ConnectionWSCore.get instance, so its result depends on that state at call time.
 */
using ApiDroid.Util;
using EntityDroid;
using EntityDroid.Util;
using System;

namespace ApiDroid.Requests
{
public class MovimentoRequest : BaseEntity
{
    public Guid IdeMovimento { get; set; }
    public int Sequencia {get; set;}

    /// <summary>
    /// Every fill method that sets IdeMovProd also sets IdeMovimento, so the two always travel
    /// together.
    /// </summary>
    public Guid IdeMovProd { get; set; }

    /// <summary>
    /// Only fillForRemoverAdicional sets this, alongside IdeMovProd and IdeMovimento.
    /// </summary>
    public Guid IdeMovProdAdicional { get; set; }

    public int NumeroMesa { get; set; }
    public Guid IdeVendedor { get; set; }
    public string CodProduto { get; set; }
    /// <summary>
    /// Qtde is decimal, so fractional quantities such as 0.5 pass through fillForAddPrimeiroItem,
    /// fillForAddDemaisItens, fillForRepetirItem and fillForAlterarQtdeProduto. Add-on quantities
    /// use the separate int QtdeAdicional.
    /// </summary>
    public decimal Qtde { get; set; }

    public int QtdePessoasNaMesa { get; set; }
    public int TipoAdicional { get; set; }

    public int QtdeAdicional { get; set; }
    public string ObsAdicional { get; set; }

    public Guid IdeFuncionario { get; set; }
    public int NumeroComanda { get; set; }
    public string ObsItem { get; set; }
    public int NumeroMesaParaAssociar { get; set; }
    public int ModeloDroid { get; set; }
    public Boolean ImpressaoAvulsa { get; set; }
    public Boolean VerificaImpressaoAutomatica { get; set; }
    public Boolean verificaImpressaoAutomaticaAoEntrarEmConferencia { get; set; }

    /// <summary>
    /// These listing filters and paging values are set together only by fillForList, which copies
    /// them from a BuscaVendaParameter.
    /// </summary>
    public DateTime DataInicial { get; set; }
    public DateTime DataFinal { get; set; }
    public int SequenciaInicial { get; set; }
    public int SequenciaFinal { get; set; }
    public int SituacaoNfe { get; set; }
    public int SituacaoMovimento { get; set; }
    public Boolean ApenasUsuarioLogado { get; set; }
    public Guid IdeCliente { get; set; }
    public int Skip { get; set; }
    public int Take { get; set; }
    public int OrderBy { get; set; }
    /// <summary>
    /// Only fillForJuntarMesa sets this.
    /// </summary>
    public int NumeroMesaOrigem { get; set; }
    public long ClienteCodigo { get; set; }
    public Boolean IsContingencia { get; set; }
    public Boolean EnvioAvulso { get; set; }
    public string JustificativaCancelamento { get; set; }
    public decimal ValorEtiqueta { get; set; }

    /// <summary>
    /// CodProduto starts as an empty string rather than null, so fill methods that never set it
    /// still send a non-null product code. No other string field gets this default.
    /// </summary>
    public MovimentoRequest()
    {
        this.CodProduto = string.Empty;
    }

    /// <summary>
    /// The product code is read through adicional.ProdutoAdicional.Codigo, so a null adicional or
    /// ProdutoAdicional throws NullReferenceException before any request exists. The int qtde goes
    /// to QtdeAdicional, which leaves Qtde at 0.
    /// </summary>
    public static MovimentoRequest fillForIncluirAdicional(Guid ideMovimento, Guid ideMovimentoProduto, AdicionalDroid adicional, Guid ideVendedor, int qtde, string obsAdicional, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = ideMovimento,
            IdeMovProd = ideMovimentoProduto,
            CodProduto = adicional.ProdutoAdicional.Codigo,
            IdeVendedor = ideVendedor,
            TipoAdicional = adicional.Tipo,
            QtdeAdicional = qtde,
            ObsAdicional = obsAdicional,
            MacAddress = macAddress,
            HostName = hostName,
            
        };
        return request;
    }

    /// <summary>
    /// This works like fillForIncluirAdicional but carries no type, quantity or note. The code is
    /// read through combinado.Produto, so combinado and its Produto must not be null.
    /// </summary>
    public static MovimentoRequest fillForIncluiCombinado(Guid ideMovimento, Guid ideMovimentoProduto, ClassificacaoMercadologicaWrapperDroid combinado, Guid ideVendedor, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = ideMovimento,
            IdeMovProd = ideMovimentoProduto,
            CodProduto = combinado.Produto.Codigo,
            IdeVendedor = ideVendedor,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// No IdeMovimento is set for the first item. The table number, head count and
    /// NumeroMesaParaAssociar are sent instead. fillForAddDemaisItens targets an existing
    /// IdeMovimento and sends none of these table fields.
    /// </summary>
    public static MovimentoRequest fillForAddPrimeiroItem(int numeroMesa, string codProduto, decimal qtde, decimal valorEtiqueta, int qtdePessoasNaMesa, int numeroMesaParaAssociar, Guid ideVendedor, Guid ideFuncionario, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            NumeroMesa = numeroMesa,
            CodProduto = codProduto,
            IdeVendedor = ideVendedor,
            Qtde = qtde,
            ValorEtiqueta=valorEtiqueta,
            QtdePessoasNaMesa = qtdePessoasNaMesa,
            IdeFuncionario = ideFuncionario,
            MacAddress = macAddress,
            HostName = hostName,
            NumeroMesaParaAssociar = numeroMesaParaAssociar
        };
        return request;
    }

    public static MovimentoRequest fillForAddDemaisItens(Guid ideMovimento, Guid ideVendedor, string codProduto, decimal qtde, decimal valorEtiqueta, Guid ideFuncionario, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = ideMovimento,
            IdeVendedor = ideVendedor,
            CodProduto = codProduto,
            Qtde = qtde,
            ValorEtiqueta=valorEtiqueta,
            IdeFuncionario = ideFuncionario,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// Only the two identifiers are set, with no device fields, unlike most item operations.
    /// </summary>
    public static MovimentoRequest fillForGetMovimentoProduto(Guid ideMovimentoProduto, Guid ideMovimento)
    {
        var request = new MovimentoRequest()
        {
            IdeMovProd = ideMovimentoProduto,
            IdeMovimento = ideMovimento
        };
        return request;
    }

    public static MovimentoRequest fillForCancelarItem(Guid ideMovimento, Guid ideMovProd, Guid ideFuncionario, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = ideMovimento,
            IdeMovProd = ideMovProd,
            IdeFuncionario = ideFuncionario,
            MacAddress = macAddress,
            HostName = hostName
        };

        return request;
    }

    /// <summary>
    /// This is the only fill method that sets IdeMovProdAdicional; it names the movement, the item
    /// and that value together.
    /// </summary>
    public static MovimentoRequest fillForRemoverAdicional(Guid ideMovimento, Guid ideMovProd, Guid ideMovProdAdicional, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = ideMovimento,
            IdeMovProd = ideMovProd,
            IdeMovProdAdicional = ideMovProdAdicional,
            MacAddress = macAddress,
            HostName = hostName
        };

        return request;
    }

    /// <summary>
    /// The code and type arrive as plain values rather than through an AdicionalDroid. No quantity,
    /// note or device fields are set, unlike fillForIncluirAdicional.
    /// </summary>
    public static MovimentoRequest fillForValidIncluirAdicional(
      Guid ideMovimentoProduto, string codProduto, int tipoAdicional, Guid ideMovimento, Guid ideVendedor)
    {
        var request = new MovimentoRequest
        {
            IdeMovProd = ideMovimentoProduto,
            CodProduto = codProduto,
            TipoAdicional = tipoAdicional,
            IdeMovimento = ideMovimento,
            IdeVendedor = ideVendedor
        };

        return request;
    }

    public static MovimentoRequest fillForPrintItemAfterSelecao(Guid ideMovProd, Guid ideFuncionario, Guid ideMovimento)
    {
        var request = new MovimentoRequest
        {
            IdeMovProd = ideMovProd,
            IdeFuncionario = ideFuncionario,
            IdeMovimento = ideMovimento
        };

        return request;
    }

    public static MovimentoRequest fillForPrintItensAfterLeavingMesa(Guid ideMovimento)
    {
        var request = new MovimentoRequest
        {
            IdeMovimento = ideMovimento
        };

        return request;
    }

    /// <summary>
    /// ModeloDroid is read from the shared ConnectionWSCore.get at call time, unlike
    /// fillForImpressaoNfce, which receives it as an argument. The three print flags are copied as
    /// given.
    /// </summary>
    public static MovimentoRequest fillForPrintConferencia(Guid ideMovimento, bool impressaoAvulsa, bool verificaImpressaoAutomatica, bool verificaImpressaoAutomaticaAoEntrarEmConferencia)
    {
        var request = new MovimentoRequest
        {
            IdeMovimento = ideMovimento,
            ImpressaoAvulsa = impressaoAvulsa,
            VerificaImpressaoAutomatica = verificaImpressaoAutomatica,
            verificaImpressaoAutomaticaAoEntrarEmConferencia = verificaImpressaoAutomaticaAoEntrarEmConferencia,
            ModeloDroid = ConnectionWSCore.get.ModeloDroid,
        };

        return request;
    }

    public static MovimentoRequest fillForSetMesaConferencia(int numeroMesa, Guid ideVendedor, string macAddress, string hostName)
    {
        var request = new MovimentoRequest
        {
            NumeroMesa = numeroMesa,
            IdeVendedor = ideVendedor,
            MacAddress = macAddress,
            HostName = hostName
        };

        return request;
    }

    public static MovimentoRequest fillForConnectComandaMesa(int numeroComanda, int numeroMesa)
    {
        var request = new MovimentoRequest
        {
            NumeroComanda = numeroComanda,
            NumeroMesa = numeroMesa
        };

        return request;
    }

    public static MovimentoRequest fillForTotalizaMovimento(Guid ideMovimento)
    {
        var request = new MovimentoRequest
        {
            IdeMovimento = ideMovimento
        };

        return request;
    }

    /// <summary>
    /// Only NumeroComanda is set, so NumeroMesa goes out as 0. fillForConnectComandaMesa sets both
    /// numbers.
    /// </summary>
    public static MovimentoRequest fillForDisconnectComandaMesa(int numeroComanda)
    {
        var request = new MovimentoRequest
        {
            NumeroComanda = numeroComanda
        };

        return request;
    }

    public static MovimentoRequest fillForIncluirObsItem(Guid ideMovimento, Guid movimentoProduto,
                                 string observacao, string macAddress, string hostName)
    {
        var request = new MovimentoRequest
        {
            IdeMovimento = ideMovimento,
            IdeMovProd = movimentoProduto,
            ObsItem = observacao,
            MacAddress = macAddress,
            HostName = hostName
        };

        return request;
    }

    /// <summary>
    /// This looks a movement up by its Sequencia alone, so every Guid field stays Guid.Empty.
    /// </summary>
    public static MovimentoRequest fillForGetMovimentoBySequencia(int sequencia)
    {
        var request = new MovimentoRequest
        {
            Sequencia = sequencia
        };

        return request;
    }

    /// <summary>
    /// This addresses the movement by IdeMovimento. fillForInformarQtdePessoasMesaAndSetConferencia
    /// below addresses it by NumeroMesa and adds the vendor.
    /// </summary>
    public static MovimentoRequest fillForInformarQtdePessoasMesa(Guid ideMovimento, int qtdePessoasNaMesa)
    {
        var request = new MovimentoRequest
        {
            IdeMovimento = ideMovimento,
            QtdePessoasNaMesa = qtdePessoasNaMesa

        };
        return request;
    }

    public static MovimentoRequest fillForInformarQtdePessoasMesaAndSetConferencia(int numeroMesa, int qtdePessoasNaMesa, Guid ideVendedor)
    {
        var request = new MovimentoRequest
        {
            NumeroMesa = numeroMesa,
            QtdePessoasNaMesa = qtdePessoasNaMesa,
            IdeVendedor = ideVendedor
        };
        return request;
    }

    /// <summary>
    /// The destination table goes into NumeroMesa and the origin into NumeroMesaOrigem. For
    /// example, mesaOrigem 5 and mesaDestino 12 send NumeroMesaOrigem 5 and NumeroMesa 12.
    /// </summary>
    public static MovimentoRequest fillForJuntarMesa(int mesaOrigem, int mesaDestino, Guid ideVendedor)
    {
        var request = new MovimentoRequest
        {
            NumeroMesaOrigem = mesaOrigem,
            NumeroMesa = mesaDestino,
            IdeVendedor = ideVendedor
        };
        return request;
    }

    public static MovimentoRequest fillForEfetivarSaida(Guid movimentoIde, Guid funcionarioIde, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = movimentoIde,
            IdeFuncionario = funcionarioIde,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// fillForEfetivarSaida and this method set identical fields, so only the endpoint the request
    /// is sent to tells them apart.
    /// </summary>
    public static MovimentoRequest fillForDesefetivaMovimento(Guid movimentoIde, Guid funcionarioIde, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = movimentoIde,
            IdeFuncionario = funcionarioIde,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// The search filters are copied one to one. SituacaoNfe, SituacaoMovimento and OrderBy go
    /// through toInt to fit the int fields. IdeCliente is read through parameter.Cliente, so a null
    /// parameter or Cliente throws NullReferenceException.
    /// </summary>
    public static MovimentoRequest fillForList(EntityDroid.Parameter.BuscaVendaParameter parameter, Guid funcionarioIde, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeFuncionario = funcionarioIde,
            DataInicial = parameter.DataInicial,
            DataFinal = parameter.DataFinal,
            SequenciaInicial = parameter.SequenciaInicial,
            SequenciaFinal = parameter.SequenciaFinal,
            SituacaoNfe = parameter.SituacaoNfe.toInt(),
            SituacaoMovimento = parameter.SituacaoMovimento.toInt(),
            ApenasUsuarioLogado = parameter.ApenasUsuarioLogado,
            IdeCliente = parameter.Cliente.Ide,
            Skip = parameter.Skip,
            Take = parameter.Take,
            OrderBy = parameter.OrderBy.toInt(),
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// Only the employee and device identifiers are sent; no movement is named.
    /// </summary>
    public static MovimentoRequest fillForVerificaPermissaoDesefetivacao(Guid funcionarioIde, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeFuncionario = funcionarioIde,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    public static MovimentoRequest fillForEnviaNfce(Guid movimentoIde, Guid funcionarioIde, bool isContingencia, bool envioAvulso, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeMovimento = movimentoIde,
            IdeFuncionario = funcionarioIde,
            IsContingencia = isContingencia,
            EnvioAvulso = envioAvulso,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    public static MovimentoRequest fillForImpressaoNfce(Guid movimentoIde, Guid funcionarioIde, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomatica, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeFuncionario = funcionarioIde,
            IdeMovimento = movimentoIde,
            ModeloDroid = modeloDroid,
            ImpressaoAvulsa = impressaoAvulsa,
            VerificaImpressaoAutomatica = verificaImpressaoAutomatica,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// JustificativaCancelamento is passed through untouched, and this object applies no length or
    /// empty check to it.
    /// </summary>
    public static MovimentoRequest fillForCancelaNfce(Guid movimentoIde, Guid funcionarioIde, string justificativaCancelamento, string macAddress, string hostName)
    {
        var request = new MovimentoRequest()
        {
            IdeFuncionario = funcionarioIde,
            IdeMovimento = movimentoIde,
            JustificativaCancelamento = justificativaCancelamento,
            MacAddress = macAddress,
            HostName = hostName
        };
        return request;
    }

    /// <summary>
    /// This sets the same three fields as fillForAlterarQtdeProduto below, so the two requests are
    /// indistinguishable and only their endpoints differ.
    /// </summary>
    public static MovimentoRequest fillForRepetirItem(Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde)
    {
        var request = new MovimentoRequest
        {
            IdeMovProd = ideMovimentoProduto,
            IdeMovimento = ideMovimento,
            Qtde = qtde
        };
        return request;
    }

    public static MovimentoRequest fillForAlterarQtdeProduto(Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde)
    {
        var request = new MovimentoRequest
        {
            IdeMovProd = ideMovimentoProduto,
            IdeMovimento = ideMovimento,
            Qtde = qtde
        };
        return request;
    }
}
}
