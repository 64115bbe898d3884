/// <summary>
/// Store product entry. price shows the currency code, then cost with group separators, for example
/// "X 1,200".
/// </summary>
public class IAPItemInfo
{
    public string productId;
    public int cost;
    public string currencyCode;

    public string price
    {
        get { return string.Format("{0} {1:#,##0}", currencyCode, cost); }
    }
}
