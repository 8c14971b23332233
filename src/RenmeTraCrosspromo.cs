using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using fastJSON;

/// <summary>
/// Shows at most one cross-promotion banner, gated by stored history and two time caps. On Start it
/// posts the product id, platform, language and the list of already accepted banners. When the
/// reply has codigo "1", the banner was never accepted and the caps allow it, the image is
/// downloaded and turned into a sprite, and the panel opens by itself if show_auto is set. Both
/// buttons hide the panel and stamp the last-seen time that later launches check. OK also opens the
/// click URL and marks the banner as shown.
/// </summary>
public class RenmeTraCrosspromo: MonoBehaviour {
	public int gameID;
	
	private string id_banner;
	private string titulo;
	private string descripcion;
	[HideInInspector]
	public bool isReadyToShow = false;
	
	public Image promoImage;
	public GameObject promoPanel;

    private System.DateTime install_start_time;

	private delegate void CrossPromoCallback(string data, bool success);
    /// <summary>
    /// Set in Awake; a second instance destroys its own GameObject, so only the first survives
    /// scene loads.
    /// </summary>
    public static RenmeTraCrosspromo Instance;
    public static string PLATFORM = "android";

    public bool show_auto = true;
    public int hour_cap = 2;
    public int first_session_hours_cap = 2;

	void Awake(){

		if (Instance != null  && Instance != this)
		{
			Destroy (this.gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(this.gameObject);

        string firstInstallTime="";

        // Stored once on the first run in "yyyy/MM/dd HH:mm:ss" form and parsed back on every
        // later launch, so the install time survives restarts.
        firstInstallTime = PlayerPrefs.GetString("first_install_time", string.Empty);
        if(firstInstallTime == string.Empty)
        {
            install_start_time = System.DateTime.Now;
            PlayerPrefs.SetString("first_install_time", install_start_time.ToString("yyyy/MM/dd HH:mm:ss"));
        }
        else
        {
            install_start_time =  System.DateTime.Parse(firstInstallTime);
        }
        
    }

    // Use this for initialization
    void Start () {
		preloadPromo();
	}

	private void preloadPromo()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("id_producto",gameID.ToString());
		parameters.Add("accion","impresion");
		parameters.Add("platform",PLATFORM);
		parameters.Add("version","2");
		parameters.Add("lang",Application.systemLanguage.ToString());
		
		// Comma-separated ids of accepted banners, built up in buttonOKClicked.
		parameters.Add("seen",PlayerPrefs.GetString("CrossPromoBannersSeen",string.Empty));
		
		StartCoroutine(postUrlAsync("http://www.melrotia.example/banner_server.php", parameters,(text, success) => {

			try
			{
				bool jsonSuccess = false;
				// A missing key or a non-dictionary result throws and falls to the catch below,
				// which clears id_banner.
				Dictionary<string, object> json = (Dictionary<string, object>)JsonParser.JsonDecode(text, ref jsonSuccess);

				if (jsonSuccess && json["codigo"].ToString() == "1"){
					
					id_banner = json["id_banner"].ToString();
					titulo = json["titulo"].ToString();
					descripcion = json["descripcion"].ToString();

					// Per-banner flag set to 1 only by buttonOKClicked, so an accepted banner is
					// never fetched again while a cancelled one stays eligible.
					int promo_seen = PlayerPrefs.GetInt("CrossPromoShown" + id_banner, 0);

					if (promo_seen == 0 && CanSeePromoTimeRestriction())
					{
						StartCoroutine(fetchImageAsyncTask("http://www.melrotia.example/images/banners/banner" + id_banner + ".png"));
					}
					else
					{
						// The banner is dropped without a download, so isReadyToShow stays false
						// and showPanel does nothing.
						id_banner = string.Empty;
					}
				}
			}
			catch (System.Exception ex)
			{
				id_banner = string.Empty;
			}
		}));
	}
	
	private IEnumerator postUrlAsync(string url, Dictionary<string, string> data, CrossPromoCallback callback)
	{
		WWWForm pars = new WWWForm ();

        if (data == null)
        {
            data = new Dictionary<string, string>();
        }

        if (data != null && data.Count > 0)
        {
            foreach (string key in data.Keys)
            {
                pars.AddField(key, data[key]);
            }
        }

        WWW connector;

        
            // With no fields the request goes out as a plain GET; otherwise the form bytes make it
            // a POST.
            if (pars.data.Length > 0)
            {
                connector = new WWW(url, pars.data);
            }
            else
            {
                connector = new WWW(url);
            }
        
        yield return connector;
        
        string text="";
        bool success = connector.error == null;
		if (success)
		{
			text = connector.text;
		}
		connector.Dispose();
		
		if (callback != null)
		{
			callback(text, success);
		}
	}
	
	private IEnumerator fetchImageAsyncTask(string url)
	{
		WWW connector = new WWW(url);
		yield return connector;
		
	    // A failed download leaves isReadyToShow false, so the panel does not appear for this
	    // launch.
	    bool success = string.IsNullOrEmpty(connector.error);
	    Texture2D tex = null;
		
		if (success)
		{
			tex = connector.texture;
			// The sprite covers the whole texture, with its pivot at the bottom-left corner and
			// 128 pixels per unit.
			promoImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0), 128);

			isReadyToShow = true;
            if (show_auto)
            {
                showPanel();
            }
		}
		
