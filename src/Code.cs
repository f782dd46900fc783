/// <summary>
/// One promo code entry; public fields so XmlSerializer can write and read it.
/// </summary>
public class Code
{
    public string Hex;
    public bool Used;
    public int Coins;
}
