/*
 * Static helpers that build test records with codes from Livre.codigo between 100000 and 800000.
 * operacao and produto save their record at once. movimento only builds a movement in memory, with
 * its lines and totals, and leaves saving to the caller.
 */
using System;
using DAL;
using Entity;
using Util.Extensions;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// Records of a test of its own on the SQL Server stand-in (codes no other test uses): an
    /// operation, a product, a movement of the logged-in branch with its lines.
    /// </summary>
    static class MovimentoDados
    {
        /// <summary>
        /// Every code in these helpers comes from here; produto turns it into a string.
        /// </summary>
        public static int codigo() => Livre.codigo(Livre.Cadastros, 100000, 800000);

        public static Operacao operacao(string nome, string entradaSaida, Operacao.TIPO tipo)
        {
            // Tipo is stored as the enum's description string.
            var o = new Operacao { Ide = Guid.NewGuid(), Codigo = codigo(), Nome = nome, Entrada_Saida = entradaSaida, Tipo = tipo.toStringDescription() };
            new OperacaoDAL().save(o);
            return o;
        }

        public static Produto produto(string nome, bool fabricado = false)
        {
            // Each product controls stock and gets a fixed NCM.
            var p = new Produto { Ide = Guid.NewGuid(), Codigo = codigo().ToString(), Nome = nome, NCM = "96081000", Controlar_Estoque = true, Tipo = Produto.TIPO.NORMAL.toStringDescription(), Fabricado = fabricado };
            new ProdutoDAL().save(p);
            return p;
        }

        public static Movimento movimento(Operacao operacao, params (Produto produto, decimal qtde, decimal unitario)[] itens)
        {
            // Branch and seller are copied from Login.get. Only "S" gives SAIDA; any other value
            // gives ENTRADA.
            var m = new Movimento { Ide = Guid.NewGuid(), Data = DateTime.Now, Filial = Login.get.copyFilial, Operacao = operacao, Tipo_Operacao = operacao.Tipo, Vendedor = Login.get.copyUser,
                Tipo = (operacao.Entrada_Saida == "S" ? Movimento.TIPO_MOVIMENTO.SAIDA : Movimento.TIPO_MOVIMENTO.ENTRADA).toStringDescription() };
            foreach (var i in itens)
                m.Produtos.Add(new Movimento_Produto
                {
                    Ide = Guid.NewGuid(), Movimento__Ide = m.Ide, Linha = m.Produtos.Count + 1, Filial = m.Filial, Produto = i.produto, Qtde = i.qtde, Valor_Unit = i.unitario,
                    Valor_Total = i.qtde * i.unitario, Tipo = (operacao.Entrada_Saida == "S" ? Movimento_Produto.TIPO.SAIDA : Movimento_Produto.TIPO.ENTRADA).toStringDescription()
                });
            // Totals are computed once all lines are present.
            m.calcTotais();
            return m;
        }
    }
}
