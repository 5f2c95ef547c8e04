/*
 * Drives a street billboard for the next live timed event and refreshes it every 0.8 seconds while
 * enabled. With no event it shows a coming-soon message. Otherwise it shows the event title and
 * two lines: one counts down to the event going live, the other to its store opening, and each
 * switches to a fixed message once its time has passed. Each countdown line splits a localized
 * template around a days marker into four text meshes, puts a calendar icon at the number, and
 * centres the row. Start applies localisation and an aspect-based layout once.
 */
using UnityEngine;

public class VIPBillboardMgr : MonoBehaviour
{
	public GameObject bkrdPlane;
	public Texture2D iphoneTexture;
	public Texture2D iPadTexture;

	public tk2dTextMesh titleLabel;

	public tk2dTextMesh preText1TextMesh;
	public tk2dTextMesh amount1TextMesh;
	public tk2dTextMesh postText1TextMesh;
	public tk2dTextMesh endText1TextMesh;
	public tk2dSprite calendarIcon1;

	public tk2dTextMesh preText2TextMesh;
	public tk2dTextMesh amount2TextMesh;
	public tk2dTextMesh postText2TextMesh;
	public tk2dTextMesh endText2TextMesh;
	public tk2dSprite calendarIcon2;

	public tk2dTextMesh nowOpen1TextMesh;
	public tk2dTextMesh nowOpen2TextMesh;

	/// <summary>
	/// These are the parents of the first and second countdown lines; ScaleForDevice only changes
	/// their y position.
	/// </summary>
	public GameObject lineOneHolder;
	public GameObject lineTwoHolder;
	
	void Start()
	{
		Localiser.DoTextLocalisations(gameObject);
		// The layout is chosen only here, so a later change of screen size keeps the first layout.
		ScaleForDevice();
	}

	void OnEnable()
	{
		// Refreshes the board right away and then every 0.8 seconds, so the countdowns update
		// without rebuilding text every frame. It starts on each enable, since OnDisable stops it.
		InvokeRepeating("UpdateBoard", 0, 0.8f);
	}

	void OnDisable()
	{
		// Stopping the repeating refresh here keeps a later OnEnable from stacking a second one.
		CancelInvoke("UpdateBoard");
	}

	void UpdateBoard()
	{
		// The event is queried on every refresh, so the board follows whichever event is next live
		// at that moment.
		EventTask nextTimedEvent = WorldModule.Instance().GetNextLiveTimedEvent();

		if(nextTimedEvent != null)
		{
			string eventTitle = nextTimedEvent.GetInviteTitle();
			titleLabel.text = eventTitle;
			titleLabel.Commit();

			// Both lines are rebuilt on every refresh, which resets their visibility, text,
			// positions and amount scale.
			SetupOpenEventTextForEvent(nextTimedEvent);
			SetupOpenStoreTextForEvent(nextTimedEvent);
		}
		else
		{
			// With no event, every countdown part and the second line's message are hidden,
			// leaving only the first line's message with the coming-soon text.
			titleLabel.text = string.Empty;
			titleLabel.Commit();

			preText1TextMesh.gameObject.SetActive(false);
			amount1TextMesh.gameObject.SetActive(false);
			postText1TextMesh.gameObject.SetActive(false);
			endText1TextMesh.gameObject.SetActive(false);
			calendarIcon1.gameObject.SetActive(false);

			preText2TextMesh.gameObject.SetActive(false);
			amount2TextMesh.gameObject.SetActive(false);
			postText2TextMesh.gameObject.SetActive(false);
			endText2TextMesh.gameObject.SetActive(false);
			calendarIcon2.gameObject.SetActive(false);
			nowOpen2TextMesh.gameObject.SetActive(false);

			nowOpen1TextMesh.gameObject.SetActive(true);
			nowOpen1TextMesh.text = Language.Get("BILLBOARD_COMING_SOON_TEXT");
			nowOpen1TextMesh.Commit();
		}
	}

