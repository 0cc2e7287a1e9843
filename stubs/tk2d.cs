// Small working replacement for 2D Toolkit's UI items, buttons, text meshes, sprites and animator, written from the scripts' calls.
using UnityEngine;
using System.Collections.Generic;

public class tk2dUIItem : MonoBehaviour {
	public event System.Action OnClick;

	public void Click () {
		if (enabled && gameObject.activeInHierarchy && OnClick != null) {
			OnClick();
		}
	}
}

public class tk2dButton : MonoBehaviour {
	public delegate void ButtonHandlerDelegate(tk2dButton source);
	public event ButtonHandlerDelegate ButtonDownEvent;
	public event ButtonHandlerDelegate ButtonUpEvent;

	public void Press () {
		if (enabled && gameObject.activeInHierarchy && ButtonDownEvent != null) {
			ButtonDownEvent(this);
		}
	}

	public void Release () {
		if (enabled && gameObject.activeInHierarchy && ButtonUpEvent != null) {
			ButtonUpEvent(this);
		}
	}
}

public class tk2dUIToggleButton : MonoBehaviour {
	public GameObject onStateGO;
	public GameObject offStateGO;
	public bool isOn;
	public event System.Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn {
		get { return isOn; }
		set {
			if (value == isOn) {
				return;
			}
			isOn = value;
			if (onStateGO != null) {
				onStateGO.active = isOn;
			}
			if (offStateGO != null) {
				offStateGO.active = !isOn;
			}
			if (OnToggle != null) {
				OnToggle(this);
			}
		}
	}

	public void Click () {
		if (enabled && gameObject.activeInHierarchy) {
			IsOn = !IsOn;
		}
	}
}

public class tk2dTextMesh : MonoBehaviour {
	public string text;

	/// <summary>
	/// Commit does nothing here and text is only a plain field, while 2D Toolkit's Commit rebuilds
	/// the mesh from the text.
	/// </summary>
	public void Commit () {
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dSprite : MonoBehaviour {
	static List<string> spriteNames = new List<string>();

	public Color color = Color.white;
	public int spriteId;

	public int GetSpriteIdByName (string name) {
		if (!spriteNames.Contains(name)) {
			spriteNames.Add(name);
		}
		return spriteNames.IndexOf(name);
	}
}

public class tk2dTiledSprite : tk2dSprite {
	public Vector2 dimensions;
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string playing;

	public void Play (string clip) {
		playing = clip;
	}

	public void Stop () {
		playing = null;
	}
}

public class tk2dUIManager : MonoBehaviour {
}

public class tk2dUIAudioManager {
	public static tk2dUIAudioManager Instance = new tk2dUIAudioManager();

	public bool soundOn = true;

	public void SetSound (bool isOn) {
		soundOn = isOn;
	}
}
