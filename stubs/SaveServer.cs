// Stand-in for the game's save/sign-in server (the online back end that BackEndManager logs in to and keeps the
// cloud save on): it signs in the one local player, remembers that sign-in on this device for the next start,
// and keeps the save the player uploads (every saved key, int or string) in the folder SaveServer/ under
// Application.persistentDataPath (GAME_DATA_DIR). A failure to reach that folder is an IOException, as a
// failed request would be.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class SaveServer
{
	/// <summary>The one player this server knows.</summary>
	public const string LocalPlayer = "local-player";

	private static string Folder { get { return Path.Combine(Application.persistentDataPath, "SaveServer"); } }
	private static string SignInPath { get { return Path.Combine(Folder, "device-sign-in.txt"); } }
	private static string SavePath(string playerId) { return Path.Combine(Folder, playerId + ".save"); }

	/// <summary>True when the server answers.</summary>
	public static bool IsReachable()
	{
		try
		{
			Directory.CreateDirectory(Folder);
			return true;
		}
		catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
		{
			return false;
		}
	}

	/// <summary>The sign-in the player asks for: signs in the local player and remembers it on this device.</summary>
	public static string SignIn()
	{
		Directory.CreateDirectory(Folder);
		File.WriteAllText(SignInPath, LocalPlayer);
		return LocalPlayer;
	}

	/// <summary>The silent sign-in at start: the player remembered on this device, or null if none ever signed in.</summary>
	public static string AutoSignIn()
	{
		if (!File.Exists(SignInPath)) return null;
		string playerId = File.ReadAllText(SignInPath).Trim();
		if (playerId != LocalPlayer) throw new IOException("unknown player " + playerId);
		return playerId;
	}

	/// <summary>Replaces the player's save on the server with these values (int or string).</summary>
	public static void Upload(string playerId, Dictionary<string, object> save)
	{
		Check(playerId);
		StringBuilder b = new StringBuilder();
		foreach (KeyValuePair<string, object> p in save)
		{
			b.Append(PlayerPrefs.Escape(p.Key)).Append('\t').Append(p.Value is int ? 'i' : 's').Append('\t').Append(PlayerPrefs.Escape(p.Value.ToString())).Append('\n');
		}
		Directory.CreateDirectory(Folder);
		File.WriteAllText(SavePath(playerId), b.ToString(), Encoding.UTF8);
	}

	/// <summary>The player's save as uploaded, or null when the player never uploaded one.</summary>
	public static Dictionary<string, object> Download(string playerId)
	{
		Check(playerId);
		if (!File.Exists(SavePath(playerId))) return null;
		Dictionary<string, object> save = new Dictionary<string, object>();
		foreach (string line in File.ReadAllLines(SavePath(playerId), Encoding.UTF8))
		{
			string[] parts = line.Split('\t');
			if (parts.Length != 3) throw new IOException("damaged save line: " + line);
			string value = PlayerPrefs.Unescape(parts[2]);
			save[PlayerPrefs.Unescape(parts[0])] = parts[1] == "i" ? (object)int.Parse(value) : value;
		}
		return save;
	}

	private static void Check(string playerId)
	{
		if (playerId != LocalPlayer) throw new IOException("not signed in");
	}
}
