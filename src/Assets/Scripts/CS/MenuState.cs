/// <summary>
/// Names the menu's screens and modal states, the kinds of purchase message and the kinds of status
/// text, each with a fixed int value.
/// </summary>
public enum MenuState
{
	mainMenu = 0,
	inGame = 1,
	pauseMenu = 2,
	exitMenu = 3,
	settingsUI = 4,
	scoresUI = 5,
	shop = 6,
	bonusInfo = 7,
	pauseMenuSettings = 8,
	pauseMenuShop = 9,
	pauseMenuMainMenu = 10,
	rewardedRev = 11,
	liveBonus = 12,
	purchaseMessage = 13,
	getItemConfirm = 14,
	keyboardVisible = 15,
	keyboardConfirmVisible = 16,
	keyboardConfirmContinue = 17
}

public enum MessageType
{
	BoughtLabel = 0,
	NoAdsLabel = 1,
	GoodLabel = 2,
	FewCoinsLabel = 3
}

public enum TextType
{
	INFO = 0,
	LOADING = 1,
	ERROR = 2
}
