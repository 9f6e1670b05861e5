// Stand-in for the share sheet plug-in (UM_ShareUtility): records and prints the request.
using UnityEngine;

/// <summary>
/// Only counts, stores and prints each request; no share sheet actually opens.
/// </summary>
public static class UM_ShareUtility
{
	public static int ShareCount { get; private set; }
	public static string LastCaption { get; private set; }
	public static string LastMessage { get; private set; }
	public static Texture2D LastTexture { get; private set; }

	public static void ShareMedia(string caption, string message, Texture2D texture)
	{
		ShareCount++;
		LastCaption = caption;
		LastMessage = message;
		LastTexture = texture;
		Host.Print("[share] ShareMedia \"" + caption + "\" \"" + message + "\" "
			+ (texture != null ? "with an image" : "without an image") + ": share sheet shown");
	}

	public static void Reset()
	{
		ShareCount = 0;
		LastCaption = null;
		LastMessage = null;
		LastTexture = null;
	}
}
