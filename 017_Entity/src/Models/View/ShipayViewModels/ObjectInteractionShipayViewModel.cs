/*
 * Order status, order creation and refund replies for Shipay. The status helpers compare status
 * with fixed lowercase strings, case-sensitively, so a null status throws NullReferenceException.
 * getQrCode pulls the base64 image out of qr_code, accepting either bare base64 or a string with
 * exactly one semicolon.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Util.Exceptions;

namespace Entity.Models.View.ShipayViewModels
{
    public class OrderStatusViewModel
    {
        public String order_id { get; set; }
        public String status { get; set; }
        public decimal balance { get; set; }
        public decimal paid_amount { get; set; }
        public decimal total_order { get; set; }
        public DateTime created_at { get; set; }
        public DateTime payment_date { get; set; }
        public DateTime updated_at { get; set; }
        public String wallet { get; set; }
        public String external_id { get; set; }

        public bool isCompleted() => this.status.Equals("approved");
        public bool isCancelled() => this.status.Equals("cancelled");
        public bool isRefunded() => this.status.Equals("refunded");


        /// <summary>
        /// True while created_at plus one hour is at or after UtcNow. DateTime comparison ignores
        /// Kind, so created_at must hold a UTC value or the window shifts by the local offset.
        /// </summary>
        public bool isPendingWithinTimeout() => this.created_at.AddHours(1) >= DateTime.UtcNow;
    }

    public class OrderViewModel 
    {
        public String deep_link { get; set; }
        public String order_id { get; set; }
        public String pix_dict_key { get; set; }
        public String pix_psp { get; set; }
        public String qr_code { get; set; }
        public String qr_code_text { get; set; }
        public String status { get; set; }
        public String wallet { get; set; }

        public byte[] getQrCode()
        {
            //qr_code => "data:image/png;base64,iVBORw0KGgoBBBB(...)"
            //qr_code => "data:image/png;base64;iVBORw0KGgoBBBB(...)"
            String[] qrcodeSplit = this.qr_code.Split(new Char[]{ ';' });
            // Base64 text contains no semicolon or comma, so a single part is taken as bare
            // base64.
            if (qrcodeSplit.Length.Equals(1))
                return Convert.FromBase64String(qrcodeSplit[0]);
            else if (qrcodeSplit.Length.Equals(2))
            {
                // With two parts, the text after the comma is decoded whatever comes before it:
                // "data:image/png;base64,AAAA" splits into "base64" and "AAAA". A second part
                // without a comma throws IndexOutOfRangeException.
                String[] qrcode = qrcodeSplit[1].Split(new char[] { ',' });

                switch (qrcode[0])
                {
                    case "base64":
                        return Convert.FromBase64String(qrcode[1]);
                    default:
                        return Convert.FromBase64String(qrcode[1]);
                }
            }
            else
            {
                // Three or more semicolon-separated parts throw ExceptionFP.
                throw new ExceptionFP();
            }
        }
        
    }

    public class RefundOrderViewModel
    {
        public String message { get; set; }
        public String order_id { get; set; }
        public String status { get; set; }

        public bool isRefunded() => this.status.Equals("refunded");
        public bool isRefundedPending() => this.status.Equals("refund_pending");
    }
}
