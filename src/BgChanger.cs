/*
 * Passes both background calls straight through to the assigned TablesPage.
 */
using UnityEngine;

public class BgChanger : MonoBehaviour {

	public TablesPage Page;

	public void ChangeBG()
	{
		Page.ChangeBG();
	}

	public void SetStaticBg()
	{
		Page.SetStaticBg();
	}
}
