using System;
using System.ComponentModel;
using System.Reflection;
using ApiIfood;
using BLL;
using BLL.Ifood;
using DAL;
using Entity;
using Entity.Configs;
using Tests.BLL.Core;
using Tests.BLL.Mv;
using Tests.Helpers;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The iFood status upload as IfoodBLL.runSyncIfood makes it for each store behind its serial
    /// check (the store's token, then the pending statuses): an order still pending in
    /// preparation is confirmed to iFood (a listener on 127.0.0.1).
    /// </summary>
    public class IfoodStatusTests
    {
        [Fact]
        public void a_pending_order_in_preparation_is_confirmed_to_ifood()
        {
            CoreLogin.entrar(true);
            var venda = MovimentoDados.movimento(MovimentoDados.operacao("VENDA IFOOD", "S", Operacao.TIPO.VENDA));
            venda.IdIfood = Guid.NewGuid();
            venda.ReferenceIfood = Guid.NewGuid().ToString();
            new MovimentoDAL().save(venda);
            Movimento_Delivery_StatusBLL.genNewDeliveryStatus(venda.Ide, Movimento_Delivery_Status.DELIVERY_STATUS.PREPARACAO, true);

            using (var ifood = new LocalHttpServer((202, "")))
            {
                ConnectionIfoodCore.get.Host = ifood.Url;
                IfoodBLL.worker = new BackgroundWorker { WorkerReportsProgress = true };
                IfoodBLL.logHistory = IfoodBLL.errorHistory = string.Empty;
                // A store whose token is still valid asks for no new one.
                TokenIfoodBLL.generateAccessToken(new BridgeConfigIFood { AccessTokenIFood = "TOKEN", DateExpireInIFood = DateTime.Now.AddHours(1), NomeLojaIFood = "LOJA", IdLojaIFood = Guid.NewGuid() });

                typeof(IfoodBLL).GetMethod("uploadDeliverysPendentes", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

                Assert.Contains(ifood.Requests, r => r.Method == "POST" && r.PathAndQuery == $"/order/v1.0/orders/{venda.ReferenceIfood}/confirm");
            }
        }
    }
}
