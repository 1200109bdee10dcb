/*
 * Declares the enumerations shared by the ad and analytics code: where a banner is placed, which
 * analytics vendor is used, and which ad provider type is active.
 */
namespace Fancy.Mob.Internal.Ads
{

    public enum BannerAdPosition
    {
        /// <summary>
        /// The explicit zero makes Bottom the default position.
        /// </summary>
        Bottom = 0,
        Top = 1,

    }


}



namespace Fancy.Mob.Internal.Analytics
{
    public enum AnalyticsVendor
    {
        None,
        TalkingData,
        Umeng,
        DataRangers,
    }
}


namespace Fancy.Mob.Internal.Ads
{
    public enum ProviderType
    {
        None,
        GuangDianTong,    //广点通
        TouTiao,          //字节跳动
        HuoXingRen,    //火星人
        AdTiming,         //触手
    }
}
