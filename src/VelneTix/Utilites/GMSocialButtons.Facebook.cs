namespace VelneTix.Utilites
{
	public partial class GMSocialButtons
	{
		/// <summary>
		/// Facebook share link to the app's store page: the iOS store id on iOS, the bundle elsewhere.
		/// </summary>
		string GetFacebookURL()
		{
#if UNITY_IOS
			string storeURL = IOS_URL_CONSTANT_PART + ios_identifier;
#else
			string storeURL = ANDROID_URL_CONSTANT_PART + bundle;
#endif
			return "https://www.facebook.com/sharer/sharer.php?u=" + System.Uri.EscapeDataString(storeURL);
		}
	}
}
