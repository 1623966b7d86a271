using UnityEngine;

/// <summary>
/// Takes the avatar picture of the wardrobe character with its own camera and keeps it as PNG bytes,
/// which PlayerAvatar.UploadAvatar sends to the avatar server.
/// </summary>
public class AvatarCreator : MonoBehaviour
{
    public static byte[] bytes;

    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private int _size = 256;

    public void TakeRenderTexture()
    {
        var renderTexture = new RenderTexture(_size, _size, 24);
        _camera.targetTexture = renderTexture;
        _camera.Render();

        // The active render texture is restored afterwards so later rendering is not redirected.
        var previous = RenderTexture.active;
        RenderTexture.active = renderTexture;
        var picture = new Texture2D(_size, _size, TextureFormat.RGB24, false);
        picture.ReadPixels(new Rect(0, 0, _size, _size), 0, 0);
        picture.Apply();
        RenderTexture.active = previous;

        _camera.targetTexture = null;
        Destroy(renderTexture);

        bytes = picture.EncodeToPNG();
        Destroy(picture);
    }
}
