/*
 * Resolves the player's interface language once, preferring a name saved in PlayerPrefs and
 * falling back to the device language, then caches it. Assigning a new language saves it and
 * raises OnLocalizationChange.
 */
using System;
using UnityEngine;

namespace Assets._Scripts.All
{
	public static class Localization
	{
		private const string Path = "PlayerLocalization";

		public static event Action<Local> OnLocalizationChange;

		private static Local _local = Local.none;

		public static Local Local
		{
			get
			{
				if (_local != Local.none)
				{
					return _local;
				}

				Local local;

				try
				{
					// A missing key yields "none", which parses fine and leads to the
					// device-language fallback below; an unrecognised saved name throws and is
					// handled in the catch.
					_local = (Local) Enum.Parse(typeof (Local),
						PlayerPrefs.GetString(Path, Local.none.ToString()));
				}
				catch
				{
					local = GetLanguage();
					Local = local;

					return local;
				}

				local = _local != Local.none ? _local : GetLanguage();
				Local = local;
				return local;
			}
			set
			{
				if (value == Local.none || _local == value)
				{
					return;
				}
				_local = value;
				PlayerPrefs.SetString(Path, _local.ToString());

				if (OnLocalizationChange != null)
				{
					OnLocalizationChange(_local);
				}

			}
		}

		private static Local GetLanguage()
		{
			switch (Application.systemLanguage)
			{
				case SystemLanguage.Russian:
					return Local.RUS;

				case SystemLanguage.Ukrainian:
					return Local.RUS;

				case SystemLanguage.Belarusian:
					return Local.RUS;

				default:
					return Local.ENG;
			}
		}
	}
}
