/*
 * A trigger zone that tells the CTS game manager when a player vehicle enters or leaves, and
 * records itself in the static current while triggered. _count tracks the player colliders inside
 * so that a car with several colliders triggers once. Clearing the job or the cargo center forces
 * an untrigger and resets the count.
 */
using UnityEngine;

public class CargoBase : MonoBehaviour
{
    public Transform    Anchor ;
    Job                 _job;
    IWCargoCenter       _cargocenter;
    Transform           _transf;     
    /// <summary>
    /// Number of player colliders currently inside the trigger.
    /// </summary>
    int                 _count;
    CTSGameManager      _cgm;
	void Start ()
	{
		Debug.Log("HHHHIAI  :"+gameObject.name);
	}
	
  /// <summary>
  /// Shared by all instances: the zone that last reported a trigger.
  /// </summary>
  public static  CargoBase current;

  public GameObject PlayerCar;



	public virtual int BaseType()
    {
        return -1;
    }    

    public virtual GameObject DetachCargo()
    {
        return null;
    }
	
	public virtual bool IsVisibleCargo()
	{
		return false;
	}
	
    void OnTriggerEnter(Collider other)
    {
       if (other.GetComponentInParent<IWPlayer>() != null)
        {
		 PlayerCar = other.gameObject;
			print("this._count"+_count + "=============="+ PlayerPrefs.GetInt("Count") );
			// Fires only for the first collider, with a job assigned, and while the FreeCount
			// preference is 0.
			if( _count == 0 && _job != null&&PlayerPrefs.GetInt("FreeCount") == 0){  
                CGM.OnCargoTriggered(true);
                current = this;
			  }
			
			else if(!WelcomeSheet.HAVE_MAP_CELL  ){
				CGM.OnCargoTriggered(true);
                current = this;
			}
			// Counted even when nothing fired, so exits stay in step with entries.
			_count++;   	
        }
    }

    void OnTriggerExit(Collider other)
    {
        // Colliders that a release forgot are not counted out again.
        if (other.GetComponentInParent<IWPlayer>() != null && _count > 0)
        {

            _count --;
            // Untriggers when the last player collider has left, with a map only while a job is assigned.
            if (_count == 0 && (_job != null || !WelcomeSheet.HAVE_MAP_CELL))
            {
                CGM.OnCargoTriggered(false);
                current = null;
            }        
        }
    }

    public virtual void Reset()
    {
        _count = 0;
    }

    public IWCargoCenter CargoCenter
    {
        get
        {
            return _cargocenter;
        }
        set
        {   
            _cargocenter = value;       
            // Dropping the cargo center untriggers and forgets colliders still inside, whether or
            // not this zone is current.
            if (value == null)
            {
                CGM.OnCargoTriggered(false);
                _count = 0;
            }
        }
    }

    public CTSGameManager CGM
    {
        get
        {
            // Looked up once from the global manager and cached; it stays null if that manager is
            // not a CTSGameManager.
            if (_cgm == null)
            {
                _cgm = GameManager.Instance() as CTSGameManager;
            }
            return _cgm;
        }
    }

    public virtual Job Job
    {
        get
        {
            return _job;
        }
        set
        {
            _job = value;
            // Only the current zone untriggers when its job is cleared.
            if (_job == null && current == this)
            {
                CGM.OnCargoTriggered(false);
                _count = 0;
                current = null;
            }
        }
    }

    public Transform Transf
    {
        get
        {
            if (_transf == null)
            {
                _transf = this.transform;
            }
            return _transf;
        }
    }
}
