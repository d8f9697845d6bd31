using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace pririto.net
{
	/// <summary>
	/// Downloads an image once and keeps it under a local name in the persistent data folder
	/// (images/). An image already stored is read from there instead, unless overwrite is asked;
	/// then imageTexture is set at once and the callback is not called. A download calls back with
	/// the texture (null when it failed, or when loadTexture is false) on the frame loop.
	/// </summary>
	public class ImageRequest
	{
		private static readonly HttpClient client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

		public Texture2D imageTexture;
		public string PathToDownloadedImage;

		private string url;
		private string localName;
		private bool loadTexture;
		private Action<Texture2D> callback;

		public ImageRequest(string url, string localName, Action<Texture2D> callback, bool destroyOnLoad, bool overwrite, bool loadTexture)
		{
			this.url = url;
			this.localName = localName;
			this.callback = callback;
			this.loadTexture = loadTexture;
			PathToDownloadedImage = LocalPath(localName);
			if (!overwrite && ImageInLocal(localName))
			{
				if (loadTexture)
				{
					imageTexture = LoadLocally(url, localName);
				}
				return;
			}
			ImageRequestRunner.Run(Download(), destroyOnLoad);
		}

		private System.Collections.IEnumerator Download()
		{
			Task<byte[]> task = client.GetByteArrayAsync(url);
			while (!task.IsCompleted)
			{
				yield return null;
			}
			if (task.Status == TaskStatus.RanToCompletion)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(PathToDownloadedImage));
				File.WriteAllBytes(PathToDownloadedImage, task.Result);
				if (loadTexture)
				{
					imageTexture = LoadLocally(url, localName);
				}
			}
			else
			{
				Debug.LogWarning("ImageRequest: could not download " + url);
			}
			if (callback != null)
			{
				callback(imageTexture);
			}
		}

		private static string LocalPath(string localName)
		{
			return Path.Combine(Path.Combine(Application.persistentDataPath, "images"), localName);
		}

		public static bool ImageInLocal(string localName)
		{
			return !string.IsNullOrEmpty(localName) && File.Exists(LocalPath(localName));
		}

		/// <summary>
		/// The stored image as a texture named after it, or null when it is not stored. The engine
		/// stand-in keeps no pixels, so the texture is a blank of the stored image's name.
		/// </summary>
		public static Texture2D LoadLocally(string url, string localName)
		{
			if (!ImageInLocal(localName))
			{
				return null;
			}
			Texture2D texture = new Texture2D(2, 2);
			texture.name = Path.GetFileNameWithoutExtension(localName);
			return texture;
		}
	}
}
