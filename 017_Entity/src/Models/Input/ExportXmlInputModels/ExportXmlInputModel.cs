/*
 * Groups the parameters of an XML export request: a serial, up to two accountant names and emails,
 * a client email, an email id and a DataIn to DataFn date range. No defaults are set.
 */
using System;

namespace Entity.Models.Input.ExportXmlInputModels
{
    public class ExportXmlInputModel
    {
        public string Serial { get; set; }
        public string EmailContador { get; set; }
        public string EmailContador2 { get; set; }
        public string NomeContador { get; set; }
        public string NomeContador2 { get; set; }
        public string EmailCliente { get; set; }
        public string EmailId { get; set; }
        public DateTime DataIn { get; set; }
        public DateTime DataFn { get; set; }
    }
}
