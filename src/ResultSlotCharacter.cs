/*
 * Result slot for buying a random character with coins. It is always offered when characterPrice
 * is affordable, and otherwise with probability prob. Reload enables the button only when
 * affordable, and otherwise shows money over price. A click buys through BuyGatcha and shows the
 * gatcha feedback panel for the returned id.
 */
using UnityEngine;

public sealed class ResultSlotCharacter : ResultSlotBase
{
    [SerializeField] private UIButton btnOpen;
    [SerializeField] private UILabel lblNeed;
    [SerializeField] private float prob = 0.5f;

    public override bool CanUse()
    {
        if (DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.characterPrice))
        {
            return true;
        }

        return MathUtil.RandomBool(prob);
    }

    public override void Init()
    {
        EventDelegate.Add(btnOpen.onClick, OnClickOpen);
        Reload();
    }

    public override void Reload()
    {
        if (!DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.characterPrice))
        {
            btnOpen.isEnabled = false;
            // The label is set only when unaffordable; with 120 coins and a price of 300 it reads
            // "120/300".
            lblNeed.text = string.Format("{0}/{1}", DataContext<GameData>.instance.GetData(BindingDataType.GameMoney).Value, SingletonSO<GameSettings>.instance.characterPrice);
        }
        else
        {
            btnOpen.isEnabled = true;
        }
    }

    private void OnClickOpen()
    {
        btnOpen.isEnabled = false;
        // Affordability is checked again at click time, since money may have changed since the
        // last Reload.
        if (DataContext<GameData>.instance.CanBuy(SingletonSO<GameSettings>.instance.characterPrice))
        {
            int id = DataContext<GameData>.instance.BuyGatcha();
            // A negative id means no character was obtained, so the button state is recomputed
            // instead of showing feedback.
            if (id > -1)
            {
                AnalyticControl.TrackBuy(Constants.ANALYTIC_PRODUCT_GATCHA, 1, Constants.ANALYTIC_VIEW_RESULT_SLOT);

                UINavigationController.instance.PushPanel(PanelType.FeedbackGatcha);
                (UINavigationController.instance.topPanel as PanelFeedbackGatcha).Init(id);
            }
            else
            {
                Reload();
            }
        }
        else
        {
            Reload();
        }
    }    
}
