/*
 * Order as read from the API, with nested customer, line items, shipping address, pickup point,
 * payment details and client details. The constructor gives every property an empty string, zero,
 * default date, true or a new nested object, so fields absent from the JSON keep those values
 * instead of null. The payment checks at the end compare payment_status with the text descriptions
 * of the PaymentStatusNuvemShop values.
 */
using Entity.Enumerators.BridgeEnumerators;
using NuvemShopEnumerators = Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;
using ApiNuvemShop.Model;
using ApiNuvemShop.Request;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace ApiNuvemShop.Response
{
    public class OrderResponse : BaseResponseNuvemShop
    {
        #region Properties

        public string token { get; set; }
        public string number { get; set; }
        public CustomerResponse customer { get; set; }
        /// <summary>
        /// Line items are read into the ProductRequest model rather than a response type.
        /// </summary>
        public List<ProductRequest> products { get; set; }
        public string note { get; set; }
        public string owner_note { get; set; }
        /// <summary>
        /// The money fields are nullable but start at zero; a field missing from the JSON reads as
        /// 0, while an explicit JSON null leaves null.
        /// </summary>
        public decimal? discount { get; set; }
        public decimal? subtotal { get; set; }
        public decimal? total { get; set; }
        public decimal? total_usd { get; set; }
        public string currency { get; set; }
        public string language { get; set; }
        public string gateway { get; set; }
        public string shipping { get; set; }
        public string shipping_pickup_type { get; set; }
        public string shipping_store_branch_name { get; set; }
        public ShippingAddressResponse shipping_address { get; set; }
        public string shipping_tracking_number { get; set; }
        /// <summary>
        /// The day counts follow the same rule: 0 when absent, null only when the JSON sends null.
        /// </summary>
        public int? shipping_min_days { get; set; }
        public int? shipping_max_days { get; set; }
        public decimal? shipping_cost_owner { get; set; }
        public decimal? shipping_cost_customer { get; set; }
        public string shipping_option { get; set; }
        public string shipping_option_code { get; set; }
        public string shipping_option_reference { get; set; }
        public ShippingPickupResponse shipping_pickup_details { get; set; }
        public string shipping_tracking_url { get; set; }
        public string billing_address { get; set; }
        public string billing_number { get; set; }
        public string billing_floor { get; set; }
        public string billing_locality { get; set; }
        public string billing_zipcode { get; set; }
        public string billing_city { get; set; }
        public string billing_province { get; set; }
        public string billing_country { get; set; }
        /// <summary>
        /// extra is read into a Language object.
        /// </summary>
        public Language extra { get; set; }
        public string storefront { get; set; }
        public decimal? weight { get; set; }
        public string status { get; set; }
        public string payment_status { get; set; }
        public string shipping_status { get; set; }
        public string next_action { get; set; }
        public PaymentDetailsResponse payment_details { get; set; }
        /// <summary>
        /// The dates start at Tool.getDefaultDateTime rather than null, so code testing whether an
        /// order was shipped or paid must compare against that default.
        /// </summary>
        public DateTime? shipped_at { get; set; }
        public DateTime? paid_at { get; set; }
        public string cancel_reason { get; set; }
        public DateTime? created_at { get; set; }
        public DateTime? updated_at { get; set; }
        public ClientDetailsResponse client_details { get; set; }
        public string reason { get; set; }
        /// <summary>
        /// email and restock are plain bools that default to true when the JSON omits them.
        /// </summary>
        public bool email { get; set; }
        public bool restock { get; set; }

        #endregion Properties

        #region Constructor

        public OrderResponse()
        {
            token = string.Empty;
            number = string.Empty;
            customer = new CustomerResponse();
            products = new List<ProductRequest>();
            note = string.Empty;
            owner_note = string.Empty;
            discount = 0.00M;
            subtotal = 0.00M;
            total = 0.00M;
            total_usd = 0.00M;
            currency = string.Empty;
            language = string.Empty;
            gateway = string.Empty;
            shipping = string.Empty;
            shipping_pickup_type = string.Empty;
            shipping_store_branch_name = string.Empty;
            // Nested objects are created up front, so callers can read shipping_address,
            // shipping_pickup_details, payment_details and client_details without a null check
            // when the JSON omits them.
            shipping_address = new ShippingAddressResponse();
            shipping_tracking_number = string.Empty;
            shipping_min_days = 0;
            shipping_max_days = 0;
            shipping_cost_owner = 0.00M;
            shipping_cost_customer = 0.00M;
            shipping_option = string.Empty;
            shipping_option_code = string.Empty;
            shipping_option_reference = string.Empty;
            shipping_pickup_details = new ShippingPickupResponse();
            shipping_tracking_url = string.Empty;
            billing_address = string.Empty;
            billing_number = string.Empty;
            billing_floor = string.Empty;
            billing_locality = string.Empty;
            billing_zipcode = string.Empty;
            billing_city = string.Empty;
            billing_province = string.Empty;
            billing_country = string.Empty;
            extra = new Language();
            storefront = string.Empty;
            weight = 0.00M;
            status = string.Empty;
            payment_status = string.Empty;
            shipping_status = string.Empty;
            next_action = string.Empty;
            payment_details = new PaymentDetailsResponse();
            shipped_at = Tool.getDefaultDateTime();
            paid_at = Tool.getDefaultDateTime();
            cancel_reason = string.Empty;
            created_at = Tool.getDefaultDateTime();
            updated_at = Tool.getDefaultDateTime();
            client_details = new ClientDetailsResponse();
            reason = string.Empty;
            email = true;
            restock = true;
        }

        #endregion Constructor

        #region Payment Status

        /// <summary>
        /// Each check is an exact, case-sensitive match of payment_status against one description,
        /// so at most one of the six can be true. The constructor's empty string makes all six
        /// false. payment_status must not be null: an explicit null in the JSON makes these calls
        /// throw.
        /// </summary>
        public bool isPaid() => payment_status.Equals(NuvemShopEnumerators.PaymentStatusNuvemShop.paid.toStringDescription());
        public bool isAuthorized() => payment_status.Equals(NuvemShopEnumerators.PaymentStatusNuvemShop.authorized.toStringDescription());
        public bool isPending() => payment_status.Equals(NuvemShopEnumerators.PaymentStatusNuvemShop.pending.toStringDescription());
        public bool isAbandoned() => payment_status.Equals(NuvemShopEnumerators.PaymentStatusNuvemShop.abandoned.toStringDescription());
        public bool isRefunded() => payment_status.Equals(NuvemShopEnumerators.PaymentStatusNuvemShop.refunded.toStringDescription());
        public bool isVoided() => payment_status.Equals(NuvemShopEnumerators.PaymentStatusNuvemShop.voided.toStringDescription());
        #endregion Payment Status
    }
}
