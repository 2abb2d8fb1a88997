using DAL;
using DALCore.Databases.SqlRecords;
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
    /// The further addresses of a customer (delivery, billing) besides the main one kept on the
    /// customer itself. A removed address is kept marked deleted.
    /// </summary>
    public class EnderecoPessoaBLL
    {
        public static void isValid(EnderecoPessoa obj)
        {
            if (obj.Pessoa__Ide.isEmpty()) throw new ExceptionFP("Cliente do endereço é obrigatório.");
            if (obj.Logradouro.isEmpty()) throw new ExceptionFP("Logradouro é obrigatório.");
        }

        public static bool valNotExists(EnderecoPessoa obj)
        {
            var db = new EnderecoPessoaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        public static void save(EnderecoPessoa obj)
        {
            var db = new EnderecoPessoaDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        public static List<EnderecoPessoa> listByCliFor(Guid cliFor)
        {
            var db = new EnderecoPessoaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Pessoa__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pessoa__Ide), SqlDbType.UniqueIdentifier, cliFor),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.list();
        }

        public static EnderecoPessoa get(Guid ide)
        {
            var db = new EnderecoPessoaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// An address that a movement delivers to cannot be removed.
        /// </summary>
        public static void isValidDelete(Guid ide)
        {
            if (ide.isEmpty()) return;

            var db = new MovimentoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.EntregaEndereco__Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.EntregaEndereco__Ide), SqlDbType.UniqueIdentifier, ide) };
            if (db.exists())
                throw new ExceptionFP("Não é possível apagar o endereço, pois existe movimento com entrega para ele.");
        }

        public static void apagarEndereco(Guid ide)
        {
            var obj = get(ide);
            if (obj.Ide.isEmpty()) return;

            obj.Status = Registro.Status.Apagado.toInt();
            save(obj);
        }

        /// <summary>
        /// An address received with an order: a customer with no address takes it as the main one;
        /// otherwise the movement delivers to the main address when the order has no street (a
        /// pickup) or is the main one, else to the customer's equal saved address (read here: the
        /// imports load the customer without its addresses), or to this one added to the
        /// customer's addresses.
        /// </summary>
        public static void addEnderecoPrincipalOrConfiguraEnderecoEntrega(Movimento movimento, EnderecoPessoa endereco)
        {
            var cliente = movimento.Cli_For;
            if (cliente.EnderecoPrincipal.Logradouro.isEmpty())
            {
                cliente.Endereco = endereco.Logradouro;
                cliente.Numero = endereco.Numero;
                cliente.Complemento = endereco.Complemento;
                cliente.Bairro = endereco.Bairro;
                cliente.Cidade = endereco.Cidade;
                cliente.UF = endereco.Uf;
                cliente.EnderecoPrincipal.Cep = endereco.Cep;
                cliente.EnderecoPrincipal.PontoReferencia = endereco.PontoReferencia;
                movimento.EnderecoEntrega = new EnderecoPessoa();
                return;
            }

            Func<EnderecoPessoa, bool> igualAo = i => i.Logradouro.equalsIgnoreCaseAccents(endereco.Logradouro)
                                                    && (i.Numero ?? "").Equals(endereco.Numero ?? "")
                                                    && (i.Cep ?? "").filterChar().Equals((endereco.Cep ?? "").filterChar());
            var igual = endereco.Logradouro.isEmpty() || igualAo(cliente.EnderecoPrincipal) ? new EnderecoPessoa() : listByCliFor(cliente.Ide).FirstOrDefault(igualAo);
            if (igual == null)
            {
                endereco.Ide = endereco.Ide.genGuidIfEmpty();
                endereco.Pessoa__Ide = cliente.Ide;
                cliente.Enderecos.Add(endereco);
                igual = endereco;
            }
            movimento.EnderecoEntrega = igual;
        }
    }
}
