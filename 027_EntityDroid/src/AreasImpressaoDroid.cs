/*
 * Holds a print area's identifier and name, both starting as empty values.
 */
using System;

namespace EntityDroid
{
    public class AreasImpressaoDroid
    {
        public Guid AreaImpressao__Ide { get; set; } = Guid.Empty;

        public string AreaImpressao__Nome { get; set; } = string.Empty;

        public AreasImpressaoDroid()
        { }
    }
}
