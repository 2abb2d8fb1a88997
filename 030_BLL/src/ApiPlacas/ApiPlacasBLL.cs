/*
 * Looks up vehicle data for a licence plate through an external web service and copies single
 * values from the result into DevExpress text editors. GetDadosPlaca checks the plate with
 * isValid, sends one GET request and turns the JSON reply into an ApiPlacasViewModel, or throws
 * ExceptionFP. setValorCampoApiPlacas then takes that model and a field configuration, and writes
 * the one value the configuration selects into a TextEdit. The class keeps no state, so each call
 * stands alone.
 */
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators;
using Entity.Models.View.ApiPlacasViewModels;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using Util.Exceptions;
using Util.Extensions;
using ApiPlacasEnumerators = Entity.Enumerators.ApiPlacasEnumerators;

namespace BLL.ApiPlacas
{
    /// <summary>
    /// Static helpers only. The caller first fetches a result with GetDadosPlaca, then calls
    /// setValorCampoApiPlacas once per configured editor with that same result.
    /// </summary>
    public class ApiPlacasBLL
    {
        /// <summary>
        /// Returns the parsed model only when the HTTP status is a success, the body deserializes
        /// to an object, and the service's own message reports no error. Each other outcome ends in
        /// an exception.
        /// </summary>
        public static Entity.Models.View.ApiPlacasViewModels.ApiPlacasViewModel GetDadosPlaca(string placa, string token)
        {
            try
            {
                // Stops an empty plate before any request is built, so the plate is known to be
                // non-empty when the URL below is made.
                isValid(placa);

                // The client is disposed when this block ends, so a new connection is set up for
                // each lookup.
                using (var client = new HttpClient())
                {
                    // The plate is trimmed and upper-cased, and the token becomes the last path
                    // segment. For example, " abc1234 " with token T gives
                    // ".../consulta/ABC1234/T".
                    string url = $"https://wdapi2.com.br/consulta/{placa.Trim().ToUpper()}/{token}";
                    // .Result waits on the calling thread until the response arrives. Transport
                    // failures then come out wrapped in an AggregateException rather than as the
                    // inner exception.
                    var response = client.GetAsync(url).Result;

                    // The body is read before the status check but only used on the success
                    // branch. On failure it is dropped and only the reason phrase is reported.
                    var jsonString = response.Content.ReadAsStringAsync().Result;

                    if (response.IsSuccessStatusCode)
                    {
                        // Unknown JSON properties are ignored by default, and properties missing
                        // from the reply stay null in the model. setValorCampoApiPlacas relies on
                        // this when it turns null into an empty string.
                        var dados = JsonConvert.DeserializeObject<ApiPlacasViewModel>(jsonString);

                        // A body such as the JSON literal null deserializes to null, so it is
                        // caught here instead of being returned.
                        if (dados == null)
                            throw new ExceptionFP("Erro ao processar os dados da API.");

                        // A success status alone is not enough. If mensagemRetorno has text other
                        // than "Sem erros.", that text becomes the exception message. An empty or
                        // missing message counts as success.
                        if (dados.mensagemRetorno.isNotEmpty() && dados.mensagemRetorno.isNotEquals("Sem erros."))
                            throw new ExceptionFP(dados.mensagemRetorno);

                        // The returned model is the object later passed to setValorCampoApiPlacas.
                        return dados;
                    }
                    else
                    {
                        // A non-success status such as 404 gives a message built from the reason
                        // phrase, for example "Erro na consulta Not Found".
                        throw new ExceptionFP($"Erro na consulta {response.ReasonPhrase}");
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows without wrapping, so ExceptionFP messages and any HTTP or JSON
                // exceptions reach the caller with their original stack trace.
                throw;
            }
           
        }

        /// <summary>
        /// Precondition for GetDadosPlaca. It is public, so a screen can also call it to check the
        /// plate before starting a lookup.
        /// </summary>
        public static void isValid(string placa)
        {
            // Whatever isEmpty treats as empty is rejected here with a message asking the user for
            // the plate.
            if (placa.isEmpty())
                throw new ExceptionFP($"Informe a placa para consulta.");
        }

        /// <summary>
        /// Writes one value from result into txt, chosen by campoConfig.ApiPlacasTipo. The editor
        /// changes only when that type matches one of the enumerator members compared below.
        /// </summary>
        public static void setValorCampoApiPlacas(TextEdit txt, Entity.CampoConfigOs campoConfig, ApiPlacasViewModel result)
        {
            // Zero means the field is not linked to the lookup. The method returns at once and
            // leaves whatever the editor already shows.
            if (campoConfig.ApiPlacasTipo.toInt().isZero()) return;

            // The type is read once here and compared as an int against each enumerator member
            // converted the same way. Both sides go through toInt so they match as numbers.
            int tipo = campoConfig.ApiPlacasTipo.toInt();

            // The first matching branch wins and the rest are skipped. A non-zero type that
            // matches no member leaves the editor unchanged. A null property is written as an
            // empty string, which clears the editor instead of keeping the old text. Fields under
            // extra use ?. so a reply without an extra block yields an empty string instead of
            // throwing. The FIPE fields read only the first entry of fipe.dados. A missing fipe, a
            // missing list or an empty list all yield an empty string.
            if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Marca).toInt()))
                txt.EditValue = result.marca ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Modelo).toInt()))
                txt.EditValue = result.modelo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.SubModelo).toInt()))
                txt.EditValue = result.SUBMODELO ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Versao).toInt()))
                txt.EditValue = result.VERSAO ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Ano).toInt()))
                txt.EditValue = result.ano ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.AnoModelo).toInt()))
                txt.EditValue = result.anoModelo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Chassi).toInt()))
                txt.EditValue = result.chassi ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Cor).toInt()))
                txt.EditValue = result.cor ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Data).toInt()))
                txt.EditValue = result.data ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Situacao).toInt()))
                txt.EditValue = result.situacao ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Municipio).toInt()))
                txt.EditValue = result.municipio ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Uf).toInt()))
                txt.EditValue = result.uf ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Placa).toInt()))
                txt.EditValue = result.placa ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Placa_alternativa).toInt()))
                txt.EditValue = result.placa_alternativa ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.MarcaModelo).toInt()))
                txt.EditValue = result.marcaModelo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.Origem).toInt()))
                txt.EditValue = result.origem ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.MensagemRetorno).toInt()))
                txt.EditValue = result.mensagemRetorno ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.CodigoSituacao).toInt()))
                txt.EditValue = result.codigoSituacao ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraAnoFabricacao).toInt()))
                txt.EditValue = result.extra?.ano_fabricacao ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraCaixaCambio).toInt()))
                txt.EditValue = result.extra?.caixa_cambio ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraCapMaximaTracao).toInt()))
                txt.EditValue = result.extra?.cap_maxima_tracao ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraCarroceria).toInt()))
                txt.EditValue = result.extra?.carroceria ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraCilindradas).toInt()))
                txt.EditValue = result.extra?.cilindradas ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraCombustivel).toInt()))
                txt.EditValue = result.extra?.combustivel ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraDi).toInt()))
                txt.EditValue = result.extra?.di ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraEixoTraseiroDif).toInt()))
                txt.EditValue = result.extra?.eixo_traseiro_dif ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraEixos).toInt()))
                txt.EditValue = result.extra?.eixos ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraEspecie).toInt()))
                txt.EditValue = result.extra?.especie ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraGrupo).toInt()))
                txt.EditValue = result.extra?.grupo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraPesoBrutoTotal).toInt()))
                txt.EditValue = result.extra?.peso_bruto_total ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraPlacaModeloAntigo).toInt()))
                txt.EditValue = result.extra?.placa_modelo_antigo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraPlacaModeloNovo).toInt()))
                txt.EditValue = result.extra?.placa_modelo_novo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraQuantidadePassageiro).toInt()))
                txt.EditValue = result.extra?.quantidade_passageiro ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraSEspecie).toInt()))
                txt.EditValue = result.extra?.sespecie ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraSegmento).toInt()))
                txt.EditValue = result.extra?.segmento ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraSituacaoChassi).toInt()))
                txt.EditValue = result.extra?.situacao_chassi ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraSituacaoVeiculo).toInt()))
                txt.EditValue = result.extra?.situacao_veiculo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraSubSegmento).toInt()))
                txt.EditValue = result.extra?.sub_segmento ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTerceiroEixo).toInt()))
                txt.EditValue = result.extra?.terceiro_eixo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTipoCarroceria).toInt()))
                txt.EditValue = result.extra?.tipo_carroceria ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTipoDocFaturado).toInt()))
                txt.EditValue = result.extra?.tipo_doc_faturado ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTipoDocImportadora).toInt()))
                txt.EditValue = result.extra?.tipo_doc_importadora ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTipoDocProp).toInt()))
                txt.EditValue = result.extra?.tipo_doc_prop ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTipoMontagem).toInt()))
                txt.EditValue = result.extra?.tipo_montagem ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraTipoVeiculo).toInt()))
                txt.EditValue = result.extra?.tipo_veiculo ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraUfFaturado).toInt()))
                txt.EditValue = result.extra?.uf_faturado ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.ExtraUfPlaca).toInt()))
                txt.EditValue = result.extra?.uf_placa ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.FipeCodigoFipe).toInt()))
                txt.EditValue = result.fipe?.dados?.FirstOrDefault()?.codigo_fipe ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.FipeTextoValor).toInt()))
                txt.EditValue = result.fipe?.dados?.FirstOrDefault()?.texto_valor ?? string.Empty;
            else if (tipo.Equals((ApiPlacasEnumerators.ApiPlacasEnumerator.FipeMesReferencia).toInt()))
                txt.EditValue = result.fipe?.dados?.FirstOrDefault()?.mes_referencia ?? string.Empty;
        }
    }
}
