/*
 * These tests cover the WS models. MesaResponseWS serializes to camel-case JSON, and that JSON
 * reads back into BaseResponseWS. The mobile employee search, fed a body deserialized by
 * DataContractJsonSerializer, returns only the page asked for. The class sits in the "ArqID.txt"
 * xUnit collection, so it never runs in parallel with other classes in that collection.
 */
using System;
using System.Linq;
using ApiWs;
using ApiWs.Responses;
using Xunit;

namespace Tests.ApiWs
{
    [Collection("ArqID.txt")]
    public class ModelBaseTests
    {
        [Fact]
        public void response_json_is_camel_case_and_reads_back()
        {
            var token = Guid.NewGuid();
            string json = new MesaResponseWS(token, "Mesa não encontrada").ToJson();

            // The whole string is compared, so property order, camel casing, the empty list and
            // the null value must all match exactly.
            Assert.Equal("{\"mesas\":[],\"mesa\":null,\"token\":\"" + token + "\",\"error\":\"Mesa não encontrada\"}", json);
            // The JSON is read back as the base type, so the token and error fields must be
            // declared on BaseResponseWS.
            var back = ModelBase.FromJson<BaseResponseWS>(json);
            Assert.Equal(token, back.Token);
            Assert.Equal("Mesa não encontrada", back.Error);
        }

        /// <summary>
        /// The app's employee search (FuncionarioWS search): the body as the ws binds it (the
        /// JSON data contract), run through FuncionarioWsBLL.listForMobile, gives the page asked
        /// for: 1 row of page 2 of three employees is the second.
        /// </summary>
        [Fact]
        public void the_apps_employee_search_gives_the_page_asked_for()
        {
            Tests.DAL.ArqIDLocal.write();
            // The random 8-character suffix makes the filter match only the three employees saved
            // here, whatever rows other runs left behind.
            var nome = "PAGINADO " + Guid.NewGuid().ToString("N").Substring(0, 8);
            foreach (var letra in new[] { "A", "B", "C" })
            {
                int codigo;
                // The loop draws codes from 700000 to 799998 until FuncionarioBLL.get returns an
                // employee with an empty Ide, meaning the code is free.
                do codigo = 700000 + new Random().Next(99999); while (global::BLL.FuncionarioBLL.get(codigo).Ide != Guid.Empty);
                new global::DAL.FuncionarioDAL().save(new global::Entity.Funcionario { Ide = Guid.NewGuid(), Codigo = codigo, Nome = nome + letra });
            }
            var corpo = "{\"FilterDescricao\":\"" + nome + "\",\"Skip\":1,\"Take\":1}";
            // The body is deserialized with DataContractJsonSerializer, the same way the service
            // binds it, so its property names must match the data contract.
            var entrada = (global::ApiWs.InputModel.FuncionarioWebSearchInputModel)new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(global::ApiWs.InputModel.FuncionarioWebSearchInputModel))
                .ReadObject(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes(corpo)));
            // Of the names ending A, B and C, Skip 1 and Take 1 must leave only B.
            Assert.Equal(new[] { nome + "B" }, global::BLL.WS.FuncionarioWsBLL.listForMobile(entrada).Data.Select(i => i.Nome));
        }
    }
}
