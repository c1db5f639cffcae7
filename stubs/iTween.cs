// Stand-in for the iTween animation plug-in: a working replacement written from how the game calls it; each tween lives on its target and runs in its Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// iTween has many more ease types than these five; asking for any other name makes Enum.Parse
	/// throw at launch in this stub.
	/// </summary>
	public enum EaseType { linear, easeOutBack, easeInBack, spring, easeOutExpo }

	string kind;
	Hashtable args;
	float duration, delay, elapsed, last;
	EaseType ease;
	string loop;
	bool ignoreTimeScale, begun, reverse, done;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, "MoveTo", args); }
	public static void MoveBy(GameObject target, Hashtable args) { launch(target, "MoveBy", args); }
	public static void MoveAdd(GameObject target, Hashtable args) { launch(target, "MoveAdd", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, "ScaleTo", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, "ValueTo", args); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.stop();
	}

	public static void StopByName(string name)
	{
		foreach (GameObject target in Engine.SceneObjects())
			foreach (iTween tween in target.GetComponents<iTween>())
				if (name.Equals(tween.args["name"]))
					tween.stop();
	}

	public static int Count(GameObject target)
	{
		int count = 0;
		foreach (iTween tween in target.GetComponents<iTween>())
			if (!tween.done)
				count++;
		return count;
	}

	static void launch(GameObject target, string kind, Hashtable given)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in given)
			args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		if (kind != "ValueTo")
			foreach (iTween other in target.GetComponents<iTween>())
				if (!other.done && other.kind == kind)
				{
					if (same(other.args, args))
						return;
					other.stop();
				}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.ease = args.Contains("easetype") ? (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString(), true) : EaseType.easeOutExpo;
		tween.loop = args.Contains("looptype") ? args["looptype"].ToString().ToLowerInvariant() : "none";
		tween.ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
	}

	static bool same(Hashtable a, Hashtable b)
	{
		if (a.Count != b.Count)
			return false;
		foreach (DictionaryEntry e in a)
			if (!b.Contains(e.Key) || !Equals(e.Value, b[e.Key]))
				return false;
		return true;
	}

	static Vector3 vector(object v) { return v is Vector2 ? (Vector3)(Vector2)v : (Vector3)v; }

	void stop()
	{
		done = true;
		Destroy(this);
	}

	void begin()
	{
		begun = true;
		if (kind == "MoveTo")
		{
			from = transform.position;
			to = args.Contains("position") ? vector(args["position"]) : from;
		}
		else if (kind == "ScaleTo")
		{
			from = transform.localScale;
			to = vector(args["scale"]);
		}
		else if (kind == "ValueTo")
		{
			// ValueTo here only tweens values that convert to float, while iTween also tweens
			// Vector2, Vector3, Color and Rect values.
			from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
			to = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
		}
		else
			to = Vector3.zero;
		// Only x and y replace parts of the target; a z key is ignored here, unlike iTween, which
		// honours z as well.
		if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
		send("onstart", null);
	}

	void Update()
	{
		if (done)
			return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!begun)
		{
			delay -= dt;
			if (delay > 0)
				return;
			begin();
		}
		elapsed += dt;
		float progress = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		float value = apply(eased(reverse ? 1 - progress : progress));
		send("onupdate", kind == "ValueTo" ? (object)value : null);
		if (progress < 1 || done)
			return;
		if (loop == "none")
			stop();
		else if (loop == "loop")
		{
			if (kind == "MoveAdd" || kind == "MoveBy")
				transform.position = transform.position - to * last;
			last = 0;
		}
		else
			reverse = !reverse;
		elapsed = 0;
		send("oncomplete", null);
	}

	// Moves, scales or computes the value at the eased fraction; relative moves add their step so other motion still counts.
	float apply(float e)
	{
		Vector3 at = from + (to - from) * e;
		if (kind == "MoveTo")
			transform.position = at;
		else if (kind == "ScaleTo")
			transform.localScale = at;
		else if (kind != "ValueTo")
		{
			transform.position = transform.position + to * (e - last);
			last = e;
		}
		return at.x;
	}

	float eased(float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeOutBack:
				t -= 1;
				return t * t * ((s + 1) * t + s) + 1;
			case EaseType.easeInBack:
				return t * t * ((s + 1) * t - s);
			case EaseType.spring:
				return 1 - (float)(Math.Cos(t * 4.5 * Math.PI) * Math.Exp(-6 * t));
			default:
				return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
		}
	}

	void send(string key, object value)
	{
		if (!args.Contains(key))
			return;
		GameObject target = args[key + "target"] as GameObject;
		if (target == null)
			target = gameObject;
		if (value == null && args.Contains(key + "params"))
			value = args[key + "params"];
		target.SendMessage(args[key].ToString(), value);
	}
}