	void SetupOpenEventTextForEvent(EventTask nextTimedEvent)
	{
		System.TimeSpan timeSpan = nextTimedEvent.TimeSpanTillTimedEventLive();
		
		// A negative span means the event's live time has passed, so the countdown parts are
		// hidden and the happening-today message is shown.
		if(timeSpan.TotalSeconds < 0)
		{
			nowOpen1TextMesh.gameObject.SetActive(true);
			nowOpen1TextMesh.text = Language.Get("BILLBOARD_HAPPENING_TODAY");
			nowOpen1TextMesh.Commit();
			
			preText1TextMesh.gameObject.SetActive(false);
			amount1TextMesh.gameObject.SetActive(false);
			postText1TextMesh.gameObject.SetActive(false);
			endText1TextMesh.gameObject.SetActive(false);
			calendarIcon1.gameObject.SetActive(false);
		}
		else
		{
			nowOpen1TextMesh.gameObject.SetActive(false);
			preText1TextMesh.gameObject.SetActive(true);
			amount1TextMesh.gameObject.SetActive(true);
			postText1TextMesh.gameObject.SetActive(true);
			endText1TextMesh.gameObject.SetActive(true);
			calendarIcon1.gameObject.SetActive(true);
			
			// This is the template for the first line; its event-name marker is filled with the
			// invite title before the days marker is split out.
			string str = Language.Get("STREET_BILLBOARD_HAPPENING_IN");
			str = str.Replace("[%eventname]", nextTimedEvent.GetInviteTitle());
			
			// split text in three parts
			
			string postfix = "[%days]";
			// The template must contain the days marker: IndexOf returns -1 otherwise and the
			// Substring below throws. For example, "Opens in [%days]!" gives startIndex 9 and
			// endIndex 16, so preText is "Opens in " and endText is "!".
			int startIndex = str.IndexOf (postfix);
			
			int endIndex = startIndex + postfix.Length;
			string preText = str.Substring (0, startIndex);
			
			// The marker itself is not shown; the numeric amount takes its place in one mesh, and
			// a space plus the time unit string goes in another.
			string amount = string.Empty + UtilityFunctions.GetTimeAmountFromTimeSpan(timeSpan);
			string postText = " " + UtilityFunctions.GetTimeUnitStrFromTimeSpan(timeSpan, true);
			
			string endText = str.Substring (endIndex, str.Length - endIndex);
			
			// fill in textmesh strings
			
			preText1TextMesh.text = preText;
			preText1TextMesh.Commit();
			
			amount1TextMesh.text = amount;
			amount1TextMesh.Commit();
			
			postText1TextMesh.text = postText;
			postText1TextMesh.Commit();
			
			endText1TextMesh.text = endText;
			endText1TextMesh.Commit();
			
			// reposition text based on total string lenght
			
			float preTextWidth 		= preText1TextMesh.GetMeshDimensionsForString(preText1TextMesh.text).x;
			float amountTextWidth 	= amount1TextMesh.GetMeshDimensionsForString(amount1TextMesh.text).x;
			float postTextWidth 	= postText1TextMesh.GetMeshDimensionsForString(postText1TextMesh.text).x;
			float endTextWidth 		= endText1TextMesh.GetMeshDimensionsForString(endText1TextMesh.text).x;
			// This is half the combined width of the four strings, and starting preText at its
			// negative centres the row on the holder. For example, widths 0.3, 0.1, 0.2 and 0.1
			// give 0.35, so preText starts at -0.35.
			float totalTextWidth 	= (preTextWidth + amountTextWidth + postTextWidth + endTextWidth) / 2f;
			float calendarHalfWidth	= calendarIcon1.GetBounds().extents.x;
			
			float yPos = preText1TextMesh.transform.localPosition.y;
			float zPos = preText1TextMesh.transform.localPosition.z;
			
			preText1TextMesh.transform.localPosition = new Vector3(-totalTextWidth, yPos, zPos);
			// The icon's centre is half its width past preText's right edge, slightly offset in y
			// and z from the text row. With a half width of 0.05 in the example, the icon lands at
			// x 0.
			calendarIcon1.transform.localPosition = new Vector3(preText1TextMesh.transform.localPosition.x + preTextWidth + calendarHalfWidth, yPos+0.02f, zPos+0.0005f);
			// The amount shares the icon's x, and the spacing after it uses the icon's width
			// rather than the amount's own width.
			amount1TextMesh.transform.localPosition = new Vector3(calendarIcon1.transform.localPosition.x, yPos, zPos);
			postText1TextMesh.transform.localPosition = new Vector3(calendarIcon1.transform.localPosition.x + calendarHalfWidth, yPos, zPos);
			// In the example, postText starts at 0.05 and endText at 0.25.
			endText1TextMesh.transform.localPosition = new Vector3(postText1TextMesh.transform.localPosition.x + postTextWidth, yPos, zPos);
			
			// resize amount based on length of counter
			if(amount.Length >= 3)
			{
				// The counter's scale shrinks with its length: three or more characters get 0.4,
				// two get 0.6 and one gets 0.7. This replaces the amount scale set by
				// ScaleForDevice.
				amount1TextMesh.scale = new Vector3(0.4f, 0.4f, 1.0f);
			}
			else if(amount.Length >= 2)
			{
				amount1TextMesh.scale = new Vector3(0.6f, 0.6f, 1.0f);
			}
			else
			{
				amount1TextMesh.scale = new Vector3(0.7f, 0.7f, 1.0f);
			}
			
			// Committing again applies the new scale to the amount mesh.
			amount1TextMesh.Commit();
		}
	}
	
