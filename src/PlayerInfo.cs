/*
 * A window that shows a player's avatar, name, login-type icon and gold and chip balances. A
 * "ShowPlayerInfo" message fills it from MessageSystem.Data and opens it, and "ClosePlayerInfo"
 * closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using AssetsCore;
using Net.Protocol;

public class PlayerInfo : Window
{
	public PlayerAvatar Avatar;
	public Image SocialProfile;
	public Sprite VkSprite;
	public Sprite OkSprite;
	public Sprite FbSprite;

	public Text PlayerName;

	public Text BankRollGold;
	public Text BankRollChips;


	internal Player Player;

	internal void Set(Player player)
	{
		this.Player = player;

		// The badge gets the same player, so it redraws name, level, VIP state and XP and may load
		// the avatar picture.
		Avatar.Set(player);

		PlayerName.text = PlayerUtil.DisplayName(player);

		// Only OK, FB and VK have icons; other login types hide the icon.
		SocialProfile.gameObject.SetActive(true);
		switch(Player.UserId.LoginType) 
		{
			case LoginType.OK:
				SocialProfile.sprite = OkSprite;
				break;
			case LoginType.FB:
				SocialProfile.sprite = FbSprite;
				break;
			case LoginType.VK:
				SocialProfile.sprite = VkSprite;
				break;
			default:
				SocialProfile.gameObject.SetActive(false);
				break;
		}

		BankRollGold.text = MoneyUtil.Format(Player.Money.Gold, GameCurrency.Gold);
		BankRollChips.text = MoneyUtil.Format(Player.Money.Chips, GameCurrency.Chip);
		
		Show();
	}

	void Start()
	{
		// Listening starts in Start, so messages sent before Start has run are not received.
		MessageSystem.OnMessage += OnMessage;
	}

	void OnDestroy()
	{
		MessageSystem.OnMessage -= OnMessage;
	}

	void OnMessage(string msg)
	{
		switch (msg)
		{
			case "ShowPlayerInfo":
				Set(MessageSystem.Data as Player);
				break;
			case "ClosePlayerInfo":
				Close();
				break;
		}
	}
}
