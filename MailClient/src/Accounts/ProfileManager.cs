/*
 * Keeps the list of startup profiles, each a name and a database path, stored as one subkey per
 * profile under "Profiles", and launches a new process for a chosen profile. The single instance
 * loads the list on first access. Add and Remove rewrite every stored subkey and then raise
 * ProfilesChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using MailClient.Resources.UI;
using MailClient.UI;
using MailClient.Utils;

namespace MailClient.Accounts
{
	internal class ProfileManager
	{
		public record StartupProfile(string Name, string Path);

		private const string ProfilesKey = "Profiles";

		private const string PathValueName = "Path";

		private static ProfileManager instance;

		public event EventHandler<EventArgs> ProfilesChanged;

		public static ProfileManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new ProfileManager();
				}
				return instance;
			}
		}

		public List<StartupProfile> Profiles { get; init; } = new List<StartupProfile>();

		private ProfileManager()
		{
			try
			{
				// Each subkey name becomes the profile name; a missing Path value reads as an
				// empty string.
				foreach (string subkey in RegistrySettings.GetSubkeys("Profiles"))
				{
					string value = RegistrySettings.GetValue<string>("Path", string.Empty, "Profiles\\" + subkey);
					Profiles.Add(new StartupProfile(subkey, value));
				}
				if (Profiles.Count == 0)
				{
					Profiles.Add(GetDefaultProfile());
				}
			}
			catch
			{
				// On any exception, the default profile is appended after whatever entries were
				// read before the failure.
				Profiles.Add(GetDefaultProfile());
			}
		}

		public static StartupProfile GetDefaultProfile()
		{
			// Uses the stored DBLocation when it is set, otherwise
			// CommonSettings.DefaultDBLocation, under the localised default profile name.
			string text = RegistrySettings.GetValue<string>("DBLocation", string.Empty, null);
			if (string.IsNullOrEmpty(text))
			{
				text = CommonSettings.DefaultDBLocation;
			}
			return new StartupProfile(Forms.DefaultProfile, text);
		}

		public StartupProfile Add(string name, string path)
		{
			StartupProfile startupProfile = new StartupProfile(name, path);
			Profiles.Add(startupProfile);
			SaveProfiles();
			this.ProfilesChanged?.Invoke(this, EventArgs.Empty);
			return startupProfile;
		}

		public void Remove(StartupProfile profile)
		{
			Profiles.Remove(profile);
			SaveProfiles();
			this.ProfilesChanged?.Invoke(this, EventArgs.Empty);
		}

		public static void LaunchProfile(StartupProfile profile)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(Program.ExecutablePath)
			{
				UseShellExecute = false,
				CreateNoWindow = true,
				RedirectStandardOutput = true
			};
			startInfo.ArgumentList.Add("/dblocation");
			// A null path is passed as an empty argument after /dblocation.
			startInfo.ArgumentList.Add(profile.Path ?? string.Empty);
			Process.Start(startInfo);
		}

		private void SaveProfiles()
		{
			// Deletes every stored profile first, so removed profiles do not survive. Profiles
			// sharing a name end up in one subkey holding the last path written.
			foreach (string subkey in RegistrySettings.GetSubkeys("Profiles"))
			{
				RegistrySettings.RemoveSubkey("Profiles\\" + subkey);
			}
			if (Profiles.Count == 0)
			{
				return;
			}
			foreach (StartupProfile profile in Profiles)
			{
				RegistrySettings.SetValue("Path", profile.Path, "Profiles\\" + profile.Name);
			}
		}
	}
}
