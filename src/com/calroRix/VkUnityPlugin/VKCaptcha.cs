/*
 * Three public string fields; a default instance holds null in all three.
 */
namespace com.calroRix.VkUnityPlugin
{
    public struct VKCaptcha
    {
        public string id;
        public string url;
        public string key;
    }
}
