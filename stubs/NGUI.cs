// Stand-in for the NGUI classes the scripts name (houseadnew's base, its button and delegate lists, and its texture), written from the scripts' calls.
using UnityEngine;

public class UIButtonColor : MonoBehaviour {
}

public class UIButton : UIButtonColor {
}

public class EventDelegate {
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
}
