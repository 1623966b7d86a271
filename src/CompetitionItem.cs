/*
 * Fills one row of a competition rating and opens the profile of that row's player on request.
 * Clicking the profile button sends GetPlayer for the row's id. Every row listens to extension
 * responses, so each reply reaches all rows, and only the row whose id matches raises ShowProfile.
 * The avatar is downloaded in a coroutine, and the default sprite is used when the download fails.
 */
using System.Collections;
using AssetsCore;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Net.Protocol;

public class CompetitionItem : MonoBehaviour
{
    /// <summary>
    /// User id of the row's player, matched against GetPlayerResponse.
    /// </summary>
    public long id { get; set; }
    public Text pos, name, score;
    public Image bg;
    public Text chips, gold;

    //Avatar
    [SerializeField]
    private Button _profileButton;

    [SerializeField]
    private Image _avatar;

    [SerializeField]
    private Sprite _avatarSprite;

    [SerializeField]
    private Sprite _defaultSprite;

    public void SetPlayerInfo()
    {
        Client.Send<GetPlayer>(new GetPlayer { Id = id });
    }

    public void DownloadAvatar(string url)
    {
        StartCoroutine((DownloadAvatarCoroutine(url)));
    }

    void Start()
    {
        // Unsubscribed in OnDestroy so the static event does not call a destroyed row.
        Client.OnExtensionResponse += OnExtensionResponse;
        _profileButton.onClick.AddListener(SetPlayerInfo);
    }
    void OnDestroy()
    {
        Client.OnExtensionResponse -= OnExtensionResponse;
    }

    IEnumerator DownloadAvatarCoroutine(string uploadURL)
    {
        var localFile = new WWW(uploadURL.URLAntiCacheRandomizer());
        yield return localFile;
        if (localFile.error != null)
        {
            _avatar.sprite = _defaultSprite;

            AvatarFixer.FixRatio(_avatar);
            yield break;
        }

        // A 4x4 placeholder texture; LoadImageIntoTexture resizes it to the downloaded image.
        var tex = new Texture2D(4, 4, TextureFormat.DXT1, false);
        localFile.LoadImageIntoTexture(tex);
        // The sprite covers the whole texture, with its pivot at the center.
        _avatarSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        _avatar.sprite = _avatarSprite;
        AvatarFixer.FixRatio(_avatar);
    }


    private void OnExtensionResponse(string type, ISFSObject data)
    {
        if (type != "GetPlayerResponse")
            return;

        // Only a non-null player response for this row's id opens the profile.
        var response = Util.ReadFrom<GetPlayerResponse>(data);

        if (response != null && response.Player.UserId.Id == id)
        {
            MessageSystem.Send("ShowProfile", response.Player);
        }

    }
}
