/// <summary>
/// Shop analytics events: shop opened, item bought, and ad watched.
/// </summary>
public enum ShopAnalyticEvent
{
    ShopOpened,
    BoughtFromShop,
    WatchedAd
}
