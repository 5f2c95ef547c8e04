// Stand-in for the ads SDK's SpilUnity (namespace Spil), written from FrameworkRunner.cs. It contacts no server:
// the address in the settings is never called; the app settings come from the JSON file named by the environment
// variable SPIL_APP_SETTINGS_FILE (else the listener hears AppSettingsDidFailWithError); ads answer with their
// fail callbacks; tracking calls log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;

namespace Spil
{
	public class SpilUnity
	{
		const string AppSettingsFileVariable = "SPIL_APP_SETTINGS_FILE";
		const string NoAds = "no ad network in this build";

		static SpilUnity instance;
		SpilSettings settings;
		SpilAppSettingsListener appSettingsListener;
		SpilAdsListener adsListener;
		SpilInGameAdsListener inGameAdsListener;

		public static SpilUnity Instance
		{
			get { return instance ?? (instance = new SpilUnity()); }
		}

		public void Initialize(string productId, string appKey, SpilSettings settings)
		{
			this.settings = settings;
			Debug.Log("SpilUnity: Initialize " + productId + ", environment " + settings.SG_ENVIRONMENT_KEY + ", store " + settings.SG_STORE_ID + " (settings address not contacted)");
			LoadAppSettings();
		}

		public void SetAppSettingsListener(SpilAppSettingsListener listener)
		{
			appSettingsListener = listener;
			LoadAppSettings();
		}

		public void SetAdsListener(SpilAdsListener listener)
		{
			adsListener = listener;
		}

		public void SetInGameAdListener(SpilInGameAdsListener listener)
		{
			inGameAdsListener = listener;
		}

		public void AdsNextInterstitial()
		{
			Debug.Log("SpilUnity: AdsNextInterstitial");
			if (adsListener != null)
			{
				adsListener.AdDidFailToStart(NoAds);
			}
		}

		public void AdsShowMoreGames()
		{
			Debug.Log("SpilUnity: AdsShowMoreGames");
			if (adsListener != null)
			{
				adsListener.AdMoreGamesDidFailToAppear(NoAds);
			}
		}

		public void AdsRequestIngameAsset(Orientation orientation)
		{
			Debug.Log("SpilUnity: AdsRequestIngameAsset " + orientation);
			if (inGameAdsListener != null)
			{
				inGameAdsListener.AdDidFailIngameAsset(NoAds);
			}
		}

		public void ABTestGetTestDiffForUser(string testId)
		{
			Debug.Log("SpilUnity: ABTestGetTestDiffForUser " + testId);
		}

		public void TrackEvent(string name)
		{
			Debug.Log("SpilUnity: TrackEvent " + name);
		}

		public void TrackEventWithParameters(string name, Dictionary<string, string> parameters)
		{
			Debug.Log("SpilUnity: TrackEvent " + name + " " + Describe(parameters));
		}

		public void TrackTimedEvent(string name)
		{
			Debug.Log("SpilUnity: TrackTimedEvent " + name);
		}

		public void TrackEndTimedEvent(string name)
		{
			Debug.Log("SpilUnity: TrackEndTimedEvent " + name);
		}

		public void TrackEndTimedEventWithParameters(string name, Dictionary<string, string> parameters)
		{
			Debug.Log("SpilUnity: TrackEndTimedEvent " + name + " " + Describe(parameters));
		}

		public void TrackError(string eventName, string error, Exception exception)
		{
			Debug.Log("SpilUnity: TrackError " + eventName + ": " + error);
		}

		public void TrackStartGestureScreen(string screen)
		{
			Debug.Log("SpilUnity: TrackStartGestureScreen " + screen);
		}

		/// <summary>Once initialised with a listener set, the listener gets the settings file's JSON or the failure.</summary>
		void LoadAppSettings()
		{
			if (settings == null || appSettingsListener == null)
			{
				return;
			}
			appSettingsListener.AppSettingsDidStartDownload();
			string path = Environment.GetEnvironmentVariable(AppSettingsFileVariable);
			JsonData data;
			string error = null;
			try
			{
				data = string.IsNullOrEmpty(path) ? null : JsonMapper.ToObject(File.ReadAllText(path));
				if (string.IsNullOrEmpty(path))
				{
					error = AppSettingsFileVariable + " names no settings file";
				}
				else if (data == null || !data.IsObject)
				{
					error = "the settings in " + path + " are not a JSON object";
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
			{
				data = null;
				error = "can't read the settings in " + path + ": " + e.Message;
			}
			if (error != null)
			{
				appSettingsListener.AppSettingsDidFailWithError(error);
				return;
			}
			Debug.Log("SpilUnity: app settings read from " + path);
			appSettingsListener.AppSettingsDidLoad(data);
		}

		static string Describe(Dictionary<string, string> parameters)
		{
			return parameters == null ? "{}" : "{" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		}
	}
}
