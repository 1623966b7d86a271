/*
 * Builds emotion buttons from a prototype under ContentRoot and handles their clicks. Clicking an
 * unlocked emotion plays it: the server is told, a GameController in the scene sets the Emotion on
 * its Owner, and the gesture controller hides. Clicking a locked one opens a buy dialog. Once the
 * purchase succeeds, the button is rewired to play the emotion and the lock is hidden.
 */
using Net.Protocol;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GesturePanel : MonoBehaviour {
    public GestureController gestureController;
    public Animator Animator;
    public RectTransform ContentRoot;
    [SerializeField]
    Material GreyScale;
    [SerializeField]
    GameObject _protoEmotion;

    public void Hide() {
        gestureController.Hide();
    }
        
    public void AddEmpty(int count = 1) {
        for (int i = 0; i < count; i++) {
            var go = new GameObject("empty");
            go.AddComponent<RectTransform>();
            go.transform.parent = ContentRoot.transform;
            // Assigning parent keeps the world scale, so the local scale is reset to one to fit
            // the content layout.
            go.transform.localScale = Vector2.one;
        }
    }

    public void PlayGesture(MEmotion emotion) {
        Client.Send(new PlayEmotion() {
            EmotionId = emotion.Id
        });

        // Without a GameController in the scene, only the server message is sent.
        var controller = Object.FindObjectOfType<GameController>();

        if (controller != null) {
            controller.Owner.Set(new Emotion() {
                Id = emotion.Id
            });
        }

        Hide();
    }   

    public void Add(MEmotion emotion, bool available = false) {
        var go = Object.Instantiate(_protoEmotion, ContentRoot) as GameObject;
        go.name = emotion.Icon;
        go.SetActive(true);

        var inGameEmo = go.GetComponent<InGameEmotion>();
        inGameEmo.Name.text = emotion.Name;
        inGameEmo.Price.text = emotion.Price.ToString();

        var icon = inGameEmo.Icon;
        var lockImg = inGameEmo.Lock;
        var btn = inGameEmo.Button;

         var sprite = Resources.Load("Icons_emotions_large/" + emotion.Icon, typeof(Sprite)) as Sprite;

        // When no sprite exists under that Resources path, the prototype's icon stays.
        if (sprite != null) {
            icon.sprite = sprite;
        }


        if (!available) {
            lockImg.SetActive(true);
        } else {
            lockImg.SetActive(false);
        }

        if (available) {
            btn.onClick.AddListener(delegate {
                PlayGesture(emotion);
            });
        } else {
            btn.onClick.AddListener(delegate {
                InfoDialog.ShowEx("Mobile.Emotion.Buy", InfoDialog.EIcon.WARNING, null, () => {
                    if (emotion.Buy()) {
                        // The buy listener is removed first so that later clicks don't open the
                        // dialog again.
                        btn.onClick.RemoveAllListeners();

                        btn.onClick.AddListener(delegate {
                            PlayGesture(emotion);
                        });

                        lockImg.SetActive(false);
                    }
                }, () => {
                    // nothing to do (cancel)
                }, emotion.Name, emotion.Price);
            });
        }
    }
}