	void SetupOpenStoreTextForEvent(EventTask nextTimedEvent)
	{
		// This line uses the same layout as the first but is timed to the store opening. It shows
		// a now-open message once that time has passed, and its template has no event-name marker.
		System.TimeSpan timeSpan = nextTimedEvent.TimeSpanTillTimedEventStoreOpen();
		
		if(timeSpan.TotalSeconds < 0)
		{
			nowOpen2TextMesh.gameObject.SetActive(true);
			nowOpen2TextMesh.text = Language.Get("BILLBOARD_EX_STORE_NOW_OPEN");
			nowOpen2TextMesh.Commit();
			
			preText2TextMesh.gameObject.SetActive(false);
			amount2TextMesh.gameObject.SetActive(false);
			postText2TextMesh.gameObject.SetActive(false);
			endText2TextMesh.gameObject.SetActive(false);
			calendarIcon2.gameObject.SetActive(false);
		}
		else
		{
			nowOpen2TextMesh.gameObject.SetActive(false);
			preText2TextMesh.gameObject.SetActive(true);
			amount2TextMesh.gameObject.SetActive(true);
			postText2TextMesh.gameObject.SetActive(true);
			endText2TextMesh.gameObject.SetActive(true);
			calendarIcon2.gameObject.SetActive(true);
			
			string str = Language.Get("STREET_BILLBOARD_STORE_OPEN_IN");
			
			// split text in three parts
			
			string postfix = "[%days]";
			// The same precondition holds here: the store template must contain the days marker.
			int startIndex = str.IndexOf (postfix);
			
			int endIndex = startIndex + postfix.Length;

			string preText = str.Substring (0, startIndex);
			
			string amount = string.Empty + UtilityFunctions.GetTimeAmountFromTimeSpan(timeSpan);
			string postText = " " + UtilityFunctions.GetTimeUnitStrFromTimeSpan(timeSpan, true);
			
			string endText = str.Substring (endIndex, str.Length - endIndex);
			
			// fill in textmesh strings
			
			preText2TextMesh.text = preText;
			preText2TextMesh.Commit();
			
			amount2TextMesh.text = amount;
			amount2TextMesh.Commit();
			
			postText2TextMesh.text = postText;
			postText2TextMesh.Commit();
			
			endText2TextMesh.text = endText;
			endText2TextMesh.Commit();
			
			// reposition text based on total string lenght
			
			float preTextWidth 		= preText2TextMesh.GetMeshDimensionsForString(preText2TextMesh.text).x;
			float amountTextWidth 	= amount2TextMesh.GetMeshDimensionsForString(amount2TextMesh.text).x;
			float postTextWidth 	= postText2TextMesh.GetMeshDimensionsForString(postText2TextMesh.text).x;
			float endTextWidth 		= endText2TextMesh.GetMeshDimensionsForString(endText2TextMesh.text).x;
			// The row is centred as in the first line: preText starts at minus half the summed
			// widths, and the icon, amount, unit and end text follow it.
			float totalTextWidth 	= (preTextWidth + amountTextWidth + postTextWidth + endTextWidth) / 2f;
			float calendarHalfWidth	= calendarIcon2.GetBounds().extents.x;
			
			float yPos = preText2TextMesh.transform.localPosition.y;
			float zPos = preText2TextMesh.transform.localPosition.z;
			
			preText2TextMesh.transform.localPosition = new Vector3(-totalTextWidth, yPos, zPos);
			calendarIcon2.transform.localPosition = new Vector3(preText2TextMesh.transform.localPosition.x + preTextWidth + calendarHalfWidth, yPos+0.02f, zPos+0.0005f);
			amount2TextMesh.transform.localPosition = new Vector3(calendarIcon2.transform.localPosition.x, yPos, zPos);
			postText2TextMesh.transform.localPosition = new Vector3(calendarIcon2.transform.localPosition.x + calendarHalfWidth, yPos, zPos);
			endText2TextMesh.transform.localPosition = new Vector3(postText2TextMesh.transform.localPosition.x + postTextWidth, yPos, zPos);
			
			// resize amount based on length of counter
			if(amount.Length >= 3)
			{
				// The same length-based scale is used for this counter, overriding the device
				// scale for amount2TextMesh.
				amount2TextMesh.scale = new Vector3(0.4f, 0.4f, 1.0f);
			}
			else if(amount.Length >= 2)
			{
				amount2TextMesh.scale = new Vector3(0.6f, 0.6f, 1.0f);
			}
			else
			{
				amount2TextMesh.scale = new Vector3(0.7f, 0.7f, 1.0f);
			}
			
			amount2TextMesh.Commit();
		}
	}

