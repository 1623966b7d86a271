using UnityEngine;
using UnityEngine.UI;

public class SliderDebug : MonoBehaviour
{

    [SerializeField]
    private Slider Slider;

    // Use this for initialization
    void Start()
    {
        // Moves the slider to a random value every two to five seconds, rescheduling itself each
        // time.
        Invoke("ChangeValueCliser", Random.Range(2f, 5f));
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ChangeValueCliser()
    {
        Slider.value = Random.Range(0f, 1f);
        Invoke("ChangeValueCliser", Random.Range(2f, 5f));

    }
}
