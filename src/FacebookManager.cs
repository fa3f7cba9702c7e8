/*
 * Unity component that keeps inspector-assigned UI references (scroll view, button, coin and name
 * texts, avatar image) alongside lists of entry objects and avatar textures.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;


public class FacebookManager : MonoBehaviour {
	//Facebook
	private static string AppID = "YOUR_FACEBOOK_APP_ID";
	/// <summary>
	/// Static, so one value is shared by every FacebookManager instance.
	/// </summary>
	private static string myID;
	[SerializeField] private GameObject scrollView;
	[SerializeField] private GameObject btn_FB;
	[SerializeField] private Text my_Coin,my_Name;
	[SerializeField] private Image my_Ava;
	
	List<object> fbList= new List<object>();
	List<Texture2D> fbListAvatar = new List<Texture2D>();

	

	/// <summary>
	/// Public fields are serialized, so a value set in the inspector replaces this initializer.
	/// </summary>
	public string nameFile = "facebookdata";
	public string extenFile = ".fb";
	
	private void Awake()
	{
	
	}
	
	public void cacheFB()
	{
	}
	
	public void loadCacheFB()
	{
	}
	
	void OnApplicationQuit()
	{
	}
	
	/// <summary>
	/// Static, so it can be called without a reference to a component instance.
	/// </summary>
	public static void postMyScore(int score)
	{
		
	}
	
	void OnEnable () {
	}
	
	
	
	void loadFacebookListUI()
	{
	}
	
	private void InitCallback () {
	}
}
