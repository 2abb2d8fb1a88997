/*
 * Reply from the waiter-call listing: a list of tables, empty by default, each with a table
 * identifier and an emission time.
 */
using ApiTelriBex.Models;
using System;
using System.Collections.Generic;
using Util;

namespace ApiTelriBex.Response
{
    public class WaiterResponse : BaseResponse
    {
        public List<WaiterMesaResponse> Mesas { get; set; }

        public WaiterResponse()
        {
            this.Mesas = new List<WaiterMesaResponse>();
        }
    }

    public class WaiterMesaResponse
    {
        public string Mesa { get; set; }
        public DateTime Emissao { get; set; }

        public WaiterMesaResponse()
        {
            this.Mesa = string.Empty;
            // The emission time holds the value from Tool.getDefaultDateTime until the JSON
            // supplies one.
            this.Emissao = Tool.getDefaultDateTime();
        }
    }
}
