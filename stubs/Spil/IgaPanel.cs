// Stand-in for the ads SDK's in-game ad panel (namespace Spil), written from InGameAd.cs: a billboard's texture and
// the address a tap on it opens.
using UnityEngine;

namespace Spil
{
	public class IgaPanel : MonoBehaviour
	{
		public string link;
		public Texture texture;

		public void ShowLink()
		{
			if (string.IsNullOrEmpty(link))
			{
				Debug.LogWarning("IgaPanel: no link to show");
				return;
			}
			Application.OpenURL(link);
		}
	}
}
