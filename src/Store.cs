using UnityEngine;

/// <summary>
/// Spends and awards the two currencies, checking each balance against a stored hash and encoded
/// record before changing it.
/// </summary>
public class Store:MonoBehaviour
{	
	static Connection.GeneralCallback s_cgsuccess;
	static Connection.GeneralCallback s_cgerror;
	
	public delegate void Delegate_SpendCurrencyCallback(bool ok);

	private static string CoinsKey = "COINS_KEY_PLACEHOLDER";
	
	#region PURCHASE_STATE_MANAGEMENT
	private string softCurrencyHash = string.Empty;
	private string hardCurrencyHash = string.Empty;
	private string softCurrencyRecord = string.Empty;
	private string hardCurrencyRecord = string.Empty;
	
	/// <summary>
	/// Loads the saved hashes and records; an empty hash disables the tamper check until the first
	/// save.
	/// </summary>
	public void Awake()
	{
		softCurrencyHash = God.gameStates.LoadState<string>("softCurrencyHash");
		softCurrencyRecord = God.gameStates.LoadState<string>("softCurrencyRecord");
		hardCurrencyHash = God.gameStates.LoadState<string>("hardCurrencyHash");
		hardCurrencyRecord = God.gameStates.LoadState<string>("hardCurrencyRecord");
	}
	#endregion PURCHASE_STATE_MANAGEMENT

	public int cashConverters(int spendSoftCur){

		int conver = -1;
		
		if(spendSoftCur>God.usuari.SoftCurrency){
		}
		return conver;
	}
	
	public void spendCurrency(StoreValues.Price price, Store.Delegate_SpendCurrencyCallback callback) {
		if(price.type == StoreValues.CoinType.SoftCoin){
			spendCurrency(false, price.val, callback);
		}else{
			spendCurrency(true, price.val, callback);
		}
	}
	
	/// <summary>
	/// Spends the currency.
	/// </summary>
	/// <param name="isHardCurrency">indicate if is hard currency</param>
	/// <param name="quantity">total currency cost of the purchase</param>
	public void spendCurrency(bool isHardCurrency, int quantity, Store.Delegate_SpendCurrencyCallback callback) {

		if (God.instance.testMode) {
			if(callback != null)
				callback(true);
			return;
		}

		// Must run before the balance checks so they compare against the restored balance.
		forceCurrencyLegal (isHardCurrency);
		
		if(isHardCurrency){
			if (quantity > God.usuari.HardCurrency) { 
				UIGenericPopup.Instance.ShowShop();
				if(callback != null)
					callback(false);
				return;
			}
			
			
			God.usuari.changeCurrency(isHardCurrency, -quantity);
			
			if(callback != null)
				callback(true);
		}
		else { // Soft Coin
			if (quantity > God.usuari.SoftCurrency) {

				// Only the shortfall is converted, e.g. 1200 owned against a 1500 price converts
				// 300 soft.
				int quantity_hard = StoreValues.SoftToHardConversion(quantity - God.usuari.SoftCurrency);

				UIGenericPopup.Instance.ShowPopupPurchaseConversion(LocaleManager.getLiteral("_not_enough_soft_currency_title"),God.usuari.SoftCurrency, quantity_hard, delegate(bool ok) {
					UIGenericPopup.Instance.Hide(null);
					if(ok)	//Si la compra es confirma, canvi de moneda si es possible.
					{
						if (quantity_hard > God.usuari.HardCurrency) { 
							UIGenericPopup.Instance.ShowShop();
						}
						else{
							//S'esborra la moneda de soft.
							God.usuari.changeCurrency(false, -God.usuari.SoftCurrency);
							
							//ES spent el que queda.
							God.usuari.changeCurrency(true, -quantity_hard);
							
							if(callback != null)
								callback(true);
							
							// The hard balance changed too, so its state is recorded as well.
							keepCurrencyState(true);
							updateCurrencyData(isHardCurrency);

							Tracker.trackPopUps("CoinConversion","Confirm-CoinConversion",1);
						}
					}
					else
					{
						if(callback != null)
							callback(false);
					}
				});
				// Returns without the final update; the popup callback does it on confirmation.
				return;
			}
			else{
				God.usuari.changeCurrency(isHardCurrency, -quantity);
				if(callback != null)
					callback(true);
			}
		}
		updateCurrencyData (isHardCurrency);
	}

	/// <summary>
	/// Stores the new hash and record, refreshes whichever header is visible, saves locally and
	/// pushes user data to the server ignoring the reply.
	/// </summary>
	private void updateCurrencyData(bool isHardCurrency){
		keepCurrencyState (isHardCurrency);
		
		// Update header of current UI
		if (God.UIActual)
			God.UIActual.GetComponent<UIHome> ().uiHeader.UpdateData ();
		
		// Update header of ingame UI
		else if (Game.Instance.uiGame != null && Game.Instance.uiGame.missionComplete != null)
			Game.Instance.uiGame.missionComplete.header.UpdateData ();

		God.gameStates.saveUser();

		if (s_cgsuccess == null)
			s_cgsuccess = delegate(string data, bool success) {
				// Do nothing
			};

		ServerData.updateUserData(s_cgsuccess);
	}
	
