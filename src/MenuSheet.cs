/*
 * Base for the menu pages MenuManager switches between. Activating shows the object and starts a
 * fade-in, and the page counts as visible only once the fade ends. Awake finds the shared player,
 * game data and manager references for subclasses.
 */
using UnityEngine;

public class MenuSheet : MonoBehaviour
{
	public float FadeTime = 0.3f;

	protected LocalPlayer _local;
	protected GameData _data;
	protected MenuManager _manager;
	protected bool _sheetVisible;

	/// <summary>
	/// -1 means no fade is running; 0 means the sheet was just activated.
	/// </summary>
	float _fade = -1f;

	protected virtual void Awake()
	{
		_local = LocalPlayer.Instance();
		_data = FindObjectOfType<GameData>();
		_manager = FindObjectOfType<MenuManager>();
	}

	// The fade starts on the frame after activation, so a sheet's own ActivateSheet runs first.
	protected virtual void Update()
	{
		if (_fade < 0f)
		{
			return;
		}
		if (_fade == 0f)
		{
			OnFadeInStarted();
		}
		_fade += Time.unscaledDeltaTime;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			// With FadeTime 0.3, alpha is 0.5 after 0.15 s of real time; unscaled time keeps it
			// moving while the game is paused.
			panel.alpha = Mathf.Clamp01(_fade / FadeTime);
		}
		if (_fade >= FadeTime)
		{
			_fade = -1f;
			OnFadeInCompleted();
		}
	}

	public virtual void ActivateSheet()
	{
		gameObject.SetActive(true);
		_fade = 0f;
	}

	public virtual void DeactivateSheet()
	{
		_sheetVisible = false;
		// Cancels a fade that is still running.
		_fade = -1f;
		gameObject.SetActive(false);
	}

	public virtual void OnNextButton()
	{
	}

	public virtual void OnFadeInStarted()
	{
	}

	public virtual void OnFadeInCompleted()
	{
		_sheetVisible = true;
	}
}
