using UnityEngine;
using AssetsCore;

/// <summary>
/// Attach it to any object to fire Purchase events
/// </summary>
public class PurchaseController : MonoBehaviour
{
    public string PurchaseId;

	public bool LoadPrice;
	
	[SerializeField]
	internal StringEvent OnLoadPrice = new StringEvent ();
	
	[SerializeField]
	internal BoolEvent OnReady = new BoolEvent ();

    public void Purchase()
    {
        PurchasingService.GetOrCreateInstance().Buy(PurchaseId);
    }

    /// <summary>
    /// Reports advert readiness each time the object is enabled. CheckAdvert ignores PurchaseId, so
    /// every instance gets the same result.
    /// </summary>
    void OnEnable()
    {
        OnReady.Invoke(PurchasingService.GetOrCreateInstance().CheckAdvert(PurchaseId));
    }
}
