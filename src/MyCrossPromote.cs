/*
 * Unity component that checks connectivity when it starts and shows a no-internet popup if the
 * check fails. Its three public methods each open a fixed store-page URL.
 */
using UnityEngine;

public class MyCrossPromote : MonoBehaviour
{

	
	public string URL_link1 = "https://files.example/promo/link1.txt";
	public string URL_link2 = "https://files.example/promo/link2.txt";
	public string URL_link3 = "https://files.example/promo/link3.txt";
	public string URL_photo1 = "https://files.example/promo/Big_Cross.psd";
	public string URL_photo2 = "https://files.example/promo/Small_cross1.png";
	public string URL_photo3 = "https://files.example/promo/Small_cross2.png";
	public GameObject Cross1;
	public GameObject Cross2;
	public GameObject Cross3;
	public GameObject Butt2;
	public GameObject Butt3;
	// Use this for initialization
	void Start ()
	{
		// The popup shows only when HasInternet does not return true. The check is made again
		// below rather than reused, so each branch depends on its own call.
		if (SkeletonIRVExample.HasInternet () != true) {
			GameSetting.showNoInternetPopup ();
		}
		if (SkeletonIRVExample.HasInternet () == true) {
			if (URL_link1 != null && URL_photo1 != null) {
			}
			if (URL_link2 != null && URL_photo2 != null) {
			}
			if (URL_link3 != null && URL_photo3 != null) {
			}
		} 
	
	}



	/// <summary>
	/// Public with no parameters, so Unity can bind it to a UI button click in the Inspector. It
	/// opens a hard-coded address, not URL_link1.
	/// </summary>
	public void cross1 ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.renvevan.kitchenchefcookinggamescraze");
	}

	public void cross2 ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.renvevan.cookingkitchenchef");
	}

	public void cross3 ()
	{
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.renvevan.cookingkitchenchef");
	}


}
