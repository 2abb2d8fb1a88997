/*
 * Turns the properties of a MovimentoRequest into query parameters for the movimento calls. Each
 * static method takes the URI being built as a StringBuilder and the entity typed as
 * ModelBaseDroid. It casts the entity with as and passes key and text pairs to Api.addUriParameter
 * in the order written. The methods share no state and differ only in which properties they send
 * and under which keys. Quantity and tag value are written with the invariant culture, and the two
 * list dates with toStringDataWithoutDivisorDroid. Every other value uses plain ToString.
 */
using ApiDroid.Requests;
using EntityDroid;
using EntityDroid.Util;
using System.Globalization;
using System.Text;

namespace ApiDroid.Providers.Parameters
{
    public class MovimentoProviderParameter
    {
        /// <summary>
        /// Looks up by table: numeroMesa is the only parameter sent.
        /// </summary>
        public static void addGetMovimentoByMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            // The as cast yields null for any entity that is not a MovimentoRequest, and the next
            // property read then throws NullReferenceException. The same holds in every method of
            // this class.
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
        }

        /// <summary>
        /// Identifies the movimento by ideMovimento alone, with no table or device data.
        /// </summary>
        public static void addGetMovimentoByIdeParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        /// <summary>
        /// The first item is keyed by numeroMesa rather than ideMovimento. It also carries the
        /// people count and a table to associate, which the later-item call does not send.
        /// </summary>
        public static void addLancaPrimeiroItemParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "codProduto", request.CodProduto.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
            // Quantity and tag value use the invariant culture, so a decimal is sent with a dot,
            // for example 1.5, whatever the device locale.
            Api.addUriParameter(requestUri, "qtde", request.Qtde.ToString(CultureInfo.InvariantCulture));
            Api.addUriParameter(requestUri, "valorEtiqueta", request.ValorEtiqueta.ToString(CultureInfo.InvariantCulture));
            Api.addUriParameter(requestUri, "qtdePessoasNaMesa", request.QtdePessoasNaMesa.ToString());
            // numeroMesaParaAssociar is always appended, so whatever the property holds, such as
            // 0, goes out as text.
            Api.addUriParameter(requestUri, "numeroMesaParaAssociar", request.NumeroMesaParaAssociar.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            // Many calls in this class send this macAddress and hostName pair after their own
            // keys.
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Later items name the existing movimento by ideMovimento. The table, people-count and
        /// association keys of the first-item call are therefore left out.
        /// </summary>
        public static void addLancaDemaisItensParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
            Api.addUriParameter(requestUri, "codProduto", request.CodProduto.ToString());
            Api.addUriParameter(requestUri, "qtde", request.Qtde.ToString(CultureInfo.InvariantCulture));
            Api.addUriParameter(requestUri, "valorEtiqueta", request.ValorEtiqueta.ToString(CultureInfo.InvariantCulture));
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Identifies one item line by the key ideMovimentoProduto, filled from IdeMovProd,
        /// together with its movimento.
        /// </summary>
        public static void addGetMovimentoProdutoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        /// <summary>
        /// Uses the same two ids as the item lookup plus tipoAdicional. Unlike the include call, it
        /// carries no product, seller, quantity or note.
        /// </summary>
        public static void addValidIncluirAdicionalParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "tipoAdicional", request.TipoAdicional.ToString());
        }

        /// <summary>
        /// Carries the whole adicional: target item, product, seller, type, quantity and free-text
        /// note, followed by the device pair. QtdeAdicional goes through plain ToString, not the
        /// invariant culture used for qtde.
        /// </summary>
        public static void addIncluirAdicionalParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "codProduto", request.CodProduto.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
            Api.addUriParameter(requestUri, "tipoAdicional", request.TipoAdicional.ToString());
            Api.addUriParameter(requestUri, "qtdeAdicional", request.QtdeAdicional.ToString());
            Api.addUriParameter(requestUri, "obsAdicional", request.ObsAdicional.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Like the adicional call but without type, quantity or note: only movimento, item line,
        /// product, seller and the device pair.
        /// </summary>
        public static void addIncluirCombinadoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "codProduto", request.CodProduto.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Sends the employee id with the movimento and item ids. No reason text is part of this
        /// request.
        /// </summary>
        public static void addCancelarItemParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Needs three ids, from the movimento down to the adicional line ideMovProdAdicional, so
        /// the target is always an exact line rather than a product code.
        /// </summary>
        public static void addRemoverAdicionalParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideMovProdAdicional", request.IdeMovProdAdicional.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// The note text goes in obsItem, alongside the two ids and the device pair.
        /// </summary>
        public static void addIncluirObsItemParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "obsItem", request.ObsItem.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Uses the same item and movimento ids as the other item calls, but adds ideFuncionario
        /// and sends no device pair.
        /// </summary>
        public static void addPrintItemAfterSelecaoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        /// <summary>
        /// Only ideMovimento is sent, as in the totalize and print-summary calls.
        /// </summary>
        public static void addPrintItensAfterLeavingMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        /// <summary>
        /// Keyed by table number and seller rather than by movimento id, followed by the device
        /// pair.
        /// </summary>
        public static void addSetMesaConferenciaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        public static void addTotalizaMovimentoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        /// <summary>
        /// Both numbers are needed here, while the disconnect call below sends only numeroComanda.
        /// </summary>
        public static void addConnectComandaMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroComanda", request.NumeroComanda.ToString());
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
        }

        public static void addDisconnectComandaMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroComanda", request.NumeroComanda.ToString());
        }

        /// <summary>
        /// Uses the same table and seller keys as setting conferência, but without the device pair.
        /// </summary>
        public static void addCancelaConferenciaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
        }

        /// <summary>
        /// Looks up by sequencia rather than by id or table.
        /// </summary>
        public static void addGetMovimentoBySequencia(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "sequencia", request.Sequencia.ToString());
        }

        /// <summary>
        /// Sets the people count for a known movimento id. The variant below addresses the table by
        /// numeroMesa instead and also sends ideVendedor.
        /// </summary>
        public static void addInformarQtdePessoasNaMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "qtdePessoasNaMesa", request.QtdePessoasNaMesa.ToString());
        }

        public static void addInformarQtdePessoasNaMesaAndSetConferenciaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "qtdePessoasNaMesa", request.QtdePessoasNaMesa.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
        }

        /// <summary>
        /// Sends four flags besides the id. If ImpressaoAvulsa and the others are bool, ToString
        /// sends them as True or False with a capital letter.
        /// </summary>
        public static void addPrintConferenciaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "impressaoAvulsa", request.ImpressaoAvulsa.ToString());
            Api.addUriParameter(requestUri, "modeloDroid", request.ModeloDroid.ToString());
            Api.addUriParameter(requestUri, "verificaImpressaoAutomatica", request.VerificaImpressaoAutomatica.ToString());
            // The value comes from verificaImpressaoAutomaticaAoEntrarEmConferencia, the one
            // property here whose name starts in lowercase.
            Api.addUriParameter(requestUri, "verificaImpressaoAutomaticaAoEntrarEmConferencia", request.verificaImpressaoAutomaticaAoEntrarEmConferencia.ToString());
        }

        /// <summary>
        /// Needs both numeroMesaOrigem and numeroMesa, plus the seller.
        /// </summary>
        public static void addJuntarMesaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "numeroMesaOrigem", request.NumeroMesaOrigem.ToString());
            Api.addUriParameter(requestUri, "numeroMesa", request.NumeroMesa.ToString());
            Api.addUriParameter(requestUri, "ideVendedor", request.IdeVendedor.ToString());
        }

        /// <summary>
        /// Sends the same keys in the same order as addDesefetivaMovimentoParameters: id, employee
        /// and the device pair.
        /// </summary>
        public static void addEfetivaSaidaParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        public static void addDesefetivaMovimentoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        public static void addPrintResumoStonePosParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
        }

        /// <summary>
        /// Unlike the NFC-e print call, this adds isContingencia and envioAvulso, appended after
        /// the device pair.
        /// </summary>
        public static void addEnviaNfce(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;

            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
            Api.addUriParameter(requestUri, "isContingencia", request.IsContingencia.ToString());
            Api.addUriParameter(requestUri, "envioAvulso", request.EnvioAvulso.ToString());
        }

        /// <summary>
        /// Sends id, employee, model, the device pair and two print flags. It omits the
        /// conferência-entry flag that the print-conferência call sends.
        /// </summary>
        public static void addImprimeNfce(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;

            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "modeloDroid", request.ModeloDroid.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
            Api.addUriParameter(requestUri, "impressaoAvulsa", request.ImpressaoAvulsa.ToString());
            Api.addUriParameter(requestUri, "verificaImpressaoAutomatica", request.VerificaImpressaoAutomatica.ToString());
        }

        /// <summary>
        /// Filters for the movimento list: employee, client, sequence range, date range and two
        /// situations. These are followed by paging through skip, take and orderBy, then the device
        /// pair.
        /// </summary>
        public static void addListParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "ideCliente", request.IdeCliente.ToString());
            Api.addUriParameter(requestUri, "sequenciaInicial", request.SequenciaInicial.ToString());
            // This key is written sequenciafinal, all lowercase unlike sequenciaInicial, and it is
            // sent exactly as spelled here.
            Api.addUriParameter(requestUri, "sequenciafinal", request.SequenciaFinal.ToString());
            // Dates go through toStringDataWithoutDivisorDroid, so their text format is set by
            // that helper and not by the current culture.
            Api.addUriParameter(requestUri, "dataInicial", request.DataInicial.toStringDataWithoutDivisorDroid());
            Api.addUriParameter(requestUri, "dataFinal", request.DataFinal.toStringDataWithoutDivisorDroid());
            Api.addUriParameter(requestUri, "situacaoNfe", request.SituacaoNfe.ToString());
            Api.addUriParameter(requestUri, "situacaoMovimento", request.SituacaoMovimento.ToString());
            Api.addUriParameter(requestUri, "apenasUsuarioLogado", request.ApenasUsuarioLogado.ToString());
            Api.addUriParameter(requestUri, "skip", request.Skip.ToString());
            Api.addUriParameter(requestUri, "take", request.Take.ToString());
            Api.addUriParameter(requestUri, "orderBy", request.OrderBy.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Needs no movimento id, only the employee and the device pair.
        /// </summary>
        public static void addVerificaPermissaoDesefetivacaoParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// JustificativaCancelamento is sent as text between the employee id and the device pair.
        /// </summary>
        public static void addCancelaNfceParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;

            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "ideFuncionario", request.IdeFuncionario.ToString());
            Api.addUriParameter(requestUri, "justificativaCancelamento", request.JustificativaCancelamento.ToString());
            Api.addUriParameter(requestUri, "macAddress", request.MacAddress.ToString());
            Api.addUriParameter(requestUri, "hostName", request.HostName.ToString());
        }

        /// <summary>
        /// Sends the item line, the movimento and qtde, without the seller or device pair that
        /// other item calls carry.
        /// </summary>
        public static void addRepetirItemParameters(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "qtde", request.Qtde.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Same parameters as repeating an item.
        /// </summary>
        public static void addAlterarQtdeProduto(StringBuilder requestUri, ModelBaseDroid entity)
        {
            MovimentoRequest request = entity as MovimentoRequest;
            Api.addUriParameter(requestUri, "ideMovimentoProduto", request.IdeMovProd.ToString());
            Api.addUriParameter(requestUri, "ideMovimento", request.IdeMovimento.ToString());
            Api.addUriParameter(requestUri, "qtde", request.Qtde.ToString(CultureInfo.InvariantCulture));
        }
    }
}
