using System.Linq;
using Entity;
using Entity.Configs;
using Xunit;

namespace Tests.Entity
{
    /// <summary>
    /// A settings combo filled from an enum offers each value once, also when callers know a value
    /// under more than one name.
    /// </summary>
    public class EnumComboTests
    {
        [Fact]
        public void each_value_of_an_enum_is_one_item_of_its_combo()
        {
            var itens = EnumExtends<Saida_Config.APOS_EFETIVAR>.getRangeItemComboBoxByEnum();

            Assert.Equal(itens.Select(i => i.Value).Distinct().Count(), itens.Length);
            Assert.Equal(System.Enum.GetValues(typeof(Saida_Config.APOS_EFETIVAR)).Cast<int>().Distinct().Count(), itens.Length);
        }
    }
}
