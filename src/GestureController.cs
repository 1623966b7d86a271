/*
 * Fills a GesturePanel with the emotions that match the wardrobe body's gender, and toggles the
 * panel's visibility while raising OnShow and OnHide. Show activates the object after a 0.3 second
 * delay, but Hide acts at once. A localization change clears the panel and rebuilds it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GestureController : MonoBehaviour {
    public GesturePanel Panel;
    bool _isEnabled = false;

    public UnityEvent OnShow = new UnityEvent();
    public UnityEvent OnHide = new UnityEvent();

    void Start() {
       Init();
    }

    public void Init() {
        var gender = (MGenderType) Client.Wardrobe.Body.Gender;
        var enabled = Client.Wardrobe.Emotions.EmotionsList;

        foreach (var emotion in Singleton<GameFactory>.Instance.Emotions) {
            if (emotion.Available && emotion.Gender == gender) {
                // An emotion is unlocked when the wardrobe's emotion list holds an entry with the
                // same Id.
                Panel.Add(emotion, enabled.Find(n => n.Id == emotion.Id) != null);
            }
        }
    }

    public void SwitchState() {
        if (_isEnabled) {
            Hide();

        } else {
            Show();
        }
    }

    public void Show() {
        // The string must match DoShow. _isEnabled turns true only when DoShow runs, so a
        // SwitchState call during the delay shows the panel again.
        Invoke("DoShow", 0.3f);
        OnShow.Invoke();
    }

    public void DoShow() {
        gameObject.SetActive(true);
        _isEnabled = true;
    }

    public void Hide() {
        gameObject.SetActive(false);
        OnHide.Invoke();
        _isEnabled = false;
    }

    void Awake() {
        Localization.OnChanged += OnLocalizationChange;
    }

    void OnDestroy() {
        Localization.OnChanged -= OnLocalizationChange;
    }

    void OnLocalizationChange() {
        Panel.ContentRoot.DestroyChilds();
        Init();
    }
}
