/*
 * Shows one player's badge: name, level tag, avatar picture, VIP background, XP and money. Set
 * stores the player and redraws the text parts. The avatar picture loads only while the object is
 * active: at once in OnEnable if a player is already set, or else on the first Set after that
 * enable. When PlayerUtil.Avatar yields no sprite, the picture is uploaded or downloaded from the
 * avatar server, and _avatarUrl records the source so SetAvatar does not fetch it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Unity.Linq;
using Net.Protocol;
using UniRx;

public class PlayerAvatar : MonoBehaviour
{
	/// <summary>
	/// Static, so every badge shares it; DownloadAvatar clears it.
	/// </summary>
	public static bool isAvatarChanged = false;
	public Sprite PlayerBackground;
	public Sprite VipPlayerBackground;
	public Sprite MaleSprite;
	public Sprite FemaleSprite;

	public Sprite ChipsSprite;
	public Sprite GoldSprite;
	public Sprite RfpSprite;

	public Text Name;
	public Text Money;
	public Text XP;

	public Image MoneyIcon;

	public Image Avatar;
	public RectTransform Level;
	internal Net.Protocol.Player Player { get; set; }
	internal GameObject Empty;

	string _avatarUrl;
	System.IDisposable _nameDisposable;

	Sprite _avatarSprite;

	bool _isPlayerSet;

	/// <summary>
	/// Set by OnEnable when no player is known yet, and cleared by Set once it has loaded the
	/// avatar.
	/// </summary>
	bool _ava;
	private bool _canSetAvatar
	{
		get
		{
			return _ava;
		}
		set
		{
			_ava = value;
		}
	}

	void OnEnable()
	{
		Client.OnResult += OnResult;

		if (Empty)
		{
			Empty.SetActive(false);
		}

		if (_isPlayerSet)
		{
			SetAvatar();
		}
		else
		{
			_canSetAvatar = true;
		}
	}

	void OnDisable()
	{
		Client.OnResult -= OnResult;

		if (Empty)
		{
			Empty.SetActive(true);
		}

		if (_nameDisposable != null)
		{
			_nameDisposable.Dispose();
		}
	}

	void OnResult(Net.Protocol.Result result)
	{
		// A successful reply to request 22 redraws the badge with the current player, once one is set.
		if (result.RequestCode == SystemConstants.REQUEST_VIP && result.ResultCode == SystemConstants.RESULT_OK && !ReferenceEquals(Player, null))
		{
			Set(Player);
		}
	}

	internal void CleanAvatar()
	{
		// Only a picture loaded from a URL is dropped and the gender placeholders are kept; the
		// gender sprite is then put back whenever a player is known.
		if ((_avatarUrl != null) && (Avatar.sprite) && (Avatar.sprite != MaleSprite) && (Avatar.sprite != FemaleSprite))
		{
			Avatar.sprite = null;
		}

		_avatarUrl = null;

		if (Avatar != null && !ReferenceEquals(Player, null))
		{
			Avatar.sprite = Player.Body.Gender == 1 ? MaleSprite : FemaleSprite;
		}
	}

	internal void SetAvatar()
	{
		// A fetch happens when the cached URL matches neither the social URL nor this user's
		// avatar-server URL, or when nothing is cached yet.
		if (
				_avatarUrl != Player.SocialProfile.AvatarUrl && _avatarUrl != ("http://203.0.113.10:8083/avatar/" + Player.UserId.Id) ||
				string.IsNullOrEmpty(_avatarUrl)
			)
		{
			PlayerUtil.Avatar(
				Player,
				(sprite) =>
				{
					_avatarUrl = Player.SocialProfile.AvatarUrl;

					if (Avatar != null)
					{
						Avatar.sprite = sprite;
						
						// With no sprite, a pending local change is uploaded; otherwise the
						// picture is fetched from the avatar server.
						if(sprite != null)
							AvatarFixer.FixRatio(Avatar);
						else if(isAvatarChanged)
							UploadAvatar();
						else DownloadAvatar();
					}
				}
			);
		}
	}
	public void UploadAvatar()
	{
		// Uploads for the logged-in user rather than the displayed Player; on success the picture
		// is downloaded again.
		StartCoroutine(UploadAvatarCoroutine(AvatarCreator.bytes, "http://203.0.113.10:8083/avatar/" + Client.User.Id));
	}

	public void DownloadAvatar()
	{
		// Storing the server URL first makes the check in SetAvatar treat this source as already
		// loaded.
		_avatarUrl = "http://203.0.113.10:8083/avatar/" + Player.UserId.Id;
		StartCoroutine(DownloadAvatarCoroutine(_avatarUrl));
		isAvatarChanged = false;
	}
	
	private IEnumerator UploadAvatarCoroutine(byte[] data, string uploadURL)
	{
		Debug.Log(uploadURL);
		WWW upload = new WWW(uploadURL, data);
		yield return upload;

		if (upload.error == null) {
			DownloadAvatar();
		}
	
	}
	
	private IEnumerator DownloadAvatarCoroutine(string downloadURL)
	{
		var localFile = new WWW(StirngFormatUtil.URLAntiCacheRandomizer(downloadURL));
		
		yield return localFile;

		if (localFile.error != null) {
			Avatar.sprite = Player.Body.Gender == 1 ? MaleSprite : FemaleSprite;
			yield break;
		}
		
		// LoadImageIntoTexture resizes the texture to the downloaded image, so the 4x4 size does
		// not limit it.
		var tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
		
		localFile.LoadImageIntoTexture(tex);
		// The picture of an earlier download is freed before it is replaced.
		if (_avatarSprite != null)
		{
			Destroy(_avatarSprite.texture);
			Destroy(_avatarSprite);
		}
		_avatarSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		Avatar.sprite = _avatarSprite;
		
		AvatarFixer.FixRatio(Avatar);
	}

	internal void Set(Net.Protocol.Player player)
	{
		if (_nameDisposable != null)
		{
			_nameDisposable.Dispose();
			_nameDisposable = null;
		}
		
		if (!ReferenceEquals(Player, null) && !ReferenceEquals(player, null))
		{
			// Switching to another user drops the cached URL and shows that user's gender sprite
			// until a new picture loads.
			if (!(Player.UserId.Id == player.UserId.Id))
			{
				_avatarUrl = null;
				
				if (Avatar != null)
				{
					Avatar.sprite = player.Body.Gender == 1 ? MaleSprite : FemaleSprite;
				}
			}
		}

		Player = player;

		SetLevel(Player.GameProfile.Level);

		if (Name != null)
		{
			// The owner's name follows Client.Name live; the next Set or OnDisable disposes that
			// subscription.
			if (PlayerUtil.IsOwner(player))
			{
				_nameDisposable = Client.Name.SubscribeToText(Name);
			}
			else
			{
				Name.text = PlayerUtil.DisplayName(player);
			}
		}

		if (_canSetAvatar && gameObject.activeSelf)
		{
			SetAvatar();
			_canSetAvatar = false;
		}

		if (PlayerUtil.IsVip(player))
		{
			gameObject.Child("VIP").SetActive(true);
			GetComponent<Image>().sprite = VipPlayerBackground;
		}
		else
		{
			gameObject.Child("VIP").SetActive(false);
			GetComponent<Image>().sprite = PlayerBackground;
		}

		if (XP != null)
		{
			XP.text = "XP " + XpUtil.XpFormat(player.GameProfile.CurrentXP) + "/" + XpUtil.XpFormat(player.GameProfile.ToXP);
		}

		_isPlayerSet = true;
	}

	void CheckVip()
	{
	}

	void SetLevel(int level)
	{
		if (Level == null)
		{
			return;
		}

		var lvl = Level.transform.GetChild(0).GetComponent<Text>();
		
		lvl.text = level.ToString();
		
		float px = 48;

		// Example: level 12 with a preferred text width of 30 gives 48 + 20 = 68 pixels; levels up
		// to 10 keep 48.
		if (level > 10)
		{
			px += lvl.preferredWidth / 1.5f;
		}

		Level.sizeDelta = new Vector2(px, Level.sizeDelta.y);
	}

	internal void SetMoney(long money, GameCurrency currency)
	{
		Money.text = MoneyUtil.Format(money, currency);
		
		switch(currency) {
			case GameCurrency.Chip:
				this.MoneyIcon.sprite = ChipsSprite;
				this.MoneyIcon.color = new Color32(238, 52, 57, 255);
				break;
				
			case GameCurrency.Gold:
				this.MoneyIcon.sprite = GoldSprite;
				this.MoneyIcon.color = new Color32(255, 215, 0, 255);
				break;
				
			// Rfp only swaps the sprite and keeps the icon's previous tint.
			case GameCurrency.Rfp:
				this.MoneyIcon.sprite = RfpSprite;
				break;
		}
	}
	
	public void ShowProfile(string msg)
	{
		// Works as a toggle: with the profile page open it closes it; otherwise it sends msg, or
		// "ShowProfile" when msg is empty, with Player as the data.
		if (ProfilePage.isShowed)
		{
			MessageSystemHelper.Send(gameObject, "CloseProfile");
		}
		else
		{
			if (string.IsNullOrEmpty(msg))
			{
				MessageSystemHelper.Send(gameObject, "ShowProfile", Player);
			}
			else
			{
				MessageSystemHelper.Send(gameObject, msg, Player);
			}
		}
	}
}
