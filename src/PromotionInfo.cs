/*
 * Holds one promotion entry's texts, links, image references and reward, filled from a dictionary
 * keyed by single letters. Update assigns every field on each call, so it replaces the earlier
 * values rather than merging with them.
 */
using System.Collections.Generic;

public enum PromotionReward
{
    None = 0,
    Celling = 1,
    Item = 2,
}

public sealed class PromotionInfo
{
    public string appId;
    public string appScheme;

    public string appName;
    public string appDesc;
    public string appLink;

    public string imgThumb;
    public string imgBanner;
    public string imgPopup;

    public PromotionReward reward;
    public string extra;

    public PromotionInfo() { }

    public PromotionInfo(Dictionary<string, object> data)
    {
        Update(data);
    }

    public void Update(Dictionary<string, object> data)
    {
        // An absent key sets its field to an empty string, or the reward to None, so nothing from
        // an earlier Update carries over.
        appId = data.Has("i") ? data["i"].ToString() : string.Empty;         // id
        appScheme = data.Has("s") ? data["s"].ToString() : string.Empty;         // scheme

        appName = data.Has("n") ? data["n"].ToString() : string.Empty; // name
        appDesc = data.Has("d") ? data["d"].ToString() : string.Empty; // description
        appLink = data.Has("l") ? data["l"].ToString() : string.Empty; // link

        imgThumb = data.Has("t") ? data["t"].ToString() : string.Empty;         // thumb
        imgBanner = data.Has("b") ? data["b"].ToString() : string.Empty;         // banner
        imgPopup = data.Has("p") ? data["p"].ToString() : string.Empty;         // popup
        // The reward is parsed from its text form, so non-numeric text throws FormatException. A
        // number with no matching enum member is kept as a bare cast value.
        reward = data.Has("r") ? (PromotionReward)int.Parse(data["r"].ToString()) : PromotionReward.None;  // reward
        extra = data.Has("e") ? data["e"].ToString() : string.Empty;         // extra
    }
}
