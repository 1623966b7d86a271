/*
 * A one-time lobby hint, remembered in PlayerPrefs under the object's name. The first click stores
 * the key and swaps the view hint for the carousel. A later click hides the carousel and this
 * object. Once the key exists, the next Start destroys the hint.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LobbyHelp : UIBehaviour, IPointerClickHandler
{  
    [SerializeField] private GameObject _viewHelp;
    [SerializeField] private GameObject _carouselHelp;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!PlayerPrefs.HasKey(name))
        {          
            PlayerPrefs.SetInt(name, 1);
            _viewHelp.SetActive(false);
            _carouselHelp.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt(name, 1);
            _carouselHelp.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        if (PlayerPrefs.HasKey(name))
        {
            Destroy(gameObject);
        }
        else
        {
            _viewHelp.SetActive(true);
            _carouselHelp.SetActive(false);
        }
    }
}
