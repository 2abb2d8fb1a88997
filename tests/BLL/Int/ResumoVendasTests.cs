using System;
using System.Collections.Generic;
using BLL;
using DAL;
using Entity;
using Tests.DAL;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// The sales summaries the cloud sync keeps here (saveLastModified), read back by the Ides the
    /// cloud lists (listRegistrosLocal).
    /// </summary>
    public class ResumoVendasTests
    {
        [Fact]
        public void a_saved_summary_is_listed_by_its_ide()
        {
            ArqIDLocal.write();
            var resumo = new ResumoVendas { Ide = Guid.NewGuid(), Data = DateTime.Today, DataAlteracao = DateTime.Now, Filial = 1, TotalFinalVendas = 150.50m, TotalVendasDia = 3 };
            new ResumoVendasDAL().saveLastModified(resumo);

            var lidos = ResumoVendasBLL.listResumoVendasByIde(new List<Guid> { resumo.Ide, Guid.NewGuid() });

            var lido = Assert.Single(lidos);
            Assert.Equal((resumo.Ide, 150.50m, 3), (lido.Ide, lido.TotalFinalVendas, lido.TotalVendasDia));
        }
    }
}
