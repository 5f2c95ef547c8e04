// Stand-in for the iTween tweening library (not available here): each call adds an iTween component to the
// target, which runs on the player loop. Once "delay" and then "time" seconds (default 1; or distance/"speed")
// of Time.deltaTime have passed it applies the end value at once (no in-between frames), ValueTo sending it to
// "onupdate"; then "oncomplete" is sent to "oncompletetarget" (or the target) with "oncompleteparams".
// "looptype" "loop" or "pingpong" repeats (pingpong swapping start and end) and never completes. Keys are read
// case-insensitively, numbers of any type; "easetype" is accepted and not used.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind
	{
		MoveTo,
		MoveBy,
		ScaleTo,
		ScaleBy,
		RotateBy,
		ValueTo
	}

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Dictionary<string, object> args;
	string tweenName;
	bool isLocal;
	string loopType;
	float delay;
	float duration;
	float elapsed;
	bool started;
	bool stopped;
	Vector3 startValue;
	Vector3 endValue;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveTo);
	}

	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.MoveBy);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleTo);
	}

	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ScaleBy);
	}

	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.RotateBy);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.ValueTo);
	}

	public static void StopByName(string name)
	{
		foreach (iTween tween in running.ToArray())
		{
			if (tween != null && tween.tweenName == name)
			{
				tween.Finish();
			}
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null)
		{
			Debug.LogWarning("iTween: " + kind + " on no object");
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry entry in args)
		{
			tween.args[entry.Key.ToString()] = entry.Value;
		}
		tween.tweenName = tween.Get("name") as string;
		tween.isLocal = tween.Get("islocal") is bool local && local;
		tween.loopType = (tween.Get("looptype") as string ?? "none").ToLowerInvariant();
		tween.delay = tween.Number("delay", 0f);
		running.Add(tween);
	}

	object Get(string key)
	{
		object value;
		return args.TryGetValue(key, out value) ? value : null;
	}

	float Number(string key, float fallback)
	{
		object value = Get(key);
		return value != null && value is IConvertible ? Convert.ToSingle(value) : fallback;
	}

	// "position"/"scale"/"amount" as a Vector3 (or a Transform's), else x/y/z over the given base.
	Vector3 Target(Vector3 basis)
	{
		object whole = Get(kind == Kind.MoveTo ? "position" : kind == Kind.ScaleTo ? "scale" : "amount");
		if (whole is Vector3)
		{
			return (Vector3)whole;
		}
		if (whole is Transform)
		{
			Transform t = (Transform)whole;
			return kind == Kind.ScaleTo ? t.localScale : isLocal ? t.localPosition : t.position;
		}
		return new Vector3(Number("x", basis.x), Number("y", basis.y), Number("z", basis.z));
	}

	Vector3 Current()
	{
		switch (kind)
		{
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				return transform.localScale;
			case Kind.RotateBy:
				return isLocal ? transform.localEulerAngles : transform.eulerAngles;
			default:
				return isLocal ? transform.localPosition : transform.position;
		}
	}

	void Apply(Vector3 value)
	{
		switch (kind)
		{
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				transform.localScale = value;
				break;
			case Kind.RotateBy:
				if (isLocal)
				{
					transform.localEulerAngles = value;
				}
				else
				{
					transform.eulerAngles = value;
				}
				break;
			default:
				if (isLocal)
				{
					transform.localPosition = value;
				}
				else
				{
					transform.position = value;
				}
				break;
		}
	}

	// Start and end are taken when the delay has passed, from the object as it is then.
	void Begin()
	{
		started = true;
		if (kind != Kind.ValueTo)
		{
			startValue = Current();
			switch (kind)
			{
				case Kind.MoveBy:
					endValue = startValue + Target(Vector3.zero);
					break;
				case Kind.ScaleBy:
					endValue = Vector3.Scale(startValue, Target(Vector3.one));
					break;
				case Kind.RotateBy:
					// RotateBy's amounts are turns.
					endValue = startValue + Target(Vector3.zero) * 360f;
					break;
				default:
					endValue = Target(startValue);
					break;
			}
		}
		float speed = Number("speed", 0f);
		duration = speed > 0f && kind != Kind.ValueTo ? Vector3.Distance(startValue, endValue) / speed : Number("time", 1f);
	}

	void Update()
	{
		if (stopped)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (!started)
		{
			if (elapsed < delay)
			{
				return;
			}
			elapsed -= delay;
			Begin();
		}
		if (elapsed < duration)
		{
			return;
		}
		if (kind == Kind.ValueTo)
		{
			SendValue();
		}
		else
		{
			Apply(endValue);
		}
		if (loopType == "loop" || loopType == "pingpong")
		{
			elapsed = 0f;
			if (loopType == "pingpong")
			{
				Vector3 swap = startValue;
				startValue = endValue;
				endValue = swap;
				object from = Get("from");
				args["from"] = Get("to");
				args["to"] = from;
			}
			return;
		}
		Finish();
		object completeName = Get("oncomplete");
		if (completeName != null)
		{
			GameObject completeTarget = Get("oncompletetarget") as GameObject ?? gameObject;
			completeTarget.SendMessage(completeName.ToString(), Get("oncompleteparams"), SendMessageOptions.DontRequireReceiver);
		}
	}

	void SendValue()
	{
		object updateName = Get("onupdate");
		if (updateName == null)
		{
			return;
		}
		object to = Get("to");
		if (to is IConvertible && !(to is string))
		{
			to = Convert.ToSingle(to);
		}
		GameObject updateTarget = Get("onupdatetarget") as GameObject ?? gameObject;
		updateTarget.SendMessage(updateName.ToString(), to, SendMessageOptions.DontRequireReceiver);
	}

	void Finish()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}
}
