/*
 * Holds only a Guid identifier, with no other fields or behavior.
 */
using Newtonsoft.Json;
using System;

namespace EntityDroid
{
    public class ClassificacaoMercadologicaDroid
    {
        public Guid Ide { get; set; }
    }
}
