using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.PlugNotas
{
    /// <summary>
    /// The PlugNotas NFS-e gateway (REST, JSON, authenticated by the branch's x-api-key, the
    /// NfseTokenTerceiro): production or sandbox by the branch's NFS-e environment.
    /// </summary>
    public static class PlugNotasClient
    {
        public const string URL_PRODUCAO = "https://api.plugnotas.com.br/";
        public const string URL_SANDBOX = "https://api.sandbox.plugnotas.com.br/";

        public static string getUrl(Filial filial)
            => filial.NfseAmbiente.Equals(Movimento_NFe.AMBIENTE.Homologacao.toInt()) ? URL_SANDBOX : URL_PRODUCAO;

        private static HttpClient criar(Filial filial)
        {
            if (filial.NfseTokenTerceiro.isEmpty()) throw new ExceptionFP("Informe o token da PlugNotas nas configurações de NFS-e da filial.");
            var client = new HttpClient { BaseAddress = new Uri(getUrl(filial)), Timeout = TimeSpan.FromSeconds(60) };
            client.DefaultRequestHeaders.Add("x-api-key", filial.NfseTokenTerceiro);
            return client;
        }

        /// <summary>Sends a request and returns the body; an error status throws with the gateway's message.</summary>
        public static string enviar(Filial filial, HttpMethod metodo, string caminho, HttpContent conteudo = null)
        {
            using (var client = criar(filial))
            {
                var request = new HttpRequestMessage(metodo, caminho) { Content = conteudo };
                var response = client.SendAsync(request).Result;
                string corpo = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) throw new ExceptionFP("PlugNotas: " + getMensagemErro(corpo, (int)response.StatusCode));
                return corpo;
            }
        }

        public static string enviarJson(Filial filial, HttpMethod metodo, string caminho, object corpo)
            => enviar(filial, metodo, caminho, new StringContent(JsonConvert.SerializeObject(corpo), Encoding.UTF8, "application/json"));

        /// <summary>The gateway's error text (error.message, message) or the HTTP status.</summary>
        public static string getMensagemErro(string corpo, int status)
        {
            try
            {
                var json = JObject.Parse(corpo);
                return (string)json.SelectToken("error.message") ?? (string)json.SelectToken("message") ?? $"HTTP {status}";
            }
            catch
            {
                return corpo.isNotEmpty() ? corpo : $"HTTP {status}";
            }
        }

        public static string apenasNumeros(string texto) => new string((texto ?? string.Empty).Where(char.IsDigit).ToArray());
    }

    /// <summary>NFS-e issued through PlugNotas: send, status, XML, cancellation.</summary>
    public static class NfsePlugNotasBLL
    {
        /// <summary>
        /// The NFS-e of the movement in the gateway's JSON (an array with one document): the
        /// branch as provider, the customer as taker with its address, one service per service
        /// line (code, municipal tax code, CNAE, description, ISS rate and withholding, value and
        /// discount), identified by the movement's Ide (idIntegracao).
        /// </summary>
        public static string getJsonNfse(Movimento movimento)
        {
            var tomador = movimento.Cli_For;
            var endereco = tomador.EnderecoPrincipal;
            var servicos = movimento.ServicosOnlyEntradaSaida.Select(i => new
            {
                codigo = i.Produto.CodigoServico,
                codigoTributacao = i.Produto.IssCodTributacao,
                cnae = i.Produto.IssCnae,
                discriminacao = (i.Produto.Nome + (i.Complemento.isNotEmpty() ? " - " + i.Complemento : string.Empty)).Trim(),
                iss = new { aliquota = i.IssPerc, retido = i.IssRetido },
                valor = new { servico = i.Valor_Total, descontoIncondicionado = i.Desc_Valor }
            }).ToList();
            if (!servicos.Any()) throw new ExceptionFP("O movimento não tem serviços para a NFS-e.");

            var nfse = new[]
            {
                new
                {
                    idIntegracao = movimento.Ide.ToString(),
                    prestador = new { cpfCnpj = PlugNotasClient.apenasNumeros(movimento.Filial.CNPJ) },
                    tomador = new
                    {
                        cpfCnpj = PlugNotasClient.apenasNumeros(tomador.CNPJ),
                        razaoSocial = tomador.Nome,
                        email = tomador.Email,
                        endereco = new
                        {
                            logradouro = endereco.Logradouro,
                            numero = endereco.Numero,
                            complemento = endereco.Complemento,
                            bairro = endereco.Bairro,
                            codigoCidade = endereco.Cidades?.Cod_Cidade > 0 ? endereco.Cidades.Cod_Cidade.ToString() : string.Empty,
                            descricaoCidade = endereco.Cidade,
                            estado = endereco.Uf,
                            cep = PlugNotasClient.apenasNumeros(endereco.Cep)
                        }
                    },
                    servico = servicos
                }
            };
            return JsonConvert.SerializeObject(nfse);
        }

        /// <summary>
        /// Sends the movement's NFS-e; the gateway's document id goes to Dados_NFe.NfseId and the
        /// status to PROCESSANDO. Returns whether the gateway accepted it for processing.
        /// </summary>
        public static bool sendNfse(Movimento movimento)
        {
            string resposta = PlugNotasClient.enviar(movimento.Filial, HttpMethod.Post, "nfse", new StringContent(getJsonNfse(movimento), Encoding.UTF8, "application/json"));
            var json = JObject.Parse(resposta);
            string id = (string)json.SelectToken("documents[0].id");
            if (id.isEmpty()) return false;
            movimento.Dados_NFe.NfseId = id;
            movimento.Dados_NFe.Descricao_Status = Movimento_NFe.STATUS_NFSE.PROCESSANDO.toStringDescription();
            movimento.Dados_NFe.Codigo_Status = Movimento_NFe.STATUS_NFSE.PROCESSANDO.toInt();
            return true;
        }

        /// <summary>
        /// Reads the document's status at the gateway: CONCLUIDO (authorized, with its number,
        /// verification code and authorization date), CANCELADO, REJEITADO (with the gateway's
        /// message) or still PROCESSANDO.
        /// </summary>
        public static void getNfseStatus(Movimento_NFe dados)
        {
            if (dados.NfseId.isEmpty()) throw new ExceptionFP("NFS-e ainda não enviada à PlugNotas.");
            var filial = Login.get.copyFilial;
            var json = JToken.Parse(PlugNotasClient.enviar(filial, HttpMethod.Get, "nfse/" + dados.NfseId));
            var documento = json is JArray arr ? arr.FirstOrDefault() : json;
            if (documento == null) return;

            string situacao = ((string)documento.SelectToken("situacao") ?? string.Empty).ToUpper();
            if (situacao.Equals(Movimento_NFe.STATUS_NFSE.CONCLUIDO.toStringDescription()))
            {
                dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.CONCLUIDO.toStringDescription();
                dados.Codigo_Status = 100;
                dados.Numero_Nota = ((string)documento.SelectToken("numeroNfse") ?? "0").toInt();
                string codigoVerificacao = (string)documento.SelectToken("codigoVerificacao");
                if (codigoVerificacao.isNotEmpty()) dados.Chave_Acesso = codigoVerificacao;
                if (DateTime.TryParse((string)documento.SelectToken("autorizacao"), out var autorizacao)) dados.Data_Autorizacao = autorizacao;
            }
            else if (situacao.Equals(Movimento_NFe.STATUS_NFSE.CANCELADO.toStringDescription()))
            {
                dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.CANCELADO.toStringDescription();
                dados.Cancelado = true;
            }
            else if (situacao.Equals(Movimento_NFe.STATUS_NFSE.REJEITADO.toStringDescription()) || situacao.Equals("ERRO"))
            {
                dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.REJEITADO.toStringDescription();
                dados.Codigo_Status = Movimento_NFe.STATUS_NFSE.REJEITADO.toInt();
                dados.strMensagemRetorno = (string)documento.SelectToken("mensagem") ?? string.Empty;
            }
            else
                dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.PROCESSANDO.toStringDescription();
        }

        /// <summary>The authorized (or cancelled) NFS-e's XML as the gateway returns it.</summary>
        public static string getNfseXml(Movimento_NFe dados)
        {
            if (dados.NfseId.isEmpty()) throw new ExceptionFP("NFS-e ainda não enviada à PlugNotas.");
            return PlugNotasClient.enviar(Login.get.copyFilial, HttpMethod.Get, "nfse/xml/" + dados.NfseId);
        }

        /// <summary>
        /// Asks the gateway to cancel the NFS-e with the justification; the request's protocol goes
        /// to Protocolo_Cancelamento and the status to CANCELAMENTO_PENDENTE until the gateway
        /// reports it cancelled.
        /// </summary>
        public static void sendCancelamentoNfse(Movimento_NFe dados, string justificativa)
        {
            if (dados.NfseId.isEmpty()) throw new ExceptionFP("NFS-e ainda não enviada à PlugNotas.");
            if ((justificativa ?? string.Empty).Trim().Length < 15) throw new ExceptionFP("Justificativa deve ter mais de 15 caracteres");
            var json = JObject.Parse(PlugNotasClient.enviarJson(Login.get.copyFilial, HttpMethod.Post, "nfse/cancelar/" + dados.NfseId, new { codigo = "1", motivo = justificativa.Trim() }));
            dados.Protocolo_Cancelamento = (string)json.SelectToken("data.protocol") ?? (string)json.SelectToken("protocol") ?? string.Empty;
            dados.Descricao_Status = Movimento_NFe.STATUS_NFSE.CANCELAMENTO_PENDENTE.toStringDescription();
        }

        /// <summary>
        /// Brings a pending NFS-e up to date (the bot's "acertar pendentes"): its status and, once
        /// authorized or cancelled, its XML; the document is saved.
        /// </summary>
        public static void atualizaStatusCompletoXmlNfse(Movimento movimento)
        {
            if (movimento.Dados_NFe.NfseId.isEmpty()) return;
            getNfseStatus(movimento.Dados_NFe);
            if (movimento.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.CONCLUIDO.toStringDescription()) ||
                movimento.Dados_NFe.Descricao_Status.Equals(Movimento_NFe.STATUS_NFSE.CANCELADO.toStringDescription()))
                movimento.Dados_NFe.XML_Documento = movimento.Dados_NFe.XML_Autorizacao = getNfseXml(movimento.Dados_NFe);
            MovimentoBLL.saveNfeTransaction(movimento);
        }
    }

    /// <summary>The branch's digital certificate at the gateway.</summary>
    public static class CertificadoPlugNotasBLL
    {
        /// <summary>The id of the certificate registered for the CNPJ/CPF; empty when there is none.</summary>
        public static string getIdCertificadosByCNPJ(string cnpj)
        {
            string documento = PlugNotasClient.apenasNumeros(cnpj);
            var json = JToken.Parse(PlugNotasClient.enviar(Login.get.copyFilial, HttpMethod.Get, "certificado"));
            var lista = json is JArray arr ? arr : (json.SelectToken("data") as JArray ?? new JArray());
            var certificado = lista.FirstOrDefault(c => PlugNotasClient.apenasNumeros((string)c.SelectToken("cpfCnpj") ?? (string)c.SelectToken("documento")).Equals(documento));
            return (string)certificado?.SelectToken("id") ?? string.Empty;
        }

        /// <summary>Uploads the certificate file (PFX) with its password and e-mail; returns its id.</summary>
        public static string saveCertificado(string cnpj, string nomeArquivo, byte[] arquivo, string senha, string email)
        {
            if (arquivo == null || arquivo.Length == 0) throw new ExceptionFP("O certificado informado não é válido.");
            var conteudo = new MultipartFormDataContent
            {
                { new ByteArrayContent(arquivo), "arquivo", nomeArquivo },
                { new StringContent(senha ?? string.Empty), "senha" },
                { new StringContent(email ?? string.Empty), "email" }
            };
            var json = JObject.Parse(PlugNotasClient.enviar(Login.get.copyFilial, HttpMethod.Post, "certificado", conteudo));
            string id = (string)json.SelectToken("data.id") ?? (string)json.SelectToken("id");
            if (id.isEmpty()) throw new ExceptionFP("PlugNotas não retornou o id do certificado.");
            return id;
        }
    }

    /// <summary>The cities where the gateway issues NFS-e.</summary>
    public static class CidadePlugNotasBLL
    {
        /// <summary>Refuses a city (IBGE code) the gateway has not homologated.</summary>
        public static void validCidadeHomologadaByCodIBGE(int codigoIbge)
        {
            if (codigoIbge <= 0) throw new ExceptionFP("Informe a cidade da filial.");
            var json = JToken.Parse(PlugNotasClient.enviar(Login.get.copyFilial, HttpMethod.Get, "nfse/cidades?codigoIbge=" + codigoIbge));
            var lista = json is JArray arr ? arr : (json.SelectToken("data") as JArray ?? new JArray());
            if (!lista.Any(c => ((string)c.SelectToken("ibge") ?? (string)c.SelectToken("codigoIbge") ?? string.Empty).Equals(codigoIbge.ToString())))
                throw new ExceptionFP("A cidade da filial não está homologada para emissão de NFS-e na PlugNotas.");
        }
    }

    /// <summary>The branch as issuing company at the gateway.</summary>
    public static class EmpresaPlugNotasBLL
    {
        public static object getEmpresa(Filial filial) => new
        {
            cpfCnpj = PlugNotasClient.apenasNumeros(filial.CNPJ),
            inscricaoMunicipal = filial.getFormatInscricaoMunicipal(),
            inscricaoEstadual = PlugNotasClient.apenasNumeros(filial.Inscricao_Estadual),
            razaoSocial = filial.Razao,
            nomeFantasia = filial.Fantasia,
            certificado = filial.NfseIdCertificado,
            simplesNacional = filial.isRegimeSimples(),
            email = filial.Email,
            endereco = new
            {
                logradouro = filial.Endereco,
                numero = filial.Num,
                complemento = filial.Comp,
                bairro = filial.Bairro,
                codigoCidade = filial.Cidades.Cod_Cidade.ToString(),
                descricaoCidade = filial.Cidade,
                estado = filial.UF,
                cep = PlugNotasClient.apenasNumeros(filial.CEP)
            },
            nfse = new { ativo = true, tipoContrato = 0 }
        };

        /// <summary>Registers the branch at the gateway, or updates it when already registered.</summary>
        public static void saveEmpresa(Filial filial)
        {
            if (filial.NfseIdCertificado.isEmpty()) throw new ExceptionFP("Envie o certificado digital da filial antes de cadastrá-la.");
            try
            {
                PlugNotasClient.enviarJson(filial, HttpMethod.Post, "empresa", getEmpresa(filial));
            }
            catch (ExceptionFP)
            {
                PlugNotasClient.enviarJson(filial, new HttpMethod("PATCH"), "empresa/" + PlugNotasClient.apenasNumeros(filial.CNPJ), getEmpresa(filial));
            }
        }

        /// <summary>Sends the branch's logo (when it has one) for the gateway's DANFSE.</summary>
        public static void saveLogoEmpresa(Filial filial)
        {
            if (filial.Logo == null || filial.Logo.Length == 0) return;
            var conteudo = new MultipartFormDataContent { { new ByteArrayContent(filial.Logo), "arquivo", "logotipo.png" } };
            PlugNotasClient.enviar(filial, HttpMethod.Post, "empresa/" + PlugNotasClient.apenasNumeros(filial.CNPJ) + "/logotipo", conteudo);
        }

        /// <summary>Updates the branch's RPS series, next number and batch at the gateway.</summary>
        public static void saveEmpresaRps(Filial filial)
        {
            PlugNotasClient.enviarJson(filial, new HttpMethod("PATCH"), "empresa/" + PlugNotasClient.apenasNumeros(filial.CNPJ), new
            {
                nfse = new
                {
                    config = new
                    {
                        rps = new
                        {
                            lote = filial.NfseRpsLote,
                            numeracao = new[] { new { numero = filial.NfseRpsNumero, serie = filial.NfseRpsSerie } }
                        }
                    }
                }
            });
        }
    }
}
