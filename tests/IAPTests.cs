/*
 * Runs IAPManager from the Managers prefab against the store plugin. Prices and owned products are
 * set first, then tests buy, restore, retry and switch the setup to Amazon. Results are read from
 * the information popup, from sounds and from what PlayerParameters has unlocked. PurchaseOwner
 * counts the success messages a purchase sends back.
 */
using System.Collections.Generic;
using Prime31;
using UnityEngine;
using Xunit;

/// <summary>
/// Given as the owner of a purchase, this object counts each OnRealMoneyPurchaseSucceeded message
/// it receives.
/// </summary>
public class PurchaseOwner : MonoBehaviour
{
	public int succeeded;
	void OnRealMoneyPurchaseSucceeded() { succeeded++; }
}

public class IAPTests : SceneTest
{
	static int listsLoaded;

	static IAPManager StartStore()
	{
		GameObject managers = Spawn("Managers/Managers");
		IAPManager manager = IAPManager.instance;
		Assert.Same(managers.GetComponent<IAPManager>(), manager);
		// listsLoaded is static and shared by tests, so it is reset before each store starts.
		listsLoaded = 0;
		manager.ProductsListLoaded += () => listsLoaded++;
		Host.Frame();
		return manager;
	}

	static string Information()
	{
		// Two frames let the information popup open before its text is read.
		Host.Frame();
		Host.Frame();
		return OpenPanel().GetComponent<InformationPanel>().contentLabel.text;
	}

	[Fact]
	public void BuyingIsRefusedAsUnpaidAndUnlocksNothing()
	{
		IAP.SetPrice("android.gina", "1.99");
		IAP.RecordPurchase("android.parker_gold");
		IAPManager manager = StartStore();
		// The manager asks for its four products in this order, with the android prefix under the
		// Google setup.
		Assert.Equal(new[] { "android.parker_gold", "android.gina", "android.tornado", "android.starter_pack" }, IAP.requestedProductIds);
		Assert.Equal(1, listsLoaded);
		Assert.Equal("1.99", manager.GetProductPrice("android.gina"));
		Assert.Null(manager.GetProductPrice("android.unknown"));

		PurchaseOwner owner = new GameObject("Shop").AddComponent<PurchaseOwner>();
		manager.BuyNonConsumableProduct("android.gina", "Gina", owner.gameObject);
		Assert.False(manager.isBuying);
		// gina was never recorded as bought, so buying her fails: BuyNotOk plays, she stays locked
		// and the owner gets no message.
		Assert.Equal("The purchase could not be made.", Information());
		Assert.Contains(SoundManager.MenuSoundEvent.BuyNotOk, SoundManager.instance.playedSounds);
		Assert.Equal(PlayerParameters.EStatusLocked.Locked, PlayerParameters.getInstance().getCharacter("gina").statusLocked);
		Assert.Equal(0, owner.succeeded);

		MenuManager.getInstance().ClosePopUp();
		manager.BuyNonConsumableProduct("android.parker_gold", "Golden Parker", owner.gameObject);
		// A product already owned is reported as restored, and the owner is told once.
		Assert.Equal("Golden Parker was restored.", Information());
		Assert.Equal(1, owner.succeeded);
	}

	[Fact]
	public void RestoreUnlocksWhatTheStoreSaysIsOwned()
	{
		foreach (string id in new[] { "android.gina", "android.parker_gold", "android.tornado", "android.starter_pack" })
		{
			IAP.RecordPurchase(id);
		}
		IAPManager manager = StartStore();
		manager.RestorePurchases();

		PlayerParameters player = PlayerParameters.getInstance();
		Assert.Equal("Your purchases were restored.", Information());
		Assert.Equal(PlayerParameters.EStatusLocked.Unlocked, player.getCharacter("gina").statusLocked);
		// Unlocking gina through a restore also unlocks her second attack.
		Assert.Equal(PlayerParameters.EStatusLocked.Unlocked, player.getCharacter("gina").attackList[1].statusLocked);
		Assert.Equal(PlayerParameters.EStatusLocked.Unlocked, player.GetStatusLockedForSkin("parker_gold", PlayerParameters.EStatusLocked.Locked));
		Assert.Equal(1, player.GetItemAmount("starter_pack"));
		Assert.Equal(5000, player.GetItemAmount("coins"));
		Assert.Equal(3, player.GetItemAmount("booster_life"));
		Assert.Equal((int)PlayerParameters.EStatusLocked.Unlocked, PlayerPrefs.GetInt("status_gina"));

		// A second restore does not grant the starter pack again; coins stay at 5000.
		manager.RestorePurchases();
		Assert.Equal(5000, player.GetItemAmount("coins"));
	}

	[Fact]
	public void RestoreBeforeTheProductListFailsAndTheListIsAskedAgainLater()
	{
		// The first product query fails, so restore reports the store unreachable and unlocks
		// nothing.
		IAP.failNextInventoryQuery = true;
		IAP.RecordPurchase("android.gina");
		IAPManager manager = StartStore();
		manager.RestorePurchases();
		Assert.Equal("The store could not be reached.", Information());
		Assert.Equal(PlayerParameters.EStatusLocked.Locked, PlayerParameters.getInstance().getCharacter("gina").statusLocked);
		Assert.Equal(0, listsLoaded);

		// The list is asked for again only after about 30 s: there is nothing at 29 s, and it has
		// loaded by 30.5 s.
		Host.Run(29f);
		Assert.Equal(0, listsLoaded);
		Host.Run(1.5f);
		Assert.Equal(1, listsLoaded);
	}

	[Fact]
	public void TheAmazonSetupAsksForTheAmazonIds()
	{
		// Under the Amazon setup the amazon ids are requested. Buying gina, who was not recorded,
		// shows no popup and sends no success.
		BuildVersion.GetInstance().setupType = BuildVersion.SetupType.Amazon_release;
		IAP.SetPrice("amazon.starter_pack", "4.99");
		IAPManager manager = StartStore();
		Assert.Equal(new[] { "amazon.parker_gold", "amazon.gina", "amazon.tornado", "amazon.starter_pack" }, IAP.requestedProductIds);
		Assert.Equal("4.99", manager.GetProductPrice("amazon.starter_pack"));
		Assert.Equal(1, listsLoaded);

		PurchaseOwner owner = new GameObject("Shop").AddComponent<PurchaseOwner>();
		manager.BuyNonConsumableProduct("amazon.gina", "Gina", owner.gameObject);
		Host.Frame();
		Assert.Equal(PopUpMainPanel.EPopUpType.NoPopUp, MenuManager.getInstance().popUpType);
		Assert.Equal(0, owner.succeeded);
	}
}