	void ScaleForDevice()
	{
		// This ratio is width over height, and below ResolutionHelper.baseRatio the screen gets
		// the iPad texture and layout. For example, 1024x768 gives 1.33 and 1136x640 gives 1.78.
		float ratio = (float)Screen.width / (float)Screen.height;
		
		if(ratio < ResolutionHelper.baseRatio)
		{
			bkrdPlane.renderer.material.mainTexture = iPadTexture;
			// The narrow layout uses its own plane scale, moves the title and both lines higher,
			// and scales the text meshes to 0.4.
			bkrdPlane.transform.localScale = new Vector3 (0.2f, 1f, 0.187f);
			Vector3 posA = titleLabel.transform.localPosition;
			posA.y = 0.42f;
			titleLabel.transform.localPosition = posA;
			
			Vector3 posB = lineOneHolder.transform.localPosition;
			posB.y = 0.058f;
			lineOneHolder.transform.localPosition = posB;
			
			Vector3 posC = lineTwoHolder.transform.localPosition;
			posC.y = -0.3f;
			lineTwoHolder.transform.localPosition = posC;

			float size = 0.4f;
			preText1TextMesh.scale = new Vector3(size,size,1f);
			preText2TextMesh.scale = new Vector3(size,size,1f);
			amount1TextMesh.scale = new Vector3(size,size,1f);
			amount2TextMesh.scale = new Vector3(size,size,1f);
			postText1TextMesh.scale = new Vector3(size,size,1f);
			postText2TextMesh.scale = new Vector3(size,size,1f);
			endText1TextMesh.scale = new Vector3(size,size,1f);
			endText2TextMesh.scale = new Vector3(size,size,1f);
		}
		else
		{
			// The wider layout uses a different plane scale, places the lines lower and sets the
			// text to 0.5.
			bkrdPlane.transform.localScale = new Vector3 (0.25f, 1f, 0.185f);
			bkrdPlane.renderer.material.mainTexture = iphoneTexture;
			Vector3 posA = titleLabel.transform.localPosition;
			posA.y = 0.34f;
			titleLabel.transform.localPosition = posA;
			
			Vector3 posB = lineOneHolder.transform.localPosition;
			posB.y = -0.04f;
			lineOneHolder.transform.localPosition = posB;
			
			Vector3 posC = lineTwoHolder.transform.localPosition;
			posC.y = -0.34f;
			lineTwoHolder.transform.localPosition = posC;

			// These scales stay in effect for the pre, post and end meshes; the amount meshes are
			// rescaled by length on each refresh.
			float size = 0.5f;
			preText1TextMesh.scale = new Vector3(size,size,1f);
			preText2TextMesh.scale = new Vector3(size,size,1f);
			amount1TextMesh.scale = new Vector3(size,size,1f);
			amount2TextMesh.scale = new Vector3(size,size,1f);
			postText1TextMesh.scale = new Vector3(size,size,1f);
			postText2TextMesh.scale = new Vector3(size,size,1f);
			endText1TextMesh.scale = new Vector3(size,size,1f);
			endText2TextMesh.scale = new Vector3(size,size,1f);
		}
	}
}
