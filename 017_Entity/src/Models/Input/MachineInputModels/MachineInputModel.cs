/*
 * Sends a serial with a list of Machine records; the list starts null.
 */
using System.Collections.Generic;

namespace Entity.Models.Input.MachineInputModels
{
    public class MachineInputModel
    {
        public string Serial { get; set; }
        public List<Machine> Machines { get; set; }
    }
}
