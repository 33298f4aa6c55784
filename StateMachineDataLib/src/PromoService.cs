/*
 * Downloads a promo XML, picks the other games listed for the configured portal and language, and
 * gets an image for each from a disk cache, then a JPEG URL, then the PNG. Create makes a
 * persistent GameObject, Awake registers the singleton, and Start launches the Load coroutine.
 * When at least one game has an image, Load fills GameDefinitions, sets IsReady and tells
 * MoreGamesButton to show itself; UIMoreGamesWindow reads these fields later. Cached images are
 * PNG files named by an MD5 of the game's name, link and PNG URL, and they are cleared when the
 * promo date changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using StateMachineDataLib;
using UnityEngine;
using DataBaseLib;
using GartaLin.Components;
using System.Linq;

public class PromoService : MonoBehaviour
{
	/// <summary>
	/// Holds the object made by Create; Instance is set separately in Awake.
	/// </summary>
	private static GameObject GameObject;

	private const string PromoUrl = "http://promo.example/promo2.xml";

	public struct GameDefinition
	{
		public string JpegUrl;
		public string PngUrl;
		public string Link;
		public string Name;
		public Texture2D LoadedTexture;

		/// <summary>
		/// Cache key is the hex MD5 of name, link and PNG URL joined together, so changing any of
		/// them misses the earlier cached file.
		/// </summary>
		public string GetMd5Hash()
		{
			using(MD5 md5Hash = MD5.Create()) {
				return PromoService.GetMd5Hash (md5Hash, Name + Link + PngUrl);
			}
		}
	}

	public static PromoService Instance;
	public GameDefinition[] GameDefinitions;
	public bool IsReady;
	
	public ApplicationConfig ApplicationConfig;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// AddComponent runs Awake at once, so Instance is set before ApplicationConfig is assigned;
	/// Start, and with it Load, runs later and sees the config.
	/// </summary>
	public static void Create(ApplicationConfig applicationConfig)
	{
		GameObject = new GameObject ("PromoService");
		PromoService promoService = GameObject.AddComponent<PromoService> ();
		promoService.ApplicationConfig = applicationConfig;
	}

	/// <summary>
	/// Writes two lowercase hex digits per byte, e.g. 0x0A gives '0a', so the 16 MD5 bytes give a
	/// 32-character key.
	/// </summary>
	private static string GetMd5Hash(MD5 md5Hash, string input)
	{
		byte[] data = md5Hash.ComputeHash (Encoding.UTF8.GetBytes (input));
		StringBuilder sBuilder = new StringBuilder ();
		for (int i = 0; i < data.Length; i++) {
			sBuilder.Append (data [i].ToString ("x2"));
		}
		return sBuilder.ToString ();
	}

	void Start()
	{
		StartCoroutine (Load(PromoUrl));
	}
	
	IEnumerator Load(string url)
	{
		// Waits for Unity's cache system before any request is made.
		while(!Caching.ready)
			yield return null;
		WWW xml = new WWW(url);
		yield return xml;
		// On a download error the coroutine ends without setting anything, so IsReady stays false.
		if(string.IsNullOrEmpty(xml.error)) {
			string promoLang = ApplicationConfig.PromoLang;
			string portal = ApplicationConfig.PromoPortal;
			string gameName = ApplicationConfig.PromoGameName;
			XmlDocument xmlDoc  = new XmlDocument();
			// A null resolver stops XmlDocument from fetching external DTDs or entities.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml (xml.text);
			XmlNode promoNode = xmlDoc.SelectSingleNode ("/promo");
			if (promoNode != null) {
				Debug.Log ("Node isn't null");
				if (promoNode.Attributes ["date"] != null) {
					string date = promoNode.Attributes ["date"].InnerText;
					// A new date attribute is stored in PlayerPrefs and wipes the image cache, so
					// images are fetched again when the feed changes.
					if (date != PlayerPrefs.GetString ("promo_date")) {
						PlayerPrefs.SetString ("promo_date", date);
						ResetCache ();
					}
				}
				// Games sit under /promo/publishers/{portal}/{lang}/game, taken from
				// ApplicationConfig.
				XmlNodeList gameNodes = xmlDoc.SelectNodes (string.Format("/promo/publishers/{0}/{1}/game", portal, promoLang));
				List<GameDefinition> definitions = new List<GameDefinition> ();
				if (gameNodes != null) {
					Debug.Log ("Load games");
					foreach (XmlNode gameNode in gameNodes) {
						if (gameNode.Attributes != null && gameNode.Attributes ["name"] != null && gameNode.Attributes ["image"] != null && gameNode.Attributes ["link"] != null) {
							string name = gameNode.Attributes ["name"].InnerText;
							string image = gameNode.Attributes ["image"].InnerText;
							string link = gameNode.Attributes ["link"].InnerText;
							// Skips entries with an empty name, image or link, and skips the
							// current game, compared after trimming and lowercasing.
							if (!string.IsNullOrEmpty (name) && !string.IsNullOrEmpty (image) && !string.IsNullOrEmpty (link) && name.ToLower ().Trim () != gameName.ToLower ().Trim ()) {
								// The JPEG URL comes from replacing every '.png' in the image URL
								// with '.jpg'; the original URL is kept for the PNG attempt.
								string imageJpeg = image.Replace (".png", ".jpg");
								definitions.Add (new GameDefinition () { Name = name, JpegUrl = imageJpeg, PngUrl = image, Link = link, LoadedTexture = null });
							}
						}
					}
				}
				if (definitions.Count > 0) {
					// First pass: fill images from the disk cache by each definition's key.
					for (int i = 0; i < definitions.Count; i++) {
						string key = definitions [i].GetMd5Hash ();
						if (CheckTextureCache (key)) {
							GameDefinition temp = definitions [i];
							temp.LoadedTexture = LoadTexturePng (GetCachePath (key));
							definitions [i] = temp;
						}
					}
					List<WWW> asyncLoadersJpeg = new List<WWW> ();
					foreach (var definition in definitions) {
						// A null slot keeps the loader list aligned with definitions, so loader i
						// always belongs to definition i.
						asyncLoadersJpeg.Add (definition.LoadedTexture == null ? new WWW (definition.JpegUrl) : null);
					}
					// All requests start when they are created; yielding each one in turn just
					// waits until all of them finish.
					foreach (var asyncLoader in asyncLoadersJpeg) {
						if (asyncLoader != null) {
							yield return asyncLoader;
						}
					}
					for (int i = 0; i < definitions.Count; i++) {
						// A failed JPEG leaves the image null, so the PNG pass below tries that
						// game again.
						if (asyncLoadersJpeg [i] != null && string.IsNullOrEmpty (asyncLoadersJpeg [i].error)) {
							GameDefinition temp = definitions [i];
							temp.LoadedTexture = asyncLoadersJpeg [i].texture;
							definitions [i] = temp;
						}
					}
					List<WWW> asyncLoadersPng = new List<WWW> ();
					foreach (var definition in definitions) {
						asyncLoadersPng.Add (definition.LoadedTexture == null ? new WWW (definition.PngUrl) : null);
					}
					foreach (var asyncLoader in asyncLoadersPng) {
						if (asyncLoader != null) {
							yield return asyncLoader;
						}
					}
					for (int i = 0; i < definitions.Count; i++) {
						if (asyncLoadersPng [i] != null && string.IsNullOrEmpty (asyncLoadersPng [i].error)) {
							GameDefinition temp = definitions [i];
							temp.LoadedTexture = asyncLoadersPng [i].texture;
							definitions [i] = temp;
						}
					}
					// Writes each loaded image that isn't on disk yet into the cache as PNG.
					for (int i = 0; i < definitions.Count; i++) {
						if (definitions [i].LoadedTexture != null) {
							if (!CheckTextureCache (definitions [i].GetMd5Hash ())) {
								UpdateTextureCache (definitions [i].GetMd5Hash (), definitions [i].LoadedTexture);
							}
						}
					}
					// Games with no image from any source are dropped; UIMoreGamesWindow fills its
					// buttons in this filtered order.
					List<GameDefinition> finalDefinitions = definitions.Where (x => x.LoadedTexture != null).ToList ();
					GameDefinitions = finalDefinitions.ToArray ();
					// With no images at all, IsReady stays false and the button stays hidden.
					if (GameDefinitions.Length > 0) {
						IsReady = true;
						var button = FindObjectOfType<MoreGamesButton> ();
						if (button != null) {
							// Only the first MoreGamesButton found receives PromoInit.
							button.SendMessage ("PromoInit");
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the whole file in one call, sized by FileInfo.Length.
	/// </summary>
	public static byte[] LoadBytes(string path)
	{
		var fileInfo = new FileInfo(path);
		FileStream fs = File.OpenRead(path);
		var binaryReader = new BinaryReader(fs);
		var bytes = binaryReader.ReadBytes((int) fileInfo.Length);
		binaryReader.Close();
		return bytes;
	}
	
	/// <summary>
	/// Starts with a 1×1 texture that LoadImage resizes to the decoded image; wrap mode comes from
	/// isRepeat.
	/// </summary>
	public static Texture2D LoadTexturePng(string path, TextureFormat format = TextureFormat.ARGB32, bool isRepeat = true, bool isMipMap = false, bool compressed = false, int maxsize = -1)
	{
		byte[] bytes = LoadBytes(path);
		Texture2D texture;
		texture = new Texture2D(1, 1, format, isMipMap) {
			wrapMode = isRepeat ? TextureWrapMode.Repeat : TextureWrapMode.Clamp
		};
		texture.LoadImage(bytes);
		return texture;
	}

	private string GetAssetCachePath()
	{
		// Cache folder under persistentDataPath; ResetCache deletes it whole.
		return string.Format ("{0}/.promocache", Application.persistentDataPath);
	}

	private void ResetCache()
	{
		if (Directory.Exists (GetAssetCachePath ())) {
			Directory.Delete (GetAssetCachePath (), true);
		}
	}

	private bool CheckTextureCache(string key)
	{
		return File.Exists (GetCachePath (key));
	}

	private void UpdateTextureCache(string key, Texture2D texture)
	{
		if (!Directory.Exists (GetAssetCachePath ())) {
			Directory.CreateDirectory (GetAssetCachePath ());
		}
		byte[] bytes = texture.EncodeToPNG();
		// Overwrites any file already stored under that key.
		File.WriteAllBytes(GetCachePath(key), bytes);
	}

	private string GetCachePath(string key)
	{
		return Path.Combine (GetAssetCachePath (), key);
	}
}
