/*
 * Three enums cover an online store's order status, payment method and payment status, and each
 * member carries a lowercase Description such as credit_card. Order status starts at 1, so its
 * default value 0 has no name. Payment method and payment status both start at 0.
 */
using System.ComponentModel;

namespace Entity.Enumerators.BridgeEnumerators.NuvemShopEnumerators;

/// <summary>
/// The two aliases come first and refer to members declared further down, which C# allows.
/// CancellationPending shares 12 and the text to cancel with ToCancel, and InProgress shares 6 with
/// Unfulfilled.
/// </summary>
public enum OrderStatusNuvemShop {
    // The names callers also use for these values.
    [Description("to cancel")]
    CancellationPending = ToCancel,
    [Description("unfulfilled")]
    InProgress = Unfulfilled,
    [Description("open")]
    Open = 1,
    [Description("authorized")]
    Authorized = 2,
    [Description("pending")]
    Pending = 3,
    [Description("paid")]
    Paid = 4,
    [Description("unpacked")]
    Unpacked = 5,
    [Description("unfulfilled")]
    Unfulfilled = 6,
    [Description("fulfilled")]
    Fulfilled = 7,
    [Description("abandoned")]
    Abandoned = 8,
    [Description("refunded")]
    Refunded = 9,
    [Description("voided")]
    Voided = 10,
    [Description("closed")]
    Closed = 11,
    [Description("to cancel")]
    ToCancel = 12,
    [Description("cancelled")]
    Cancelled = 13
}

/// <summary>
/// The values 0 to 8 follow the alphabetical order of their Description texts, from bank_debit to
/// wire_transfer.
/// </summary>
public enum TypesPaymentMethodNuvemShop {
    [Description("bank_debit")]
    BankDebit = 0,
    [Description("boleto")]
    Boleto = 1,
    [Description("cash")]
    Cash = 2,
    [Description("credit_card")]
    CreditCard = 3,
    [Description("debit_card")]
    DebitCard = 4,
    [Description("pix")]
    Pix = 5,
    [Description("ticket")]
    Ticket = 6,
    [Description("wallet")]
    Wallet = 7,
    [Description("wire_transfer")]
    WireTransfer = 8
}

/// <summary>
/// The same word has different numbers in the two status enums: paid is 4 in OrderStatusNuvemShop
/// but 2 here. Converting between them therefore has to go through the name or the Description, not
/// a cast.
/// </summary>
public enum PaymentStatusNuvemShop {
    [Description("authorized")]
    Authorized = 0,
    [Description("pending")]
    Pending = 1,
    [Description("paid")]
    Paid = 2,
    [Description("abandoned")]
    Abandoned = 3,
    [Description("refunded")]
    Refunded = 4,
    [Description("voided")]
    Voided = 5,
    // The names OrderResponse checks the store's payment_status with, one for each status above.
    [Description("authorized")]
    authorized = Authorized,
    [Description("pending")]
    pending = Pending,
    [Description("paid")]
    paid = Paid,
    [Description("abandoned")]
    abandoned = Abandoned,
    [Description("refunded")]
    refunded = Refunded,
    [Description("voided")]
    voided = Voided
}
