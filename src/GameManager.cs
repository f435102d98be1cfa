/*
 * Base game controller held in a static instance. Awake takes the shared LocalPlayer, GameData is
 * found in the scene on first use and then cached, and the empty virtual hooks are for subclasses.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	static GameManager _instance;
	protected LocalPlayer _local;
	GameData _data;

	public static GameManager Instance()
	{
		return _instance;
	}

	protected virtual void Awake()
	{
		_instance = this;
		_local = LocalPlayer.Instance();
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}

	public virtual void EnableCharacter(bool enable, bool input)
	{
	}

	public LocalPlayer Local { get { return _local; } }

	public GameData GameData
	{
		get
		{
			if (_data == null)
			{
				_data = FindObjectOfType<GameData>();
			}
			return _data;
		}
	}
}
