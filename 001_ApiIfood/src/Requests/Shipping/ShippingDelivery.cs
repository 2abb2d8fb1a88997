/*
 * Delivery part of a courier request: the quoted fee, the quote id and the address, the address
 * built from a person's address by getDeliveryAddress.
 */
using Entity;
using System;

namespace ApiIfood.Requests.Shipping
{
    public class ShippingDelivery
    {
        /// <summary>
        /// Decimal, so the fee is sent without binary rounding.
        /// </summary>
        public decimal merchantFee { get; set; }
        public Guid quoteId { get; set; }
        public ShippingAddress deliveryAddress { get; set; }
    }

    public class ShippingAddress
    {
        public string postalCode { get; set; }
        public string streetName { get; set; }
        public string streetNumber { get; set; }
        public string neighborhood { get; set; }
        public string complement { get; set; }
        public string reference { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public ShippingCoordinates coordinates { get; set; }

        /// <summary>
        /// Copies the address fields one to one and fixes the country as BR. Coordinates is always
        /// a new ShippingCoordinates, so latitude and longitude stay 0 unless the caller sets them
        /// afterwards.
        /// </summary>
        public static ShippingAddress getDeliveryAddress(EnderecoPessoa endereco)
        {
            return new ShippingAddress
            {
                postalCode = endereco.Cep,
                streetName = endereco.Logradouro,
                streetNumber = endereco.Numero,
                neighborhood = endereco.Bairro,
                complement = endereco.Complemento,
                reference = endereco.PontoReferencia,
                city = endereco.Cidade,
                state = endereco.Uf,
                country = "BR",
                coordinates = new ShippingCoordinates()
            };
        }
    }

    public class ShippingCoordinates
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
    }
}
