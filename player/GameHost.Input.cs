// The host's input commands that go through the plug-in stand-ins (NGUI, FingerGestures, Vuforia), and the screen's description.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Player
{
	public partial class GameHost
	{
		/// <summary>An NGUI press, release and click on the object, and a FingerGestures tap on it when it takes touches or lies on a 3D book's page (the book's clicker takes it).</summary>
		public void Tap(GameObject go)
		{
			if (UICamera.Tap(go) || go.GetComponentInParent<Ui3dBookPage>() != null) FingerGestures.HostTap(go);
		}

		bool ExecutePlugin(string cmd, string arg)
		{
			switch (cmd)
			{
				case "type":
					{
						int sp = arg.IndexOf(' ');
						string name = sp < 0 ? arg : arg.Substring(0, sp), text = sp < 0 ? "" : arg.Substring(sp + 1);
						var go = FindActive(name);
						var input = go == null ? null : go.GetComponentInChildren<UIInput>();
						if (input == null) { Out.WriteLine("no input " + name); return true; }
						input.value = text;
						return true;
					}
				case "swipe":
					{
						var dirs = new Dictionary<string, Vector2> { { "left", new Vector2(-1, 0) }, { "right", Vector2.right }, { "up", Vector2.up }, { "down", new Vector2(0, -1) } };
						Vector2 d;
						if (!dirs.TryGetValue(arg, out d)) { Out.WriteLine("no direction " + arg); return true; }
						FingerGestures.HostSwipe(d);
						return true;
					}
				case "drag":
					FingerGestures.HostDrag(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
					return true;
				case "scan":
					Vuforia.VuforiaHost.Scan(arg);
					return true;
			}
			return false;
		}

		/// <summary>The texts (with their fonts), sprites, buttons and inputs of the object's active children, each named with its parent.</summary>
		static IEnumerable<string> Describe(GameObject root)
		{
			foreach (var t in root.GetComponentsInChildren<Transform>())
			{
				string name = t.parent != null && t != root.transform && t.parent != root.transform ? t.parent.name + "/" + t.name : t.name;
				var label = t.GetComponent<UILabel>();
				if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) yield return "text " + name + ": " + label.text + (label.font != null ? " (font " + label.font.name + ")" : "");
				var sprite = t.GetComponent<UISprite>();
				if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) yield return "sprite " + name + ": " + sprite.spriteName;
				if (t.GetComponent<GuiButton>() != null || t.GetComponent<UIEventListener>() != null || t.GetComponent<Collider>() != null) yield return "button " + name;
				var input = t.GetComponent<UIInput>();
				if (input != null) yield return "input " + name + ": " + input.value;
			}
		}
	}
}
