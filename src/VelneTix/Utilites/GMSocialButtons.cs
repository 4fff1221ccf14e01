/*
 * Wires the social and privacy buttons to open links built from the app's bundle identifier. Start
 * reads the bundle, shows or hides this object according to active and then clears that flag. It
 * registers one click listener per button, each with a URL fixed at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VelneTix.Utilites
{
	public partial class GMSocialButtons : MonoBehaviour {

		[Tooltip("Ссылка на приложение для iOS")]
		public string ios_identifier;

		// iOS and Android links
		const string IOS_URL_CONSTANT_PART = "https://itunes.apple.com/ru/app/id";
		const string ANDROID_URL_CONSTANT_PART = "https://play.google.com/store/apps/details?id=";

		[Header("Button refs")]
		public Button facebookButton;
		public Button vkButton;
		public Button privacyButton;

		[Tooltip("Заголовок приложения")]
		public string title;

		[Tooltip("Описание приложения")]
		public string description;

		public static GMSocialButtons instance;

		// If should be active at start
		[HideInInspector]
		public bool active;
		// Bundle of app
		string bundle;

		// Privacy Link
		string privacyButtonURL;

		void Start()
		{
			// Get bundle
			bundle = Application.bundleIdentifier;

			// Set active if "active" is true
			gameObject.SetActive(active);
			active = false;

			// Each URL is computed once here, and the listener captures that string, so later
			// changes to title or description do not reach it.
			SetUpButton(privacyButton, GetPrivacyURL());
			SetUpButton(facebookButton, GetFacebookURL());
			SetUpButton(vkButton, GetVkURL());
		}

		void SetUpButton (Button button, string url) 
		{
			button.onClick.AddListener (() => {
				Application.OpenURL (url);
			});
		}

		string GetVkURL()
		{
			string url = "";

			url += "" +  bundle;

			// Check for null for title and description
			if(!string.IsNullOrEmpty(title))
			{
				// EscapeDataString percent-encodes the text, so a space becomes %20.
				url += "&title=" + System.Uri.EscapeDataString(title);
			}

			if(!string.IsNullOrEmpty(description))
			{
				url += "&description=" + System.Uri.EscapeDataString(description);
			}

			return url;
		}

		string GetPrivacyURL()
		{
			// Take preffix of bundle
			string bundlePart = bundle.Length >= 10 ? bundle.Substring(0, 10) : bundle;

			// Select link
			switch(bundlePart)
			{
			case "com.gamema":
				return "http://www.studio-one.example/";
			case "com.wildan":
				return "https://www.studio-two.example/";
			case "com.blocky":
				return "http://www.studio-three.example/privacy-policy";
			case "com.games3":
				return "http://studio-four.example/stickyhands";
			case "com.jackpo":
				return "http://studio-five.example/index.html";
			case "com.person":
				return "https://studio-six.example/privacy-policies-for-applications/history-quiz";
			default:
				// An unknown prefix logs an error and returns an empty string, which the privacy
				// button then opens.
				Debug.LogError("VelneTix.Utilites.GMSocialButtons: Unknown account");
				return string.Empty;
			}
		}
	}
}