		connector.Dispose();
	}
	
	public void showPanel()
	{
		if (isReadyToShow)
		{
			promoPanel.SetActive(true);
		}
	}

	public void buttonOKClicked ()
	{
		// volvemos a llamar para registrar el click y conseguir la url correcta
		Application.OpenURL("http://www.melrotia.example/banner_server.php?id_producto="+gameID+"&accion=click&id_banner="+id_banner+ "&platform="+PLATFORM);
		
		PlayerPrefs.SetInt("CrossPromoShown" + id_banner, 1);
		PlayerPrefs.Save();
		
		// Appends the id to the seen list with no leading comma on the first entry: an empty list
		// plus 7 gives "7", and then 9 gives "7,9".
		string banners = PlayerPrefs.GetString("CrossPromoBannersSeen",string.Empty);
		if (banners != string.Empty) banners = banners + ",";
		
		banners = banners + string.Empty +  id_banner;
		PlayerPrefs.SetString("CrossPromoBannersSeen",banners);
		
		id_banner = string.Empty;
		
		promoPanel.SetActive(false);
		isReadyToShow = false;

		RegisterPromoSeen();
	}
	
	public void buttonCancelClicked ()
	{
		promoPanel.SetActive(false);
		isReadyToShow = false;

		RegisterPromoSeen();
	}

	public void RegisterPromoSeen()
	{
		PlayerPrefs.SetString("CrossPromoShown-lasttime",System.DateTime.Now.ToString());
	}

    public bool FirstSessionCap()
    {
        // Example: with first_session_hours_cap 2, promos are allowed once 120 or more minutes
        // have passed since the stored install time.
        if (Mathf.Abs((int)System.DateTime.Now.Subtract(install_start_time).TotalMinutes) >= first_session_hours_cap * 60)
        {
            return true;
        }
        return false;
    }
    

	/// <summary>
	/// A promo is allowed only when both caps pass: more than hour_cap hours since the last OK or
	/// Cancel, and FirstSessionCap. With no stored last-seen time, only the install cap applies.
	/// </summary>
	public bool CanSeePromoTimeRestriction()
	{
		string last_seen = PlayerPrefs.GetString("CrossPromoShown-lasttime",string.Empty);
		if(!string.IsNullOrEmpty(last_seen))
		{
            System.DateTime di = System.DateTime.Parse(last_seen);
			
			// Mathf.Abs makes a clock that moved backwards count as elapsed time of the same size.
			int value = Mathf.Abs((int)System.DateTime.Now.Subtract(di).TotalMinutes);
			
			if (value > hour_cap * 60)
			{
				
				return FirstSessionCap();
			}
			return false;
		}else{
			return FirstSessionCap();
		}
		
	}
}
