using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using BLL;
using BLL.GalnoVia;
using BLL.Mappers;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Newtonsoft.Json.Linq;
using Tests.BLL.Core;
using Tests.DAL;
using Tests.Helpers;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// One table of the cloud sync as GalnoViaBLL runs it: a brand changed here is read from the
    /// SQL Server stand-in, mapped and posted to the cloud (a listener on 127.0.0.1), and once the
    /// cloud lists it back as saved, the local row is marked saved.
    /// </summary>
    public class GalnoViaSyncTests : IDisposable
    {
        readonly Guid ide = Guid.NewGuid();

        public GalnoViaSyncTests()
        {
            ArqIDLocal.write();
            BaseGalnoViaMapper.Initialize();
        }

        public void Dispose()
        {
            var db = new MarcaDAL();
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, new List<Guid> { ide });
            db.del();
        }

        Marca lerLocal()
        {
            var db = new MarcaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        [Fact]
        public void a_brand_changed_here_is_posted_to_the_cloud_and_marked_saved_when_the_cloud_lists_it()
        {
            int codigo = new Random().Next(100000, 999999);
            new MarcaDAL().save(new Marca { Ide = ide, Codigo = codigo, Nome = "Marca da nuvem", Data_Alteracao = DateTime.Now, SaveWeb = false });
            var salvaNaNuvem = DateTime.Now.AddMinutes(1);

            using (var nuvem = new LocalHttpServer(
                (200, "[]"),
                (200, "{\"error\":false}"),
                (200, $"[{{\"ide\":\"{ide}\",\"codigo\":{codigo},\"nome\":\"Marca da nuvem\",\"saveWeb\":true,\"status\":0,\"dataAlteracao\":\"{salvaNaNuvem:s}\"}}]"),
                (200, "{\"error\":false}")))
            {
                Login.get.Bridge = new Bridge_Config();
                Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia = nuvem.Url + "/api";
                Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia = Guid.NewGuid();
                GalnoViaBLL.DateRangeToSync = new DateRangeVr(DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));
                GalnoViaBLL.errorHistory = string.Empty;

                // First pass: nothing to download, the brand goes up. Second pass: the cloud
                // lists it back as saved.
                new MarcaSyncWebBLL().sync();
                new MarcaSyncWebBLL().sync();

                Assert.Empty(GalnoViaBLL.errorHistory);
                Assert.StartsWith("/api/marca/bridge?", nuvem.Requests[0].PathAndQuery);
                Assert.Equal("POST", nuvem.Requests[1].Method);
                var enviada = JArray.Parse(nuvem.Requests[1].Body).Single(i => (Guid)i["ide"] == ide);
                Assert.Equal(codigo, (int)enviada["codigo"]);
                Assert.Equal("Marca da nuvem", (string)enviada["nome"]);
                Assert.False((bool)enviada["saveWeb"]);
            }

            Assert.True(lerLocal().SaveWeb);
        }

        /// <summary>
        /// A line posted at another branch, as the stock sync hands it on (MovimentoProdutoSyncWebBLL
        /// saveLastModified), moves this branch's stock once; reversed there after it was synced,
        /// it moves it back: a purchase line of 10 +10 then -10, a sale line of 3 -3 then +3.
        /// </summary>
        [Theory]
        [InlineData("E", 10)]
        [InlineData("S", -3)]
        public void a_line_synced_moves_the_stock_and_its_reversal_synced_after_takes_it_back(string tipo, int movido)
        {
            CoreLogin.entrar(true);
            var produto = Tests.BLL.Mv.MovimentoDados.produto("SINCRONIZADO");
            var linha = new Movimento_Produto { Ide = Guid.NewGuid(), Tipo = tipo, Filial = Login.get.copyFilial, Produto = new Produto { Ide = produto.Ide }, Qtde = Math.Abs(movido), Efetivado_Estoque = true };
            decimal estoque() => Estoque_AtualBLL.get(Login.get.Filial.Codigo, produto).Qtde;

            Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(linha, null);
            Assert.Equal(movido, estoque());

            Movimento_ProdutoBLL.setaDadosDeEfetivacao(linha, false, false);
            Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(linha, null);
            Assert.Equal(0, estoque());
        }
    }
}
