/*
 * Loads a remote banner into this NGUI texture. The first response is split on "-vg-", its second
 * part giving a click address and its third an image to download. A click asks the click address
 * for a link and opens it only if it is an absolute http or https address. A new banner is loaded
 * five seconds later.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Interaction/Button")]
public class houseadnew : UIButtonColor
{
	/// <summary>
	/// banner信息
	/// </summary>
	public int timer;
	private string bannerid = "YOUR_BANNER_ID";
	public bool destroyads = false;
	public int bwidth = 200;
	public int bheight = 166;
	public float bxp = 0.75f;
	public float byp = 0.4f;

	private Texture2D bannerimg;
	private string bannerurl;
	private bool loadedinfo = false;
	private float ratioscale;
	private float newObjectWidth;
	private float newObjectHeight;

	public static UIButton current;
	public System.Collections.Generic.List<EventDelegate> onClick = new System.Collections.Generic.List<EventDelegate>();

	void Start()
	{
		// Renames the fourth ancestor up the hierarchy, so this object must sit at least four
		// levels deep.
		this.gameObject.transform.parent.transform.parent.transform.parent.transform.parent.name = "housead";
		StartCoroutine(loadbanner());
	}

	void OnClick()
	{
		print("click");
		StartCoroutine(makeclick());
	}
	IEnumerator loadbanner()
	{
		print(" loadhttp://ads.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		WWW www = new WWW("http://ads.example/md.request.php?s=" + bannerid + "&o=YOUR_DEVICE_ID&rt=android_app&u=Mozilla&o2=null&t=0&connection_type=null&listads=&c.mraid=1&sdk=banner&u_wv=MozillaAndroid");
		yield return www;
		string[] arr = www.text.Split(new string[] { "-vg-" }, System.StringSplitOptions.None);
		// A response with fewer than three parts ends the load and leaves the current banner in
		// place.
		if (arr.Length < 3)
		{
			yield break;
		}

		bannerurl = arr[1];
		www = new WWW(arr[2]);
		
		// Frees the previous banner texture before a new one is made, so repeated reloads do not
		// pile up textures.
		Destroy(bannerimg);
		bannerimg = new Texture2D(300, 250, TextureFormat.DXT1, false);
		yield return www;
		www.LoadImageIntoTexture(bannerimg);
		print("start " + Screen.width);
		newObjectWidth = bwidth;
		newObjectHeight = bheight;
		loadedinfo = true;
		print("loadbanner");
		this.gameObject.GetComponent<UITexture>().mainTexture = bannerimg;
	}


	IEnumerator makeclick()
	{

		WWW www = new WWW(bannerurl + "&givelink=1");
		yield return www;

		// Trims the reply and treats a missing body as no link.
		string link = www.text == null ? null : www.text.Trim();
		if (IsWebLink(link))
		{
			Application.OpenURL(link);
		}

		// A new banner is requested five seconds after every click, whether or not a link was
		// opened.
		StartCoroutine(loadnewbanner());

	}

	private static bool IsWebLink(string link)
	{
		System.Uri uri;
		// Accepts only absolute http or https addresses, so empty replies, relative paths and
		// other schemes are ignored.
		return !string.IsNullOrEmpty(link)
			&& System.Uri.TryCreate(link, System.UriKind.Absolute, out uri)
			&& (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps);
	}

	IEnumerator loadnewbanner()
	{
		yield return new WaitForSeconds(5);
		StartCoroutine(loadbanner());
	}
}
