// Stand-in for NGUI, the UI library: the widgets, buttons, toggles, grid, centring, event listener,
// UI camera messages and tweens that the game's scripts call, written from those calls. No drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer = new T[8];
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }
	public void Add(T item)
	{
		if (size == buffer.Length) Array.Resize(ref buffer, size * 2);
		buffer[size++] = item;
	}
	public T Pop()
	{
		T item = buffer[--size];
		buffer[size] = default(T);
		return item;
	}
	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}
	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

public class EventDelegate
{
	public delegate void Callback();
	Callback _callback;
	MonoBehaviour _target;
	string _method;

	public EventDelegate(Callback call) { _callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { _target = target; _method = methodName; }

	public void Execute()
	{
		if (_callback != null) _callback();
		else if (_target != null) Engine.Send(_target, _method, null);
	}
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	/// <summary>
	/// The stub gives the transform's position; NGUI's worldCenter is the middle of the widget's
	/// rectangle, which differs whenever the pivot is not centred.
	/// </summary>
	public Vector3 worldCenter { get { return transform.position; } }
	public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	/// <summary>
	/// Empty in this stub; NGUI's panel recomputes its anchors here.
	/// </summary>
	public void UpdateAnchors() { }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;

	// As in NGUI, a button is enabled while its collider is.
	public bool isEnabled
	{
		get { Collider c = collider; return c == null || c.enabled; }
		set { Collider c = collider; if (c != null) c.enabled = value; UpdateColor(true); }
	}
	/// <summary>
	/// The stub sets the colour at once and ignores instant; NGUI's button tweens to it unless
	/// instant is true.
	/// </summary>
	public void UpdateColor(bool instant)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = isEnabled ? defaultColor : disabledColor;
	}
	void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	static List<UIToggle> all = new List<UIToggle>();
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool _value;

	public UIToggle()
	{
		all.RemoveAll(t => t == null);
		all.Add(this);
	}

	// Turning one toggle of a group on turns the others off; onChange runs for each that changes.
	public bool value
	{
		get { return _value; }
		set
		{
			if (_value == value) return;
			if (value && group != 0)
				foreach (UIToggle t in all.ToArray())
					if (t != null && t != this && t.group == group) t.value = false;
			_value = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
	void OnClick()
	{
		if (!(_value && group != 0)) value = !_value;
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in transform) list.Add(t);
		return list;
	}
	// Lays the children out in a row.
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public Action onFinished;
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		// The stub only records the target and calls onFinished at once; NGUI's version springs
		// the panel to the child and calls onFinished when that motion ends.
		centeredObject = target.gameObject;
		if (onFinished != null) onFinished();
	}
}

public class UIEventListener : MonoBehaviour
{
	public Action<GameObject> onClick;
	public Action<GameObject, bool> onPress;
	public Action<GameObject, Vector2> onDrag;

	public static UIEventListener Get(GameObject go) { return NGUITools.AddMissingComponent<UIEventListener>(go); }
	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
}

public class UICamera : MonoBehaviour
{
	public static RaycastHit lastHit;
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj);
	}
}

public static class NGUITools
{
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null) return null;
		AudioListener listener = UnityEngine.Object.FindObjectOfType<AudioListener>();
		if (listener == null) return null;
		AudioSource source = AddMissingComponent<AudioSource>(listener.gameObject);
		source.PlayOneShot(clip, volume);
		return source;
	}
	public static T FindInParents<T>(GameObject go) where T : Component { return go.GetComponentInParent<T>(); }
	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}
}

// Tweens move from 'from' to 'to' over 'duration' seconds of real time, forward or in reverse; as in a
// scene, a tween plays forward once when it starts.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	protected float _factor;
	int _direction = 1;

	public void PlayForward() { _direction = 1; enabled = true; }
	public void PlayReverse() { _direction = -1; enabled = true; }
	public void ResetToBeginning() { _factor = _direction < 0 ? 1f : 0f; Apply(_factor); }

	void Update()
	{
		if (_direction == 0) return;
		_factor = Mathf.Clamp01(_factor + _direction * Time.unscaledDeltaTime / duration);
		Apply(_factor);
		// At either end the stub stops by setting the direction to 0 and stays enabled; NGUI's
		// tweener disables the component instead.
		if (_factor == 0f || _factor == 1f) _direction = 0;
	}
	protected abstract void Apply(float factor);
}

public class TweenVolume : UITweener
{
	public float from, to = 1f;
	public AudioSource audioSource;

	protected override void Apply(float factor) { audioSource.volume = Mathf.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply(float factor) { transform.localScale = from + (to - from) * factor; }
}
