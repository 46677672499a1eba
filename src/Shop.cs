/*
 * Runs the store screen. It hides the button of each paid upgrade already marked as owned in
 * PlayerPrefs. Upgrade buttons build a product id from a shared prefix. PurchaseSuccessful maps a
 * returned id to its PlayerPrefs flag and hides that button. Coins buy health-pack bundles: both
 * counts are kept in fields, shown in text labels and written back to PlayerPrefs after each
 * purchase. The dialogs are shown or hidden with named animations, and a delayed Invoke
 * deactivates each one after its closing animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Shop : MonoBehaviour
{
	public GameObject removeAdsButton;
	public GameObject noReloadButton;
	public GameObject doubleHealthButton;
	public GameObject unlimitedHealthButton;

	public GameObject healthPacksDialog;
	public GameObject notEnoughCoinsDialog;

    public Text coinsText;
    public Text healthPacksText;
    /// <summary>
    /// Cached copy of the stored coin balance. It is reloaded on every enable and used for
    /// affordability checks.
    /// </summary>
    private int TotalCoins;
    private int noOfHealthPacks;
    private string buttonName;

    /// <summary>
    /// Prefix for the postfix that the upgrade buttons pass in. The four full ids below must equal
    /// prefix plus postfix for PurchaseSuccessful to recognise them.
    /// </summary>
    private string prefix = "com.pelderix.us.army.commando.survival.";
    private string removeAds = "com.pelderix.us.army.commando.survival.remove_ads";
    private string noReload = "com.pelderix.us.army.commando.survival.no_reload";
    private string doubleHealth = "com.pelderix.us.army.commando.survival.double_health";
    private string unlimitedHealth = "com.pelderix.us.army.commando.survival.unlimited_health";
    
	/// <summary>
	/// Awake runs before the screen is shown, so owned upgrades never flash on screen. A stored
	/// value of 1 means owned. Any other value, including the default 0, leaves the button visible.
	/// </summary>
	void Awake()
	{
		if (PlayerPrefs.GetInt(GameConstants.removeAds, 0) == 1)
		{
			this.removeAdsButton.SetActive(false);
		}

		if (PlayerPrefs.GetInt(GameConstants.noReload, 0) == 1)
		{
			this.noReloadButton.SetActive(false);
		}

		if (PlayerPrefs.GetInt(GameConstants.doubleHealth, 0) == 1)
		{
			this.doubleHealthButton.SetActive(false);
		}

		if (PlayerPrefs.GetInt(GameConstants.unlimitedHealth, 0) == 1)
		{
			this.unlimitedHealthButton.SetActive(false);
		}
	}
    
    void Start()
    {
		// The defaults of 500 coins and 1 health pack apply only when nothing is stored yet.
		this.TotalCoins = PlayerPrefs.GetInt(GameConstants.coins, 500);
        this.coinsText.text = this.TotalCoins.ToString();

		this.noOfHealthPacks = PlayerPrefs.GetInt(GameConstants.healthPacks, 1);
		this.healthPacksText.text = this.noOfHealthPacks.ToString();
    }

    /// <summary>
    /// OnEnable runs again whenever the shop is reopened, so coins earned elsewhere show up. Health
    /// packs are loaded only in Start.
    /// </summary>
    void OnEnable()
    {
        this.TotalCoins = PlayerPrefs.GetInt(GameConstants.coins, 500);
        this.coinsText.text = this.TotalCoins.ToString();
    }

	/// <summary>
	/// The four upgrade handlers differ only in name. Each plays the click sound and forwards the
	/// postfix set on its button.
	/// </summary>
	public void RemoveAdsButtonUp(string postfix)
	{
		SoundManager.PlayFX(SoundManager.FX.ButtonClick);
		InAppsButtonClicked(postfix);
	}

	public void noReloadButtonUp(string postfix)
	{
		SoundManager.PlayFX(SoundManager.FX.ButtonClick);
		InAppsButtonClicked(postfix);
	}

	public void doubleHealthButtonUp(string postfix)
	{
		SoundManager.PlayFX(SoundManager.FX.ButtonClick);
		InAppsButtonClicked(postfix);
	}

	public void unlimitedHealthButtonUp(string postfix)
	{
		SoundManager.PlayFX(SoundManager.FX.ButtonClick);
		InAppsButtonClicked(postfix);
	}

	/// <summary>
	/// Only composes the full id from prefix and postfix and logs it.
	/// </summary>
	private void InAppsButtonClicked(string postfix)
	{
		String id = prefix + postfix;	
		Debug.Log("Going to Purchase "+id);
	}

	/// <summary>
	/// Matching uses exact string equality, so an id that differs in any character falls through
	/// every branch and nothing is stored.
	/// </summary>
	public void PurchaseSuccessful(string id)
	{
		if (id.Equals(this.removeAds))
		{
			PlayerPrefs.SetInt(GameConstants.removeAds,1);
			this.removeAdsButton.SetActive(false);
			Debug.Log("Remove Ads Purchased");
		}
		else if (id.Equals(this.noReload))
		{
			PlayerPrefs.SetInt(GameConstants.noReload,1);
			this.noReloadButton.SetActive(false);
			Debug.Log("No Reload Purchased");
		}
		else if (id.Equals(this.doubleHealth))
		{
			PlayerPrefs.SetInt(GameConstants.doubleHealth,1);
			this.doubleHealthButton.SetActive(false);
			Debug.Log("Double Health Purchased");
		}
		else if (id.Equals(this.unlimitedHealth))
		{
			PlayerPrefs.SetInt(GameConstants.unlimitedHealth,1);
			this.unlimitedHealthButton.SetActive(false);
			Debug.Log("Unlimited Health Purchased");
		}
	}


	public void PurchaseCanceled(string id)
	{
	}

	/// <summary>
	/// The dialog must be activated before its Animation component can play the show clip.
	/// </summary>
	public void HealthPacksButtonUp()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        SoundManager.PlayFX(SoundManager.FX.Dialogue);
		this.healthPacksDialog.SetActive(true);
        this.healthPacksDialog.GetComponent<Animation>().Play("storeDialogueShow");
    }

	public void CloseButtonUpHealthPacksDialog()
    {     
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        SoundManager.PlayFX(SoundManager.FX.Dialogue);
        this.healthPacksDialog.GetComponent<Animation>().Play("storeDialogueGone");
        // Waits 1.5 seconds before deactivating, so the closing animation can play; deactivating
        // at once would cut it off.
        this.Invoke("HideHealthPacksDialogue", 1.5f);
    }

	private void HideHealthPacksDialogue()
    {
        this.healthPacksDialog.SetActive(false);
    }

	/// <summary>
	/// The bundle is chosen by the last character of the clicked object's name. For example, a name
	/// ending in "2" buys 3 packs for 800 coins, so a balance of 1000 drops to 200 and 1 pack
	/// becomes 4.
	/// </summary>
	public void BuyHealthPackButtonUp(GameObject obj)
	{
		SoundManager.PlayFX (SoundManager.FX.ButtonClick);
		this.buttonName = obj.name;

		int healthPacksToBuy = -1;
		int cost = -1;

		if (this.buttonName.EndsWith("1")) {
			healthPacksToBuy = 1;
			cost = 300;		
		}else if (this.buttonName.EndsWith("2")) {
			healthPacksToBuy = 3;
			cost = 800;		
		}else if (this.buttonName.EndsWith("3")) {
			healthPacksToBuy = 8;
			cost = 2200;		
		}else if (this.buttonName.EndsWith("4")) {
			healthPacksToBuy = 12;
			cost = 3000;		
		}

		// Purchases go through only while the stored pack count is below 100. At 100 or more the
		// click plays its sound and nothing else happens.
		if (PlayerPrefs.GetInt (GameConstants.healthPacks, 1) < 100) {
			if (this.TotalCoins >= cost) {
				this.TotalCoins -= cost;
				this.coinsText.text = this.TotalCoins.ToString ();

				this.noOfHealthPacks += healthPacksToBuy;

				// Coins and packs are both written after the change, so the stored values match
				// the fields and labels.
				PlayerPrefs.SetInt (GameConstants.coins, this.TotalCoins);
				PlayerPrefs.SetInt (GameConstants.healthPacks, this.noOfHealthPacks);
				this.healthPacksText.text = this.noOfHealthPacks.ToString ();
			}
			else
			{
				// With too few coins, nothing is deducted; the not-enough-coins dialog is shown
				// instead.
				SoundManager.PlayFX (SoundManager.FX.Dialogue);
				this.notEnoughCoinsDialog.SetActive (true);
				this.notEnoughCoinsDialog.GetComponent<Animation> ().Play ("notEnoughCoins");
			}
		}
	}

    public void OkButtonDownNoCoinsDialogUp()
    {
        SoundManager.PlayFX(SoundManager.FX.ButtonClick);
        SoundManager.PlayFX(SoundManager.FX.Dialogue);
        this.notEnoughCoinsDialog.GetComponent<Animation>().Play("notEnoughCoinsGone");
        // Same delayed hide as the health-packs dialog: the closing animation plays first, then
        // the object is deactivated.
        this.Invoke("HideNotEnoiughCoinsDialogue", 1.5f);
    }

    private void HideNotEnoiughCoinsDialogue()
    {
        this.notEnoughCoinsDialog.gameObject.SetActive(false);
    }
}
