/*
 * Identifies which shop pop-up to show, one for each purchasable kind.
 */
using UnityEngine;

public enum ShopPopUp
{
    Jetpack,
    OrbitTool,
    ScrapMagnet,
    DoubleScrap,
    Energy,
    MaxEnergy,
    Scrap,
    Premium,
    Recovery
}
