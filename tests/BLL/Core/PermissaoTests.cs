using System;
using BLL;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.ConfiguracaoEnumerators.FuncionarioEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using Util.Exceptions;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// The permission check path on the SQL Server stand-in: a group's rights on a screen, stored
    /// as Permissao_Tipo bits by PermissaoBLL, read back by PermissionValidatorBLL for the
    /// logged-in user.
    /// </summary>
    [Collection("ArqID.txt")]
    public class PermissaoTests : IDisposable
    {
        readonly Funcionario usuario;
        readonly Permissao permissao;

        public PermissaoTests()
        {
            usuario = CoreLogin.entrar(superusuario: false);
            // The group may open and record groups, not delete them.
            permissao = new Permissao { Grupo__Ide = usuario.Permissao_Grupo.Ide, Permissao_Id = Tela.Grupo.Codigo, Acessar = true, Gravar = true };
            PermissaoBLL.save(permissao);
        }

        public void Dispose()
        {
            var db = new PermissaoDAL();
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, permissao.Ide));
            db.del();
        }

        [Fact]
        public void the_rights_are_stored_as_bits_and_read_back()
        {
            Permissao lida = PermissaoBLL.get(new Permissao { Grupo__Ide = usuario.Permissao_Grupo.Ide, Permissao_Id = Tela.Grupo.Codigo });

            Assert.Equal((int)Permissao.Permissions.Access | (int)Permissao.Permissions.Write, lida.Permissao_Tipo);
            Assert.True(lida.Acessar);
            Assert.True(lida.Gravar);
            Assert.False(lida.Apagar);
            Assert.False(lida.Permitir);
        }

        [Fact]
        public void a_granted_kind_passes_and_another_is_refused()
        {
            Assert.True(PermissionValidatorBLL.valPermissaoBool(Tela.Grupo, TipoPermissionEnumerator.Acessar));
            Assert.True(PermissionValidatorBLL.valPermissao(Tela.Grupo, TipoPermissionEnumerator.Gravar));

            Assert.False(PermissionValidatorBLL.valPermissaoBool(Tela.Grupo, TipoPermissionEnumerator.Apagar));
            var erro = Assert.Throws<ExceptionFP>(() => PermissionValidatorBLL.valPermissao(Tela.Grupo, TipoPermissionEnumerator.Apagar));
            Assert.Contains(Tela.Grupo.Codigo.ToString(), erro.Message);
        }

        [Fact]
        public void a_screen_without_rights_is_refused_a_superuser_passes_an_inactive_user_is_refused()
        {
            Assert.False(PermissionValidatorBLL.valPermissaoBool(Tela.Produto, TipoPermissionEnumerator.Acessar));

            usuario.Permissao_Grupo.Superusuario = true;
            Assert.True(PermissionValidatorBLL.valPermissaoBool(Tela.Produto, TipoPermissionEnumerator.Apagar));

            usuario.Inativo = true;
            Assert.False(PermissionValidatorBLL.valPermissaoBool(Tela.Grupo, TipoPermissionEnumerator.Acessar));
            Assert.Throws<ExceptionFP>(() => PermissionValidatorBLL.valPermissao(Tela.Grupo, TipoPermissionEnumerator.Acessar));
        }

        /// <summary>
        /// Each check reads the box its key offers: the group-permission window opened by its key alone
        /// (PermissaoGrupoUI: valPermissao(Tela.Grupo_Permissoes)), the customer save (Cliente.xaml.cs:
        /// saveWithValidPermissionTransaction, key Cliente of Gravar/Apagar) and the rule of cloning an
        /// operation (OperacaoBLL.cloneOperacao, a Permitir-only key) pass with that box and are refused
        /// with the key's message without it.
        /// </summary>
        [Fact]
        public void a_window_a_save_and_a_rule_pass_with_the_box_their_key_offers()
        {
            var cliente = new Cli_For { Codigo = Livre.codigo("Cli_For", 800000, 99999), Nome = "CLIENTE PERMISSAO", Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() };
            var operacao = new Operacao { Codigo = Livre.codigo("Operacao", 5000, 3000, seguidos: 2), Nome = "VENDA PERMISSAO", Entrada_Saida = "S", Tipo = Operacao.TIPO.VENDA.toStringDescription() };
            OperacaoBLL.save(operacao);
            Assert.Contains("Permissão 158: ", Assert.Throws<ExceptionFP>(() => PermissionValidatorBLL.valPermissao(Tela.Grupo_Permissoes)).Message);
            Assert.Contains("Permissão 389: ", Assert.Throws<ExceptionFP>(() => Cli_ForBLL.saveWithValidPermissionTransaction(cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE.ModuloVendasPos)).Message);
            Assert.Contains("Permissão 553: ", Assert.Throws<ExceptionFP>(() => OperacaoBLL.cloneOperacao(operacao, operacao.Codigo + 1)).Message);

            PermissaoBLL.save(new Permissao { Grupo__Ide = usuario.Permissao_Grupo.Ide, Permissao_Id = Tela.Grupo_Permissoes.Codigo, Acessar = true });
            PermissaoBLL.save(new Permissao { Grupo__Ide = usuario.Permissao_Grupo.Ide, Permissao_Id = Tela.Cliente.Codigo, Gravar = true });
            PermissaoBLL.save(new Permissao { Grupo__Ide = usuario.Permissao_Grupo.Ide, Permissao_Id = Tela.PermiteClonarOperacao.Codigo, Permitir = true });
            Assert.True(PermissionValidatorBLL.valPermissao(Tela.Grupo_Permissoes));
            Cli_ForBLL.saveWithValidPermissionTransaction(cliente, Cli_For.VALIDACAO_CADASTRO_CLIENTE.ModuloVendasPos);
            Assert.Equal(cliente.Ide, Cli_ForBLL.get(cliente.Codigo).Ide);
            Assert.Equal(operacao.Codigo + 1, OperacaoBLL.cloneOperacao(operacao, operacao.Codigo + 1).Codigo);
        }

        /// <summary>
        /// A group that has the branch as report-only (PermissaoGrupoUI's "Apenas relatório") is
        /// refused at the Gourmet's login (LoginUI: checkFilial(Gourmet)) as at MibeVio's and the
        /// PDV's (checkFilial(Acessar)); its reports of the branch pass.
        /// </summary>
        [Fact]
        public void a_report_only_branch_refuses_the_gourmets_login()
        {
            usuario.Permissao_Grupo.Filiais.Add(new Permissao_Grupo_Filial { Grupo__Ide = usuario.Permissao_Grupo.Ide, Filial__Codigo = Login.get.Filial.Codigo, Apenas_Relatorio = true });

            Assert.Contains("entrar nessa filial", Assert.Throws<ExceptionFP>(() => usuario.checkFilial(PermissaoAcessoFilial.Gourmet)).Message);
            usuario.checkFilial(PermissaoAcessoFilial.Relatorio);
        }
    }
}
