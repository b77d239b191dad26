/*
 * Shows the decoration item selected in a BMDecorationScroll, previews how its selected variant
 * changes waiting time and tip amount, and buys or applies that variant. Start refreshes the
 * career's interior, waiting-time and tip values, then fills the bars and labels. Update calls
 * UpdateInfo every frame and eases the interior progress fill toward the career value. UpdateInfo
 * rebuilds the panel only when the scroll's item changes or the static updateInfo flag is set, and
 * both the scroll's Active and this screen's Upgrade set that flag. PrepareUpgradeButton stores
 * the variant and price that Upgrade later applies.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace GalleNo.SushiManager
{
public class BMDecorationScreen : UIScreen
{
	public Image interiorUpgradeProgress;
	
	public BMDecorationScroll decorationScroll;
	
	public Text interiorUpgradesText;
	
	public Text titleText;
	
	public Text waitingTimeText;
	
	public Text tipAmountText;
	
	public Image icon1;
	public Image icon2;
	public Image icon3;
	
	public Button upgradeButton;
	public Text upgradeButtonText;
	
	public Text waitingTimeValueText;
	
	public Text tipAmountValueText;
	
	public BMUpgradeBar waitingTimeBar;
	
	public BMUpgradeBar tipAmountBar;
	
	public Sprite[] bonsaiSprite;
	
	public Sprite[] lampUpgradeSprite;
	
	public Sprite[] boatUpgradeSprites;
	
	/// <summary>
	/// Previewed changes pushed to the bars. Both are zero when the selected variant is already
	/// available.
	/// </summary>
	private float upgradeWaitingTime;
	
	private float upgradeTipAmount;
	
	/// <summary>
	/// Amount Upgrade takes from the player. It is zero for an available variant, so switching to
	/// an owned variant costs nothing.
	/// </summary>
	private float upgradeMoney;
	
	/// <summary>
	/// The shown item's informationType. Values 0, 1 and 2 choose which of the three icons
	/// UpdateInfo displays.
	/// </summary>
	private int upgradeType;
	
	/// <summary>
	/// Variant index stored by PrepareUpgradeButton and then unlocked and made current by Upgrade.
	/// </summary>
	private int selectedIcon;
	
	/// <summary>
	/// -1 never equals a valid scroll index, so the next UpdateInfo rebuilds the panel.
	/// </summary>
	private int currentItem = -1;
	
	/// <summary>
	/// Displayed interior fill value, moved toward the career value each frame so the bar animates.
	/// </summary>
	private float currentInteriorUpgrade;
	
	/// <summary>
	/// Static so that other classes can request a rebuild. Cleared at the end of each rebuild.
	/// </summary>
	public static bool updateInfo = true;
	
	private void Awake()
	{}

	// Use this for initialization
	public override void Start()
	{
		base.Start();
			
		UIScreen.CurrentScreen = this;
		
		// Career values are refreshed before the bars read them below.
		BMUserCareer.UpdateInteriorUpgrade();
		BMUserCareer.UpdateWaitingTime();
		BMUserCareer.UpdateTipAmount();
			
		waitingTimeBar.maxValue = BMUserCareer.GetMaxWaitingTime();
		tipAmountBar.maxValue = BMUserCareer.GetMaxTipAmount();
			
		waitingTimeBar.SetValue(BMUserCareer.GetUpgradeWaitingTime());
		tipAmountBar.SetValue(BMUserCareer.GetTipAmount());
	
		// The bars start with no pending change previewed.
		waitingTimeBar.SetUpgrade(0);
		tipAmountBar.SetUpgrade(0);
		
		currentInteriorUpgrade = BMUserCareer.GetInteriorProgress();
		
		waitingTimeText.text = BMLanguagePack.GetTranslatedString("TID_WAITING_TIME");
		
		tipAmountText.text = BMLanguagePack.GetTranslatedString("TID_TIP_AMOUNT");
		
		interiorUpgradesText.text = BMLanguagePack.GetTranslatedString("TID_INTERIOR_UPGRADES");
			
		// Filling the panel here means it is correct before the first Update.
		UpdateInfo();
	}

	// Update is called once per frame
	private void Update()
	{
		UpdateInfo();
		
		// The lerp factor scales with frame time, so the fill moves toward the target gradually
		// rather than jumping.
		currentInteriorUpgrade = BMApplicationData.Lerp(currentInteriorUpgrade, 
			BMUserCareer.GetInteriorProgress(), 
			Time.deltaTime * 0.2f);
		interiorUpgradeProgress.fillAmount = currentInteriorUpgrade;
	}
	
	private void UpdateInfo()
	{
		// A raised flag discards the remembered item, forcing the comparison below to rebuild.
		if (updateInfo)
		{
			currentItem = -1;
		}
		
		if (currentItem != decorationScroll.GetCurrentItem())
		{
			currentItem = decorationScroll.GetCurrentItem();
			
			// The scroll's current item is used directly as an index, so it must lie inside items.
			BMUpgradeItem item = decorationScroll.items[currentItem];
			BMDecorationParam param = item.GetDecorationParam();
			
			titleText.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[item.decorationParamID]);
			
			int upgradeType = item.informationType;
			this.upgradeType = upgradeType;
			
			// Type 1 shows icon1 with the lamp sprites. Types 0 and 2 below follow the same steps
			// with the bonsai and boat sprites.
			if (upgradeType == 1)
			{
				icon1.gameObject.SetActive(true);
				icon2.gameObject.SetActive(false);
				icon3.gameObject.SetActive(false);
				
				WaitingTimeActive(true);
				TipAmountActive(true);
				
				upgradeButton.gameObject.SetActive(true);
				
				int selected = item.GetSelectedIcon();
				if (selected >= 0 && selected < lampUpgradeSprite.Length)
				{
					icon1.sprite = lampUpgradeSprite[selected];
				}
				
				// A variant not yet available previews its waiting-time and tip changes. An
				// available one previews no change.
				if (!param.IsAvailable(selected))
				{
					upgradeWaitingTime = param.GetWaitingTime(selected);
					upgradeTipAmount = param.GetTipAmount(selected);
				}
				else
				{
					upgradeWaitingTime = 0;
					upgradeTipAmount = 0;
				}
				
				
				waitingTimeBar.SetUpgrade(upgradeWaitingTime);
				tipAmountBar.SetUpgrade(upgradeTipAmount);
				
				// Positive values get a leading plus, so 5 shows "+5". Negative values already
				// carry their minus, and zero shows nothing.
				if (upgradeWaitingTime != 0)
				{
					waitingTimeValueText.text = (upgradeWaitingTime >= 0) ? 
													"+" + upgradeWaitingTime : 
													string.Empty + upgradeWaitingTime;
									
				}
				else
				{
					waitingTimeValueText.text = string.Empty;
				}
				
				if (upgradeTipAmount != 0)
				{
					tipAmountValueText.text = (upgradeTipAmount >= 0) ? 
													"+" + upgradeTipAmount : 
													string.Empty + upgradeTipAmount;
				}
				else
				{
					tipAmountValueText.text = string.Empty;
				}
				
				// The lamp decoration's current level picks the sprites kept on the two hidden
				// icons.
				selected = BMUserCareer.decorationUpgrade[BMDecorationParam.eLamps].GetCurrentLevel();
				if (selected >= 0 && selected < bonsaiSprite.Length)
				{
					icon2.sprite = bonsaiSprite[selected];
					icon3.sprite = boatUpgradeSprites[selected];
				}
				
				PrepareUpgradeButton(item, param);
			}
			else if (upgradeType == 0)
			{
				icon1.gameObject.SetActive(false);
				icon2.gameObject.SetActive(true);
				icon3.gameObject.SetActive(false);
				
				WaitingTimeActive(true);
				TipAmountActive(true);
				
				upgradeButton.gameObject.SetActive(true);
				
				int selected = item.GetSelectedIcon();
				if (selected >= 0 && selected < bonsaiSprite.Length)
				{
					icon2.sprite = bonsaiSprite[selected];
				}
				
				if (!param.IsAvailable(selected))
				{
					upgradeWaitingTime = param.GetWaitingTime(selected);
					upgradeTipAmount = param.GetTipAmount(selected);
				}
				else
				{
					upgradeWaitingTime = 0;
					upgradeTipAmount = 0;
				}

				waitingTimeBar.SetUpgrade(upgradeWaitingTime);
				tipAmountBar.SetUpgrade(upgradeTipAmount);
				
				if (upgradeWaitingTime != 0)
				{
					waitingTimeValueText.text = (upgradeWaitingTime >= 0) ? 
													"+" + upgradeWaitingTime : 
													string.Empty + upgradeWaitingTime;
									
				}
				else
				{
					waitingTimeValueText.text = string.Empty;
				}
				
				if (upgradeTipAmount != 0)
				{
					tipAmountValueText.text = (upgradeTipAmount >= 0) ? 
													"+" + upgradeTipAmount : 
													string.Empty + upgradeTipAmount;
				}
				else
				{
					tipAmountValueText.text = string.Empty;
				}
				
				selected = BMUserCareer.decorationUpgrade[BMDecorationParam.eBonsaiTree].GetCurrentLevel();
				if (selected >= 0 && selected < lampUpgradeSprite.Length)
				{
					icon1.sprite = lampUpgradeSprite[selected];
					icon3.sprite = boatUpgradeSprites[selected];
				}
				
				PrepareUpgradeButton(item, param);
			}
			else if (upgradeType == 2)
			{
				icon1.gameObject.SetActive(false);
				icon2.gameObject.SetActive(false);
				icon3.gameObject.SetActive(true);
				
				WaitingTimeActive(true);
				TipAmountActive(true);
				
				upgradeButton.gameObject.SetActive(true);
			
				int selected = item.GetSelectedIcon();
				if (selected >= 0 && selected < boatUpgradeSprites.Length)
				{
					icon3.sprite = boatUpgradeSprites[selected];
				}
				
				if (!param.IsAvailable(selected))
				{
					upgradeWaitingTime = param.GetWaitingTime(selected);
					upgradeTipAmount = param.GetTipAmount(selected);
				}
				else
				{
					upgradeWaitingTime = 0;
					upgradeTipAmount = 0;
				}
				
				waitingTimeBar.SetUpgrade(upgradeWaitingTime);
				tipAmountBar.SetUpgrade(upgradeTipAmount);
				
				if (upgradeWaitingTime != 0)
				{
					waitingTimeValueText.text = (upgradeWaitingTime >= 0) ? 
													"+" + upgradeWaitingTime : 
													string.Empty + upgradeWaitingTime;
				}
				else
				{
					waitingTimeValueText.text = string.Empty;
				}
				
				if (upgradeTipAmount != 0)
				{
					tipAmountValueText.text = (upgradeTipAmount >= 0) ? 
												"+" + upgradeTipAmount : 
												string.Empty + upgradeTipAmount;
				}
				else
				{
					tipAmountValueText.text = string.Empty;
				}
				
				selected = BMUserCareer.decorationUpgrade[BMDecorationParam.eBoat].GetCurrentLevel();
				if (selected >= 0 && selected < lampUpgradeSprite.Length)
				{
					icon1.sprite = lampUpgradeSprite[selected];
					icon2.sprite = bonsaiSprite[selected];
				}
			
				PrepareUpgradeButton(item, param);
			}
			
			// Cleared after any rebuild. A type other than 0 to 2 leaves the panel's contents as
			// they were.
			updateInfo = false;
		}
	}
	
	/// <summary>
	/// For an available variant the price is zero and the button reads TID_USE, or is hidden if
	/// that variant is already the current level. Otherwise the button shows the price and is
	/// enabled only when money covers it: a price of 500 with 400 money disables it.
	/// </summary>
	private void PrepareUpgradeButton(BMUpgradeItem item, BMDecorationParam param)
	{
		int selectedIcon = item.GetSelectedIcon(); 
		int currentLevel = param.GetCurrentLevel();
		
		this.selectedIcon = selectedIcon;
		
		if (param.IsAvailable(selectedIcon))
		{
			upgradeMoney = 0;
			upgradeButton.interactable = true;
			
			if (currentLevel == selectedIcon)
			{
				upgradeButton.gameObject.SetActive(false);
			}
			else
			{
				upgradeButtonText.text = BMLanguagePack.GetTranslatedString("TID_USE");
			}
		}
		else
		{
			upgradeMoney = param.GetUpgradePrice(this.selectedIcon);
			upgradeButtonText.text = string.Empty + upgradeMoney;

			if (UserCareer.Instance.Money >= upgradeMoney)
			{
				upgradeButton.interactable = true;
			}
			else
			{
				upgradeButton.interactable = false;
			}
		}
	}
	
	private void WaitingTimeActive(bool active)
	{
		waitingTimeText.gameObject.SetActive(active);
		waitingTimeBar.gameObject.SetActive(active);
	}
	
	private void TipAmountActive(bool active)
	{
		tipAmountText.gameObject.SetActive(active);
		tipAmountBar.gameObject.SetActive(active);
	}
	
	/// <summary>
	/// Button handler. It accepts the previewed bar changes, then unlocks the stored variant and
	/// makes it current, and refreshes the item. It charges upgradeMoney and recomputes the
	/// interior upgrade. Finally it raises updateInfo so the next frame rebuilds with the new
	/// state.
	/// </summary>
	public void Upgrade()
	{
		BMTutorialDecoration.UpgradeButton();
		
		BMSoundManager.PlaySound("menu1");
		
		int decorationParamID = decorationScroll.items[currentItem].decorationParamID;
		
		// Types 0 to 3 apply the variant. Any other type still refreshes the item and charges
		// upgradeMoney.
		if (upgradeType == 0 || 
			upgradeType == 1 || 
			upgradeType == 2 ||
			upgradeType == 3)
		{
			waitingTimeBar.Accept();
			tipAmountBar.Accept();
			
			BMUserCareer.decorationUpgrade[decorationParamID].Unlock(selectedIcon);
			BMUserCareer.decorationUpgrade[decorationParamID].SetCurrentLevel(selectedIcon);
		}
		
		decorationScroll.items[currentItem].UpdateItem();
		
		UserCareer.Instance.TakeMoney(upgradeMoney);
		
		BMUserCareer.UpdateInteriorUpgrade();
		
		updateInfo = true;
	}
	
	public override void onBack()
	{
		base.onBack();
		
		// Leaving the screen clears the decoration tutorial's chair-buy flag.
		BMTutorialDecoration.tutorialChairBuy = false;
	}
}
}
