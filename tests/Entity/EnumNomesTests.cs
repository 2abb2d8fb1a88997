using System;
using System.Linq;
using Entity;
using Entity.Configs;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Xunit;

namespace Tests.Entity
{
    /// <summary>
    /// The enums whose member names are stored, printed, sent or compared with text kept
    /// elsewhere: each value has one name only, so the text it gives (ToString) is the name the
    /// stored rows, layouts and files carry.
    /// </summary>
    public class EnumNomesTests
    {
        [Fact]
        public void each_value_of_an_enum_used_as_text_has_the_one_name_its_rows_carry()
        {
            var enums = new[]
            {
                typeof(LayoutImpressao.CUSTOM_FIELDS), typeof(LayoutImpressao.GRUPO), typeof(Financeiro_Conta.TELA_LINK), typeof(Financeiro_Conta.SITUACAO),
                typeof(NFe_WebService.TIPO), typeof(NFe_WebService.Servico_ID), typeof(Tela.CONFIGS), typeof(TipoPermissionEnumerator),
                typeof(Movimento_NFe.SITUACAO), typeof(Movimento_NFe.MODELO), typeof(Movimento.TIPO_MOVIMENTO), typeof(Produto_Search_Config.WINDOWS_PROD_SEARCH),
                typeof(MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG), typeof(Cli_For_Search_Config.WINDOWS_CLI_FOR_SEARCH), typeof(Mesa.TIPO_MESA),
                typeof(global::Entity.Enumerators.TefEnumerators.SmartTefEnumerators.PaymentMethodEnumerator),
                typeof(global::Entity.Enumerators.TefEnumerators.DestaxaEnumerators.TipoColetaDestaxaEnumerator),
                typeof(global::Entity.Enumerators.ProdutoEnumerators.AgrupamentoClassificacaoMercadologicaEnumerator),
            };
            Assert.All(enums, e => Assert.All(Enum.GetNames(e), nome => Assert.Equal(nome, Enum.Parse(e, nome).ToString())));
        }
    }
}
