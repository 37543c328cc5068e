/*
 * Reads a file through Unity's WWW class in a coroutine and hands back its bytes, optionally
 * writing them to a local path. Coroutines run on a hidden EFInstance that is created on first use
 * and kept across scene loads. Its isLoading flag allows one read at a time, so a call made while
 * another read runs only logs a warning and does nothing. Depending on the overload, results go
 * either to the static events or to the callbacks passed in, not both for the same step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;

namespace Dalvaren.Utils.Android.FileOps
{
	/// <summary>
	/// Coroutine host; isLoading is true from the start of a read until its bytes arrive.
	/// </summary>
	public class EFInstance : MonoBehaviour
	{
		public bool isLoading;

		private void Awake()
		{
			DontDestroyOnLoad(this);
		}
	}

	public class ExtractFileFromAPK
	{
		/// <summary>
		/// Raised only by the overloads that take no callbacks.
		/// </summary>
		public static event Action<byte[]> ExtractCompleted;
		public static event Action<string> FileWriteCompleted;

		public static void Extract(string sourcePath)
		{
			if(!CheckForUnpack())
			{
				return;
			}

			Instance.StartCoroutine(Unpack(sourcePath));
		}

		public static void Extract(string sourcePath, Action<byte[]> onExtractCompleted)
		{
			if(!CheckForUnpack())
			{
				return;
			}

			Instance.StartCoroutine(Unpack(sourcePath, onExtractCompleted));
		}

		/// <summary>
		/// Checks run in order: the busy guard, the existing-file guard (skipped when overwrite is
		/// true), then directory creation. createDirectory needs a '/' in copyPath, since the
		/// directory is everything before the last one; e.g. "a/b/c.txt" creates "a/b".
		/// </summary>
		public static void ExtractAndWrite(string sourcePath, string copyPath, bool overwrite, bool createDirectory)
		{
			if(!CheckForUnpack())
			{
				return;
			}

			if(File.Exists(copyPath) && !overwrite)
			{
				Debug.LogWarning("File already exists at copy path. Set overwrite to true if you wish to overwrite the file.");
				return;
			}

			if(createDirectory)
			{
				string dir = copyPath.Substring(0, copyPath.LastIndexOf('/'));
				Directory.CreateDirectory(dir);
			}

			Instance.StartCoroutine(UnpackAndWrite(sourcePath, copyPath));
		}

		public static void ExtractAndWrite(string sourcePath, string copyPath, Action<string> onWriteCompleted, bool overwrite, bool createDirectory)
		{
			if(!CheckForUnpack())
			{
				return;
			}

			if(File.Exists(copyPath) && !overwrite)
			{
				Debug.LogWarning("File already exists at copy path. Set overwrite to true if you wish to overwrite the file.");
				return;
			}
			
			if(createDirectory)
			{
				string dir = copyPath.Substring(0, copyPath.LastIndexOf('/'));
				Directory.CreateDirectory(dir);
			}

			Instance.StartCoroutine(UnpackAndWrite(sourcePath, copyPath, onWriteCompleted));
		}

		public static void ExtractAndWrite(string sourcePath, string copyPath, Action<byte[]> onExtractCompleted, Action<string> onWriteCompleted, bool overwrite, bool createDirectory)
		{
			if(!CheckForUnpack())
			{
				return;
			}

			if(File.Exists(copyPath) && !overwrite)
			{
				Debug.LogWarning("File already exists at copy path. Set overwrite to true if you wish to overwrite the file.");
				return;
			}
			
			if(createDirectory)
			{
				string dir = copyPath.Substring(0, copyPath.LastIndexOf('/'));
				Directory.CreateDirectory(dir);
			}

			Instance.StartCoroutine(UnpackAndWrite(sourcePath, copyPath, onExtractCompleted, onWriteCompleted));
		}


		private static IEnumerator Unpack(string sourcePath)
		{

			Instance.isLoading = true;
			WWW www = new WWW(sourcePath);
			
			Debug.Log("Attempting to unpack file");
			
			// Polls once per frame until done; an error is logged every frame it is present but
			// does not stop the wait.
			while(!www.isDone)
			{
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
				}
				
				yield return 0;
			}
			
			byte[] fileBytes = www.bytes;
            // Cleared before notifying, so a handler may start another extraction.
            Instance.isLoading = false;

			// Unlike the write variants, an empty byte array is still passed on here.
			if(ExtractCompleted != null)
			{
				ExtractCompleted(fileBytes);
			}			
		}

		private static IEnumerator Unpack(string sourcePath, Action<byte[]> onExtractCompleted)
		{
			Instance.isLoading = true;
			WWW www = new WWW(sourcePath);
			
			Debug.Log("Attempting to unpack file");
			
			while(!www.isDone)
			{
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
				}
				
				yield return 0;
			}
			
			byte[] fileBytes = www.bytes;
			Instance.isLoading = false;
			
			if(onExtractCompleted != null)
			{
				onExtractCompleted(fileBytes);
			}			
		}

		private static IEnumerator UnpackAndWrite(string sourcePath, string copyPath)
		{
			Instance.isLoading = true;
			WWW www = new WWW(sourcePath);
			
			Debug.Log("Attempting to unpack file");
			
			while(!www.isDone)
			{
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
				}
				
				yield return 0;
			}
			
			byte[] fileBytes = www.bytes;
			Instance.isLoading = false;

			// Empty data ends the coroutine with no event and no file written; isLoading is
			// already false by then.
			if(fileBytes.Length == 0)
			{
				Debug.LogWarning("File does not exist or is corrupt. Bytes = 0.");
				yield break;
			}

			// Extraction is reported before the write, so handlers get the bytes even if
			// WriteAllBytes then throws.
			if(ExtractCompleted != null)
			{
				ExtractCompleted(fileBytes);
			}	
	

			Debug.Log("Writing file bytes");
			// Replaces any existing file at copyPath.
			File.WriteAllBytes(copyPath, fileBytes);
			
			if(FileWriteCompleted != null)
			{
				FileWriteCompleted(copyPath);
			}
		}

		/// <summary>
		/// Reports only the write; the bytes are not handed back.
		/// </summary>
		private static IEnumerator UnpackAndWrite(string sourcePath, string copyPath, Action<string> onWriteCompleted)
		{
			Instance.isLoading = true;
			WWW www = new WWW(sourcePath);
			
			Debug.Log("Attempting to unpack file");
			
			while(!www.isDone)
			{
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
				}
				
				yield return 0;
			}
			
			byte[] fileBytes = www.bytes;
			Instance.isLoading = false;

			
			if(fileBytes.Length == 0)
			{
				Debug.LogWarning("File does not exist or is corrupt. Bytes = 0.");
				yield break;
			}
			
			Debug.Log("Writing file bytes");
			File.WriteAllBytes(copyPath, fileBytes);
			
			if(onWriteCompleted != null)
			{
				onWriteCompleted(copyPath);
			}
		}

		private static IEnumerator UnpackAndWrite(string sourcePath, string copyPath, Action<byte[]> onExtractCompleted, Action<string> onWriteCompleted)
		{
			Instance.isLoading = true;
			WWW www = new WWW(sourcePath);
			
			Debug.Log("Attempting to unpack file");
			
			while(!www.isDone)
			{
				if(!string.IsNullOrEmpty(www.error))
				{
					Debug.LogWarning(www.error);
				}
				
				yield return 0;
			}
			
			byte[] fileBytes = www.bytes;
			Instance.isLoading = false;
			
			if(fileBytes.Length == 0)
			{
				Debug.LogWarning("File does not exist or is corrupt. Bytes = 0.");
				yield break;
			}
			
			if(onExtractCompleted != null)
			{
				onExtractCompleted(fileBytes);
			}	

			Debug.Log("Writing file bytes");
			File.WriteAllBytes(copyPath, fileBytes);
			
			if(onWriteCompleted != null)
			{
				onWriteCompleted(copyPath);
			}
		}

		/// <summary>
		/// Returns false and warns while a read is running.
		/// </summary>
		static bool CheckForUnpack()
		{
			bool passed = true;

			if(Instance.isLoading)
			{
				Debug.LogWarning("Please wait until previous file is extracted");
				passed = false;
			}

			return passed;
		}

		static EFInstance _instance;
		/// <summary>
		/// Lazily creates the host GameObject; a new one is made if the old one was destroyed,
		/// since Unity's null check then succeeds.
		/// </summary>
		public static EFInstance Instance
		{

            get
			{
				if(_instance == null)
				{
					GameObject go = new GameObject("[DalvarenUtils~ExtractFile]");
					_instance = go.AddComponent<EFInstance>();
				}
				
				return _instance;
			}
		}

		/// <summary>
		/// Reading this also creates the host if it doesn't exist yet.
		/// </summary>
		public static bool isLoading
		{
			get {return Instance.isLoading;}
		}

	}
}
