using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RulesTests
{
    [Theory]
    [InlineData("Silver", 70, 140f)]
    [InlineData("Gold Unrare", 75, 330f)]
    [InlineData("Gold", 80, 656f)]
    [InlineData("Gold", 84, 731f)]
    [InlineData("Gold", 88, 871f)]
    [InlineData("Gold", 92, 1187f)]
    [InlineData("Gold Inform", 85, 1080f)]
    [InlineData("Hero", 90, 1521f)]
    [InlineData("OTW", 79, 1122f)]
    [InlineData("Icon", 93, 2688f)]
    [InlineData("Icon", 97, 3579f)]
    [InlineData("Icon", 100, 100f)]
    [InlineData("TOTY", 90, 90f)]
    public void PriceCalculator_multiplies_the_rating_by_the_card_type_and_rating_band(string type, int rating, float price)
    {
        var data = new RoundData { Card_Type = type, Rating = rating };
        SellPlayers sell = new GameObject("sell").AddComponent<SellPlayers>();
        Assert.Equal(price, sell.PriceCalculator(data));
        Assert.Equal(price, data.Price);
    }
}
