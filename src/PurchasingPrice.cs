/// <summary>
/// A store product's price: the store's localized text and its amount
/// </summary>
public class PurchasingPrice
{
    public string StringPrice;
    public decimal DecimalPrice;
}
