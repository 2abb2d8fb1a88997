using System;
using BLL;
using BLL.Configs;
using Entity;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The class register (ClasseUI): "Novo código" gives the next free code and the class is
    /// saved under it; once a product classification names it, the waiter app's class tiles
    /// (ClasseBLL.listForGourmet, under listClasseWS) list it.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ClasseTests
    {
        [Fact]
        public void a_new_class_takes_the_next_code_and_shows_on_the_waiter_tiles()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            int codigo = ClasseBLL.nextCodigo();
            var classe = ClasseBLL.get(codigo);
            classe.Codigo = codigo;
            classe.Nome = "BEBIDAS " + codigo;
            classe.DataAlteracao = DateTime.Now;
            ClasseBLL.saveTransaction(classe);
            Assert.Equal(codigo + 1, ClasseBLL.nextCodigo());

            // The waiter app's login loads the Gourmet settings.
            Login.get.Gourmet = Gourmet_ConfigBLL.get();
            Classificacao_MercadologicaBLL.saveTransaction(new Classificacao_Mercadologica { Classe = classe, Filial = 0 });
            Assert.Contains(ClasseBLL.listForGourmet(), i => i.Codigo == codigo && i.Nome == classe.Nome);
        }

        /// <summary>A class first saved as deleted (as a deleted class copied in) stays deleted: its code finds none.</summary>
        [Fact]
        public void a_class_first_saved_as_deleted_stays_deleted()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            int codigo = ClasseBLL.nextCodigo();
            ClasseBLL.saveTransaction(new Classe { Codigo = codigo, Nome = "APAGADA " + codigo, Status = (int)global::Util.Enumerators.Registro.Status.Apagado });
            Assert.Equal(0, ClasseBLL.get(codigo).Codigo);
        }
    }
}
