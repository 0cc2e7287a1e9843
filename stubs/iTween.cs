// Small working replacement for iTween (move, scale and rotate tweens, linear easing), written from the scripts' calls.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class iTween : MonoBehaviour {
	static List<iTween> tweens = new List<iTween>();

	// Frames of 0.02 s add up a little short in floats, so a step this close counts as reached.
	const float margin = 0.0001f;

	string type;
	Hashtable args;
	string tweenName;
	string oncomplete;
	float delay;
	float time;
	float elapsed;
	bool isLocal;
	bool started;
	bool hasTarget;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash (params object[] args) {
		Hashtable table = new Hashtable();
		// An odd last argument is dropped here, while iTween's Hash logs an error and returns null
		// when the count is odd.
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[((string)args[i]).ToLower()] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		Launch(target, "move", args);
	}

	public static void MoveTo (GameObject target, Vector3 position, float time) {
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveFrom (GameObject target, Vector3 position, float time) {
		Vector3 home = target.transform.position;
		target.transform.position = position;
		MoveTo(target, Hash("position", home, "time", time));
	}

	public static void MoveAdd (GameObject target, Vector3 amount, float time) {
		Launch(target, "moveadd", Hash("amount", amount, "time", time));
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Launch(target, "scale", args);
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time) {
		ScaleTo(target, Hash("scale", scale, "time", time));
	}

	public static void ScaleFrom (GameObject target, Vector3 scale, float time) {
		Vector3 home = target.transform.localScale;
		target.transform.localScale = scale;
		ScaleTo(target, Hash("scale", home, "time", time));
	}

	public static void RotateTo (GameObject target, Hashtable args) {
		Launch(target, "rotate", args);
	}

	public static void StopByName (string name) {
		foreach (iTween tween in tweens.ToArray()) {
			if (tween.tweenName == name) {
				tweens.Remove(tween);
				tween.enabled = false;
				Destroy(tween);
			}
		}
	}

	static void Launch (GameObject target, string type, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.tweenName = (string)args["name"];
		tween.oncomplete = (string)args["oncomplete"];
		tween.delay = Number(args, "delay", 0);
		// A missing time gives 0 here, so the tween ends on its first frame after the delay;
		// iTween's default time is one second.
		tween.time = Number(args, "time", 0);
		tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		tweens.Add(tween);
	}

	static float Number (Hashtable args, string key, float value) {
		if (args.ContainsKey(key)) {
			return System.Convert.ToSingle(args[key]);
		}
		return value;
	}

	void Update () {
		elapsed += Time.deltaTime;
		if (elapsed + margin < delay) {
			return;
		}
		if (!started) {
			started = true;
			ReadStart();
		}
		float t = 1;
		if (time > 0 && elapsed - delay + margin < time) {
			t = (elapsed - delay) / time;
		}
		if (hasTarget) {
			Apply(from + (to - from) * t);
		}
		if (t >= 1) {
			tweens.Remove(this);
			if (oncomplete != null) {
				gameObject.SendMessage(oncomplete);
			}
			Destroy(this);
		}
	}

	void ReadStart () {
		hasTarget = true;
		if (type == "move") {
			from = isLocal ? transform.localPosition : transform.position;
			hasTarget = ReadTarget("position");
		} else if (type == "moveadd") {
			from = transform.position;
			to = from + (Vector3)args["amount"];
		} else if (type == "scale") {
			from = transform.localScale;
			hasTarget = ReadTarget("scale");
		} else if (type == "rotate") {
			from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
			Vector3 end = (Vector3)args["rotation"];
			to = new Vector3(from.x + Turn(from.x, end.x), from.y + Turn(from.y, end.y), from.z + Turn(from.z, end.z));
		}
	}

	bool ReadTarget (string key) {
		to = from;
		if (args.ContainsKey(key)) {
			to = (Vector3)args[key];
			return true;
		}
		to.x = Number(args, "x", from.x);
		to.y = Number(args, "y", from.y);
		to.z = Number(args, "z", from.z);
		return args.ContainsKey("x") || args.ContainsKey("y") || args.ContainsKey("z");
	}

	static float Turn (float from, float to) {
		float turn = (to - from) % 360;
		if (turn > 180) {
			turn -= 360;
		} else if (turn < -180) {
			turn += 360;
		}
		return turn;
	}

	void Apply (Vector3 value) {
		if (type == "scale") {
			transform.localScale = value;
		} else if (type == "rotate") {
			if (isLocal) {
				transform.localEulerAngles = value;
			} else {
				transform.eulerAngles = value;
			}
		} else if (isLocal) {
			transform.localPosition = value;
		} else {
			transform.position = value;
		}
	}

	void OnDestroy () {
		tweens.Remove(this);
	}
}
