// Stands in for the SocialConnector plugin (the OS share sheet): Share leaves a trace line of what
// would be shared instead of opening the sheet.
public static class SocialConnector
{
	public static void Share(string text, string url, string textureUrl)
	{
		ServiceTrace.Add("Share: " + text + (string.IsNullOrEmpty(url) ? "" : " " + url) + (string.IsNullOrEmpty(textureUrl) ? "" : " [image " + textureUrl + "]"));
	}
}
