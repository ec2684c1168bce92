/*
 * Card brand, where None at zero means no brand is set.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum CardType
    {
        None = 0,
        Visa = 1,
        MasterCard = 2,
        AmericanExpress = 3,
        Discover = 4,
        Diners = 5
    }
}
