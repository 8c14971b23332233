/*
 * Purchase confirmation box. Fill shows a description, the cost and the user's current balance in
 * the chosen currency, and stores a callback; OK or Cancel reports the choice through that
 * callback once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGenericPurchasePopupBox : MonoBehaviour
{
    public delegate void Delegate_OnButton(bool ok);

    public Text textDescription;
    public Text textCost;
    public Image imgIcon;
    public Image available_coins_icon;
    public Text available_coins;

    /// <summary>
    /// Set by the first OK or Cancel and reset only by Fill, so a double press reports one answer
    /// per fill.
    /// </summary>
    bool once;
    StoreValues.CoinType typeCurrency;
    Delegate_OnButton callback;

    public void Fill(string des, Sprite spriteCoin, string cost, StoreValues.CoinType type, Delegate_OnButton _callback)
    {
        once = false;
        callback = _callback;
        this.textDescription.text = des;
        textCost.text = cost;
        imgIcon.sprite = spriteCoin;
        available_coins_icon.sprite = spriteCoin;
        typeCurrency = type;
        // Any currency type other than SoftCoin shows the hard-currency balance.
        if (type == StoreValues.CoinType.SoftCoin)
        {
            available_coins.text = LocaleManager.formatNumber(God.usuari.SoftCurrency);
        } else
        {
            available_coins.text = LocaleManager.formatNumber(God.usuari.HardCurrency);
        }
    }

    public void OnOk()
    {
        if (once)
            return;
        once = true;
        if (callback != null)
            callback(true);
    }

    public void OnCancel()
    {
        if (once)
            return;
        once = true;
        if (callback != null)
            callback(false);
        // Only Cancel hides the generic popup here, after the callback runs; OnOk does not hide
        // it.
        UIGenericPopup.Instance.Hide();
    }
}
