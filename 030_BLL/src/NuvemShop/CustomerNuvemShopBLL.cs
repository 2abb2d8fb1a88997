/*
 * Creates or updates a local Cli_For record from the customer inside a NuvemShop order, matched by
 * the store's customer Id. convertCustomerIntoCliForFromOrderResponse loads the record through
 * getByIdNuvemShop, fills name, document, contact and address fields cut to fixed lengths, falls
 * back to the logged-in branch's address for any empty part, then saves and returns it.
 */
using ApiNuvemShop.Response;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.BridgeEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Util.Extensions;

namespace BLL.NuvemShop
{
    public class CustomerNuvemShopBLL
    {
        public static Cli_For convertCustomerIntoCliForFromOrderResponse(long idCustomerNuvemShop, OrderResponse orderResponse)
        {
            Cli_For fCliFor = getByIdNuvemShop(idCustomerNuvemShop);
            var ideAnterior = fCliFor.Ide;
            fCliFor.Ide = fCliFor.Ide.genGuidIfEmpty();
            // The customer counts as new only when genGuidIfEmpty changed the Ide, so a customer
            // already stored keeps its Codigo on later orders.
            bool novoCliente = !Equals(ideAnterior, fCliFor.Ide);
            fCliFor.IdNuvemShop = idCustomerNuvemShop;
            // A new code is drawn only for a new customer, unless running in bridge mode, where it
            // is 0.
            if (novoCliente)
                fCliFor.Codigo = Login.@get.isNotModoBridge ? Cli_ForBLL.nextCodigo() : 0;
            fCliFor.Nome = orderResponse.customer.name.formatMaxLenght(60);
            fCliFor.CNPJ = orderResponse.customer.identification.formatMaxLenght(30);
            fCliFor.Email = orderResponse.customer.email;
            fCliFor.Fone1 = orderResponse.customer.phone.formatMaxLenght(30);
            fCliFor.UF = orderResponse.customer.default_address.province.isNotEmpty() ? CidadesBLL.convertToUf(orderResponse.customer.default_address.province) : Login.@get.Filial.UF;
            // A UF longer than two characters, or equal to "EX", is replaced by the branch's UF.
            if(fCliFor.UF.Length > 2 || fCliFor.UF.Equals("EX"))
                fCliFor.UF = Login.@get.Filial.UF;
            fCliFor.Cidade = orderResponse.customer.default_address.city.isNotEmpty() ? orderResponse.customer.default_address.city.formatMaxLenght(60) : Login.@get.Filial.Cidade;
            fCliFor.Bairro = orderResponse.customer.default_address.locality.isNotEmpty() ? orderResponse.customer.default_address.locality.formatMaxLenght(60) : Login.@get.Filial.Bairro;
            fCliFor.Endereco = orderResponse.customer.default_address.address.isNotEmpty() ? orderResponse.customer.default_address.address.formatMaxLenght(255) : Login.@get.Filial.Endereco;
            fCliFor.CEP = orderResponse.customer.default_address.zipcode.isNotEmpty() ? orderResponse.customer.default_address.zipcode.formatMaxLenght(10) : Login.@get.Filial.CEP;
            fCliFor.Numero = orderResponse.customer.default_address.number.isNotEmpty() ? orderResponse.customer.default_address.number.formatMaxLenght(60) : Login.@get.Filial.Num;
            // Saved with the BASICA validation level before returning, so the caller gets a record
            // that is already persisted.
            Cli_ForBLL.save(fCliFor, Cli_For.VALIDACAO_CADASTRO_CLIENTE.BASICA, true, false);
            return fCliFor;

        }

        /// <summary>
        /// Loads the Cli_For whose IdNuvemShop matches, passing the Id as a BigInt SQL parameter
        /// rather than inlining it in the filter.
        /// </summary>
        public static Cli_For getByIdNuvemShop(long idNuvemShop)
        {
            try
            {
                Cli_ForDAL db = new Cli_ForDAL();
                db.where = SqlFilter.equalOnlyField(() => db.tbl.IdNuvemShop) + "";
                db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, idNuvemShop) };
                return db.get();
            }
            catch (Exception e)
            {
                // Any failure is rethrown as a plain Exception carrying only the extracted
                // message, so callers lose the original type and stack.
                throw new Exception(Entity.Extensions.getExceptionMessage(e));
            }
        }
    }
}
