// Stand-in for the Unity engine (not rebuilt): UI Button, Toggle, InputField, Slider (data only; a tap is onClick.Invoke()).
using UnityEngine.Events;

namespace UnityEngine.UI {
	public class Button : MonoBehaviour {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public class Toggle : MonoBehaviour {
		public bool isOn { get; set; } = true;
	}

	public class InputField : MonoBehaviour {
		public string text { get; set; } = "";
	}

	public class Slider : MonoBehaviour { }
}
