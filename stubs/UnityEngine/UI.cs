// Stand-in for Unity UI (UnityEngine.UI's Text, Slider, Image; EventSystems' UIBehaviour; Events' UnityAction): they keep the values the game sets.
namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}

namespace UnityEngine.UI
{
	public class Text : UnityEngine.EventSystems.UIBehaviour
	{
		public string text = "";
	}

	public class Image : UnityEngine.EventSystems.UIBehaviour { }

	public class Slider : UnityEngine.EventSystems.UIBehaviour
	{
		[SerializeField] float m_Value;
		/// <summary>The slider's value, kept between 0 and 1.</summary>
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}
}
