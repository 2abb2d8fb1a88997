/*
 * Synchronizes customer records (Cli_For rows of type CLIENTE) between the local database and the
 * Mercos API in both directions. upCliente pushes local customers changed within
 * MercosBLL.DateRangeToSync through syncClienteMercos, inserting or updating each in Mercos and
 * storing the returned Mercos id locally. downClientes pulls Mercos customers changed since the
 * range's start date through getClienteMercos, matches them by IdMercos to already linked local
 * customers, converts their fields and saves them through Cli_ForBLL. Both entry points read and
 * write the static state in MercosBLL (step, logHistory, errorHistory, worker, DateRangeToSync),
 * so that state must be populated before either runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ApiMercos.Providers;
using ApiMercos.Requests;
using ApiMercos.Responses;
using DALCore.Databases.SqlRecords;
using DAL;
using Entity;
using Entity.Enumerators;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using TipoIe = Entity.Enumerators.DfeEnumerators.TipoIe;

namespace BLL.Mercos
{
    public class ClienteMercosBLL
    {
        /// <summary>
        /// Runs the download and turns any failure into log and error text instead of rethrowing,
        /// so the caller's sync continues; step is only incremented on success.
        /// </summary>
        public static void downClientes(BackgroundWorker workerMercos)
        {
            try
            {
                //Cliente
                try
                {
                    getClienteMercos();
                    MercosBLL.step += 1;
                    MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela CLIENTE sincronizada com sucesso!{Environment.NewLine}";
                }
                catch (Exception ex)
                {
                    MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha em um cliente - {ex.getExceptionMessage()} {Environment.NewLine}";
                    MercosBLL.errorHistory = $"{MercosBLL.errorHistory}Erro: Falha em um cliente - {ex.getExceptionMessage()} {Environment.NewLine}";
                }
            }
            finally
            {
                // Runs whether the sync succeeded or not, so progress always reaches 10 and later
                // steps start on the local connection.
                MercosBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Upload counterpart of downClientes with the same logging, progress and connection
        /// handling.
        /// </summary>
        public static void upCliente(BackgroundWorker workerMercos)
        {
            try
            {
                //Cliente
                try
                {
                    syncClienteMercos();
                    MercosBLL.step += 1;
                    MercosBLL.logHistory += $"{MercosBLL.step}>------ Tabela CLIENTE sincronizada com sucesso!{Environment.NewLine}";
                }
                catch (Exception ex)
                {
                    MercosBLL.logHistory += $"{MercosBLL.step}>------ Erro: Falha em um cliente - {ex.getExceptionMessage()} {Environment.NewLine}";
                    MercosBLL.errorHistory = $"{MercosBLL.errorHistory}Erro: Falha em um cliente - {ex.getExceptionMessage()} {Environment.NewLine}";
                }
            }
            finally
            {
                MercosBLL.worker.ReportProgress(10);
                Connection.Instance.changeToLocal();
            }
        }

        /// <summary>
        /// Lista os contatos do cliente
        /// </summary>
        public static List<Cli_For_Contato> listContatosCliente(List<Guid> listIdeClientes)
        {
            var db = new Cli_For_ContatoDAL();

            // Builds an IN filter over Cli_For__Ide; syncClienteMercos only calls this with a
            // non-empty list, so the filter always has values there.
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Cli_For__Ide, listIdeClientes) ?? "";

            return db.list();
        }

        /// <summary>
        /// Lista todos os clientes que vão integrar com Mercos
        /// </summary>
        public static List<Cli_For> listClientesForMercos()
        {
            var db = new Cli_ForDAL();

            // The IN and FN suffixes must match the parameter names built below, giving
            // DataAlteracao between StartDate and EndDate, restricted to Tipo equal to the CLIENTE
            // description.
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao, null, "IN", "FN") + @" AND 
                          " + SqlFilter.equal<int>(() => db.tbl.Tipo); //somente clientes;

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime,  MercosBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, MercosBLL.DateRangeToSync.EndDate),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Tipo), SqlDbType.VarChar, Cli_For.TIPO.CLIENTE.toStringDescription())
            };

            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Status) ?? "";

            return db.listOrderBy();
        }

        public static void syncClienteMercos()
        {
            var contatos = new List<Cli_For_Contato>();
            var clientes = listClientesForMercos() ?? new List<Cli_For>();

            if (clientes.Any()) //carrega os contatos do cliente
                contatos = listContatosCliente(clientes.Select(i => i.Ide).ToList());

            foreach (var cliente in clientes)
            {
                cliente.Contatos = contatos.Where(i => i.Cli_For__Ide.Equals(cliente.Ide)).ToList();
                // An exception here leaves the loop, so customers after the failing one are not
                // sent in this run; upCliente records the error.
                saveClienteMercos(cliente);
            }
        }

        public static void saveClienteMercos(Cli_For cliente, int tentativa = 1)
        {
            try
            {
                // Inserts only unlinked customers that are neither deleted nor inactive; any
                // linked customer is updated whatever its status, and an unlinked deleted or
                // inactive one is skipped.
                if (cliente.IdMercos.isZero() && cliente.Status.isNotApagado() && !cliente.Inativo)
                    insertClienteMercos(cliente);
                else if (cliente.IdMercos.isNotZero())
                    updateClienteMercos(cliente);
            }
            catch (Exception ex)
            {
                //realiza a tentativa 10x a cada 60 segundos caso a exception seja 502 (Bad Gateway)
                if (ex.getExceptionMessage().Equals("502 - Não foi possível acessar o servidor do Mercos!") && tentativa <= 10)
                {
                    System.Threading.Thread.Sleep(60000);
                    // An ExceptionFP thrown by the recursive call is raised inside this catch
                    // block, so outer frames pass it up without wrapping it again.
                    saveClienteMercos(cliente, ++tentativa);
                }
                else
                    throw new ExceptionFP(string.Format("Cliente: {0} - error: {1}", cliente.Ide, Extensions.getCompleteExceptionMessage(ex)));
            }
        }

        /// <summary>
        /// Creates the customer in Mercos and writes the id returned by Mercos back to the local
        /// row; without an id the customer stays unlinked and the run fails.
        /// </summary>
        private static void insertClienteMercos(Cli_For cliente)
        {
            var provider = new ClienteProvider();
            var response = provider.insertCliente(new ClienteRequest().createClienteRequest(cliente));

            if (response.IdMercos.isNotEmpty())
            {
                cliente.IdMercos = response.IdMercos.toInt();
                updateIdMercosCliente(cliente);
            }
            else
                throw new ExceptionFP("A integração não está retornando com o valor do Id Mercos, por favor entrar em contato com o suporte.");
        }

        /// <summary>
        /// Confirms the customer exists in Mercos before sending changes; an id of 0 in the lookup
        /// means no record was found.
        /// </summary>
        private static void updateClienteMercos(Cli_For cliente)
        {
            var provider = new ClienteProvider();
            var responseGet = provider.getClienteMercos(cliente);

            if (responseGet.id.isZero())
                throw new ExceptionFP(string.Format("Cliente: {0} - IdMercos: {1} - {2}", cliente.Ide, cliente.IdMercos, "Não foi encontrado registro para alteração no Mercos."));

            if (!responseGet.excluido)
            {
                // The put response is not inspected, so only exceptions from the provider signal
                // failure.
                var response = provider.putCliente(new ClienteRequest().createClienteRequest(cliente));
            }
            else
            {
                // Deleted in Mercos: the link is cleared, so on a later upload an active,
                // non-inactive customer takes the insert path and is recreated.
                cliente.IdMercos = 0;
                updateIdMercosCliente(cliente);
            }
        }

        /// <summary>
        /// Lista todos os clientes que vão integrar com Mercos
        /// </summary>
        public static List<Cli_For> listCliForMercos()
        {
            var db = new Cli_ForDAL();

            // Only customers already linked to Mercos (IdMercos not 0), used to match downloaded
            // records.
            db.where = SqlFilter.equal<int>(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.notEqual<int>(() => db.tbl.IdMercos); //somente clientes;

            db.param = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Tipo), SqlDbType.VarChar,  Cli_For.TIPO.CLIENTE.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.IdMercos), SqlDbType.Int, 0)
            };

            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Status) ?? "";

            return db.listOrderBy();
        }

        public static void getClienteMercos()
        {
            var provider = new ClienteProvider();
            var clientes = listCliForMercos() ?? new List<Cli_For>();

            // Only the start date bounds the query, so everything changed in Mercos since then is
            // returned.
            var clientesResponse = provider.listClienteMercos(MercosBLL.DateRangeToSync.StartDate);

            foreach (var response in clientesResponse)
            {
                // Unmatched records get a new Cli_For whose Ide is empty until
                // convertClienteMercosToMibevio assigns one.
                var cliente = clientes.FirstOrDefault(i => i.IdMercos.Equals(response.id)) ?? new Cli_For();

                if (!response.excluido)
                    convertClienteMercosToMibevio(cliente, response);
                else
                    cliente.IdMercos = 0;

                // A deleted Mercos record with no local match still has an empty Ide here and is
                // therefore not saved. A matched one is saved with IdMercos 0.
                if (cliente.Ide.isNotEmpty())
                    Cli_ForBLL.saveTransaction(cliente);
            }
        }

        private static void convertClienteMercosToMibevio(Cli_For cliente, ClienteResponse response)
        {
            // New customers get a fresh Guid and the next Codigo; existing ones keep both.
            cliente.Ide = cliente.Ide.genGuidIfEmpty();

            if (cliente.Codigo.isZero())
                cliente.Codigo = Cli_ForBLL.nextCodigo();

            cliente.IdMercos = response.id;

            // Truncates to 60 and 50 characters to fit the local columns. Fields checked with
            // isNotNull keep their local value when Mercos omits them.
            cliente.Nome = response.razao_social.formatMaxLenght(60);
            if (response.nome_fantasia.isNotNull()) cliente.Fantasia = response.nome_fantasia.formatMaxLenght(50);
            cliente.FisicaJuridica = response.tipo;
            if (response.cnpj.isNotNull()) cliente.CNPJ = response.cnpj;

            if (response.inscricao_estadual.isNotNull())
            {
                cliente.Inscricao = response.inscricao_estadual;

                // Tipo_IE is only derived for juridical customers: empty gives NAO_CONTRIBUINTE,
                // "isento" in any case gives CONTRIBUINTE_ISENTO, and anything else gives
                // CONTRIBUINTE.
                if (cliente.isTipoJuridica())
                {
                    if (cliente.Inscricao.isEmpty()) cliente.Tipo_IE = TipoIe.NAO_CONTRIBUINTE.toStringDescription();
                    else if (cliente.Inscricao.ToUpper().Equals("ISENTO")) cliente.Tipo_IE = TipoIe.CONTRIBUINTE_ISENTO.toStringDescription();
                    else
                        cliente.Tipo_IE = TipoIe.CONTRIBUINTE.toStringDescription();
                }
            }

            if (response.rua.isNotNull()) cliente.Endereco = response.rua;
            if (response.numero.isNotNull()) cliente.Numero = response.numero;
            if (response.complemento.isNotNull()) cliente.Complemento = response.complemento;
            // An eight-character CEP such as "01310100" becomes "01310-100"; other lengths are
            // stored as received.
            if (response.cep.isNotNull()) cliente.CEP = response.cep.Length == 8 ? response.cep.Insert(5, "-") : response.cep;
            if (response.bairro.isNotNull()) cliente.Bairro = response.bairro;
            if (response.cidade.isNotNull()) cliente.Cidade = response.cidade;
            if (response.estado.isNotNull()) cliente.UF = response.estado;

            // Unlike the fields above, Obs is overwritten even when Mercos sends no value.
            cliente.Obs = response.observacao;

            //Buscar apenas primeiro e segundo telefone
            if (response.telefones.Any())
            {
                cliente.Fone1 = response.telefones.FirstOrDefault().numero;               
                // With a single phone, Fone2 keeps its previous local value.
                if (response.telefones.Count > 1) cliente.Fone2 = response.telefones[1].numero;
            }

            //Buscar todos os emails do cliente e unir em string
            var email = string.Empty;
            foreach (var itemEmail in response.emails) email += $@"{(email.isNotEmpty() ? @"; " : string.Empty)}{itemEmail.email}";
            cliente.Email = email;

            //processa informação dos contatos do cliente
            foreach (var resContato in response.contatos)
            {
                // Contacts are matched to existing local ones by customer Ide and name, so
                // renaming a contact in Mercos is not matched to the old record by this lookup.
                var clienteContato = Cli_For_ContatoBLL.getByNome(cliente.Ide, resContato.nome);

                if(resContato.nome.isNotNull()) clienteContato.Nome = resContato.nome;

                var email2 = string.Empty;
                // Contact emails are joined with ";" and no space, unlike the customer emails
                // above.
                foreach (var auxEmail in resContato.emails) email2 += $@"{(email2.isNotEmpty() ? @";" : string.Empty)}{auxEmail.email}";
                clienteContato.Email = email2;

                if(resContato.telefones.Any()) clienteContato.Telefone = resContato.telefones.FirstOrDefault().numero;               

                clienteContato.Status = resContato.excluido ? -1 : Registro.Status.Ativo.toInt();

                // Existing contacts are kept even when deleted so that their -1 status is saved;
                // deleted contacts with no local record are dropped.
                if(clienteContato.Ide.isNotEmpty() || clienteContato.Status.Equals(Registro.Status.Ativo.toInt()))
                    cliente.Contatos.Add(clienteContato);
            }

            cliente.ClienteFilialCodigo = 0.ToString(); //0 = Matriz (Seta como filial principal)
        }

        /// <summary>
        /// Updates only the IdMercos column of the row whose Ide matches; used after an insert and
        /// when a link is cleared.
        /// </summary>
        public static void updateIdMercosCliente(Cli_For cliente)
        {
            var db = new Cli_ForDAL();

            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.IdMercos) ?? "";
            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) ?? "";

            db.param = new List<SqlParameter>()
            {
              SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.IdMercos), SqlDbType.VarChar, cliente.IdMercos),
              SqlDbParameter.create(SqlFilter.get<int>(()=>db.tbl.Ide), SqlDbType.UniqueIdentifier, cliente.Ide)
            };

            db.updateField();
        }
    }
}
