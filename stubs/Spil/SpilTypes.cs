// Stand-in for the ads SDK's settings, enums and listener interfaces (namespace Spil), written from FrameworkRunner.cs,
// StreetBuilder.cs and InGameAd.cs.
using LitJson;
using UnityEngine;

namespace Spil
{
	public enum Enviroment
	{
		TEST
	}

	public enum Orientation
	{
		PORTRAIT
	}

	public enum Store
	{
		APPLE,
		GOOGLE
	}

	public class SpilSettings
	{
		public Enviroment SG_ENVIRONMENT_KEY;
		public int SG_APP_SETTINGS_POLL_TIME_KEY;
		public string SG_ENVIRONMENT_SETTINGS_URL_GET;
		public string SG_TRACKING_ID_KEY;
		public Store SG_STORE_ID;
	}

	public interface SpilAppSettingsListener
	{
		void AppSettingsDidStartDownload();
		void AppSettingsDidLoad(JsonData data);
		void AppSettingsDidFailWithError(string error);
	}

	public interface SpilAdsListener
	{
		void AdDidStart();
		void AdDidFailToStart(string error);
		void AdWillAppear();
		void AdDidAppear();
		void AdDidFailToAppear(string error);
		void AdPopupDidDismiss();
		void AdMoreGamesWillAppear();
		void AdMoreGamesDidAppear();
		void AdMoreGamesDidFailToAppear(string error);
		void AdMoreGamesDidDismiss();
	}

	public interface SpilInGameAdsListener
	{
		void AdDidLoadIngameAsset(GameObject billboard);
		void AdDidFailIngameAsset(string error);
	}

	public interface SpilABTestListener
	{
		void ABTestSessionDidStart();
		void ABTestSessionDidEnd();
		void ABTestSessionDiffReceived(JsonData diffs);
	}

	public interface SpilTrackingExtendedListener
	{
		void TrackExtendedDidStart();
		void TrackExtendedDidStop();
	}
}
