/*
 * Helpers for the integration: mapping a financial movement to a payment-type code, building the
 * Basic authorization value, and appending log entries. The three log methods share one daily text
 * file under the application's log folder and write only when Login.get.VerboseMode is on. API
 * calls them around every request, and they swallow any I/O error so that logging never interrupts
 * a send.
 */
using System;
using System.IO;
using System.Text;
using ApiScanntech.Models;
using ApiScanntech.Requests;
using Entity;
using Newtonsoft.Json;
using Util;
using Util.Extensions;

namespace ApiScanntech.Utilities
{
    public static class ToolScanntech
    {
        public static int getCodigoMonedaByTipoMovimentoFinanceiro(this Movimento_Financeiro obj)
        {
            if (obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.D.toStringDescription()) ||
                obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.X.toStringDescription()) ||
                obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.I.toStringDescription()))
                return MovimientoPagoRequest.CODIGO_TIPO_PAGO.EFECTIVO.toInt();
            if (obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.T.toStringDescription()))
            {
                // AdministradoraCartao is dereferenced here, so a T movement needs one; any card
                // type other than the CRÉDITO description counts as debit.
                return obj.AdministradoraCartao.Tipo.Equals(Entity.AdministradoraCartao.TIPO_CARTAO.CRÉDITO.toStringDescription())
                    ? MovimientoPagoRequest.CODIGO_TIPO_PAGO.CREDITO.toInt() 
                    : MovimientoPagoRequest.CODIGO_TIPO_PAGO.DEBITO.toInt();
            }

            if (obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.C.toStringDescription()))
                return MovimientoPagoRequest.CODIGO_TIPO_PAGO.CHEQUE.toInt();
            
            if (obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.P.toStringDescription()))
                return MovimientoPagoRequest.CODIGO_TIPO_PAGO.CREDITO.toInt();
            
            if (obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.L.toStringDescription()) || 
                obj.Tipo.Equals(Entity.Movimento_Financeiro.TIPO.V.toStringDescription()))
                return MovimientoPagoRequest.CODIGO_TIPO_PAGO.VALE.toInt();
            
            return MovimientoPagoRequest.CODIGO_TIPO_PAGO.EFECTIVO.toInt();
        }

        /// <summary>
        /// Joins user and password with a colon and Base64-encodes the UTF-8 bytes, the form the
        /// Basic scheme expects; for example a and b give YTpi.
        /// </summary>
        public static string getCryptoAuthentication(string usuario, string senha)
        {
            string credentials = usuario + ":" + senha;
            
            byte[] toEncodeAsBytes = null;
            toEncodeAsBytes = System.Text.Encoding.UTF8.GetBytes(credentials);

            string returnValue = Convert.ToBase64String(toEncodeAsBytes);

            return returnValue ?? "";

        }

        /// <summary>
        /// Writes the log object as JSON under a timestamp; API uses it for 400 replies, pairing
        /// the request with the parsed reply.
        /// </summary>
        public static void saveLog(ScanntechLog log)
        {
            if(!Login.get.VerboseMode) return;
            
            // Any exception from creating the folder or from opening or writing the file is
            // swallowed, so a failed write loses only this entry.
            try
            {
                string logDir = AppDomain.CurrentDomain.BaseDirectory + "\\log\\Scanntech";
                Tool.createDirectory(logDir);
                // The file is named after the current date as yyyyMMdd, so entries roll over to a
                // new file each day; Append creates the file when it is missing and adds to its
                // end.
                using (var file = File.Open(logDir+"\\"+DateTime.Now.Date.ToString("yyyyMMdd")+".txt", FileMode.Append))
                using (StreamWriter stream = new StreamWriter(file))
                {
                    stream.WriteLine($"DATA: {DateTime.Now}{Environment.NewLine}OBJETO: {JsonConvert.SerializeObject(log)}{Environment.NewLine}");
                }
            }
            catch {}
        }
        
        /// <summary>
        /// Records the URL, the request body and the response text; API calls it with the status
        /// code and body after each reply and with the full exception message on failure.
        /// </summary>
        public static void saveLogRequest(string url, string request, string response)
        {
            if(!Login.get.VerboseMode) return;
            
            try
            {
                string logDir = AppDomain.CurrentDomain.BaseDirectory + "\\log\\Scanntech";
                Tool.createDirectory(logDir);
                using (var file = File.Open(logDir+"\\"+DateTime.Now.Date.ToString("yyyyMMdd")+".txt", FileMode.Append))
                using (StreamWriter stream = new StreamWriter(file))
                {
                    stream.WriteLine($"DATA: {DateTime.Now}{Environment.NewLine}URL: {url}{Environment.NewLine}REQUEST: {request}{Environment.NewLine}RESPONSE: {response}{Environment.NewLine}");
                }
            }
            catch {}
        }
        
        /// <summary>
        /// Free-text variant, using the same file and the same verbose-mode check.
        /// </summary>
        public static void saveLog(string log)
        {
            if(!Login.get.VerboseMode) return;
            
            try
            {
                string logDir = AppDomain.CurrentDomain.BaseDirectory + "\\log\\Scanntech";
                Tool.createDirectory(logDir);
                using (var file = File.Open(logDir+"\\"+DateTime.Now.Date.ToString("yyyyMMdd")+".txt", FileMode.Append))
                using (StreamWriter stream = new StreamWriter(file))
                {
                    stream.WriteLine($"DATA: {DateTime.Now}{Environment.NewLine}LOG: {log}{Environment.NewLine}");
                }
            }
            catch {}
        }
    }
}