	/// <summary>
	/// Awards the currency, quantity can be negative
	/// </summary>
	/// <param name="isHardCurrency">indicate if is hard currency</param>
	/// <param name="quantity">total currency to be awarded</param>
	public void awardCurrency(bool isHardCurrency, int quantity) {
		forceCurrencyLegal (isHardCurrency);
		
		//awards the coin
		God.usuari.changeCurrency(isHardCurrency, quantity);
		keepCurrencyState (isHardCurrency);

		if (God.UIActual != null)
			God.UIActual.GetComponent<UIHome> ().uiHeader.UpdateData ();
		
		God.gameStates.saveUser();

		if (s_cgerror == null)
			s_cgerror = delegate(string data, bool success) {
				// Do nothing
			};

		ServerData.updateUserData(s_cgerror);
	}
	
	/// <summary>
	/// Keep the state of the currency in the saved game state.
	/// </summary>
	/// <param name="isHardCurrency">Indicate if is hard currency.</param>
	private void keepCurrencyState (bool isHardCurrency)
	{
		if (isHardCurrency) {
			hardCurrencyHash = getHashedNumber (God.usuari.HardCurrency);
			hardCurrencyRecord = encodeCurrencyRecord (God.usuari.HardCurrency);
			God.gameStates.SaveState ("hardCurrencyHash", hardCurrencyHash);
			God.gameStates.SaveState ("hardCurrencyRecord", hardCurrencyRecord);
		} else {
			softCurrencyHash = getHashedNumber (God.usuari.SoftCurrency);
			softCurrencyRecord = encodeCurrencyRecord (God.usuari.SoftCurrency);
			God.gameStates.SaveState ("softCurrencyHash", softCurrencyHash);
			God.gameStates.SaveState ("softCurrencyRecord", softCurrencyRecord);
		}
	}
	
	/// <summary>
	/// Restores the currency to the last saved state.
	/// </summary>
	/// <param name="isHardCurrency">Indicate whether is hard currency.</param>
	public void forceCurrencyLegal (bool isHardCurrency)
	{
		if (isHardCurrency) {
			if (!string.IsNullOrEmpty (hardCurrencyHash) && getHashedNumber (God.usuari.HardCurrency) != hardCurrencyHash) {
				resetCoinsToSavedData (isHardCurrency);
			}
		} else {
			if (!string.IsNullOrEmpty (softCurrencyHash) && getHashedNumber (God.usuari.SoftCurrency) != softCurrencyHash) {
				resetCoinsToSavedData (isHardCurrency);
			}
		}
		
		keepCurrencyState (isHardCurrency);
	}
	
	/// <summary>
	/// Resets the coins to saved data.
	/// </summary>
	/// <param name="isHardCurrency">Indicate whether is hard currency or soft currency.</param>
	private void resetCoinsToSavedData (bool isHardCurrency)
	{
		if (isHardCurrency) {
			int currency = decodeCurrencyRecord (hardCurrencyRecord);
			// changeCurrency takes a delta, so the difference moves the balance to the recorded
			// value.
			God.usuari.changeCurrency (isHardCurrency, (currency - God.usuari.HardCurrency));
		} else {
			int currency = decodeCurrencyRecord (softCurrencyRecord);
			God.usuari.changeCurrency (isHardCurrency, (currency - God.usuari.SoftCurrency));
		}
	}
	
	/// <summary>
	/// Returns given number as md5 with an extra obfuscation key
	/// </summary>
	/// <returns>md5 hash of the number with an extra obfuscation key.</returns>
	/// <param name="num">the number which will be hashed.</param>
	private string getHashedNumber (int num)
	{
		return Connection.Md5Sum ((num + CoinsKey));
	}
	
	private int decodeCurrencyRecord (string record)
	{
		int length = record.Length;
		char[] tempRecord = record.ToCharArray ();
		
		for (int i = 0; i < length; ++i) {
			// Inverse of encodeCurrencyRecord: each character is shifted back by 13 times the
			// length, then the order is reversed.
			tempRecord [i] -= (char)(length * 13);
		}
		
		string unreversedString = string.Empty;
		
		for (int i = 0; i < length; ++i) {
			unreversedString = tempRecord [i] + unreversedString;
		}
		
		return (int)GameStates.parseShitData(unreversedString, "int");
	}
	
	/// <summary>
	/// Encodes the currency record.
	/// </summary>
	/// <returns>The currency record encoded.</returns>
	/// <param name="currency">Currency.</param>
	private string encodeCurrencyRecord (int currency)
	{
		// Digits are reversed and each shifted by 13 times the string length, e.g. 125 becomes
		// "521" with every char raised by 39.
		string currencyString = currency + string.Empty;
		string reversedCurrencyString = string.Empty;
		
		foreach (char c in currencyString) {
			reversedCurrencyString = c + reversedCurrencyString;
		}
		
		int length = reversedCurrencyString.Length;
		char[] record = reversedCurrencyString.ToCharArray ();
		
		for (int i = 0; i < length; ++i) {
			record [i] += (char)(length * 13); 
		}
		
		return new string(record);
	}
}
