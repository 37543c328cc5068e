// Stand-in for the gallery asset's UIEffectTransformRelativeCoords: eases this object's local position, Euler angles and scale away from start values by offsets.
using UnityEngine;

// At timer t each offset is eased from the value it had when it was last set ("from") to the value set ("to"), and added to the start
// value: so setting an offset while the timer is at the duration, then restarting, moves on smoothly from where the object is.
public class UIEffectTransformRelativeCoords : UIEffectTemplate
{
	private Vector3 m_f3StartPosition, m_f3StartEulerAngles, m_f3StartScale;
	private Vector3 m_f3PositionFrom, m_f3PositionTo, m_f3EulerAnglesFrom, m_f3EulerAnglesTo, m_f3ScaleFrom, m_f3ScaleTo;

	public Vector3 startPosition { set { m_f3StartPosition = value; } }

	public Quaternion startRotation { set { m_f3StartEulerAngles = value.eulerAngles; } }

	public Vector3 finalPositionOffset { set { m_f3PositionFrom = Current(m_f3PositionFrom, m_f3PositionTo); m_f3PositionTo = value; } }

	public Vector3 finalEulerAnglesOffset { set { m_f3EulerAnglesFrom = Current(m_f3EulerAnglesFrom, m_f3EulerAnglesTo); m_f3EulerAnglesTo = value; } }

	public Vector3 finalScaleOffset { set { m_f3ScaleFrom = Current(m_f3ScaleFrom, m_f3ScaleTo); m_f3ScaleTo = value; } }

	// The eased offset at the current timer.
	private Vector3 Current(Vector3 from, Vector3 to)
	{
		Vector3 distance = to - from;
		return new Vector3(m_dEasingFunction(from.x, distance.x, m_fTimer, m_fDuration),
			m_dEasingFunction(from.y, distance.y, m_fTimer, m_fDuration),
			m_dEasingFunction(from.z, distance.z, m_fTimer, m_fDuration));
	}

	// The start values are the transform's own at Init, and every offset is zero.
	protected override void InternalInit()
	{
		base.InternalInit();

		m_f3StartPosition = transform.localPosition;
		m_f3StartEulerAngles = transform.localEulerAngles;
		m_f3StartScale = transform.localScale;
		m_f3PositionFrom = m_f3PositionTo = Vector3.zero;
		m_f3EulerAnglesFrom = m_f3EulerAnglesTo = Vector3.zero;
		m_f3ScaleFrom = m_f3ScaleTo = Vector3.zero;
	}

	protected override void EffectUpdate()
	{
		transform.localPosition = m_f3StartPosition + Current(m_f3PositionFrom, m_f3PositionTo);
		transform.localEulerAngles = m_f3StartEulerAngles + Current(m_f3EulerAnglesFrom, m_f3EulerAnglesTo);
		transform.localScale = m_f3StartScale + Current(m_f3ScaleFrom, m_f3ScaleTo);
	}
}
