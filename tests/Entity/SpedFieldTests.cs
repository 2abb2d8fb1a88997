using System;
using System.Text;
using Entity;
using Xunit;

namespace Tests.Entity
{
    /// <summary>
    /// The field rules every SPED record line is written with (Extensions.writeSPEDField).
    /// </summary>
    public class SpedFieldTests
    {
        [Fact]
        public void a_line_opens_with_a_pipe_and_each_field_ends_with_one_in_the_layout_form()
        {
            var linha = new StringBuilder();
            linha.writeSPEDField("C190", true, 4);
            linha.writeSPEDField("  Caneta | azul  ", false, 6);
            linha.writeSPEDField(55, 2);
            linha.writeSPEDField(7, 3);
            linha.writeSPEDField(1234.5m, 2);
            linha.writeSPEDField(0.123456m, 6);
            linha.writeSPEDField(new DateTime(2024, 1, 5));
            linha.writeSPEDField((string)null);
            linha.writeSPEDField((decimal?)null);

            // Text loses the SPED separator, is cut to its size and trimmed; numbers pad with zeros
            // and take a comma; dates are ddMMyyyy; nothing is an empty field.
            Assert.Equal("|C190|Caneta|55|007|1234,50|0,123456|05012024|||", linha.ToString());
        }
    }
}
