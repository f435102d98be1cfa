/*
 * Spawns the player's vehicle from vehicle data at a spawn point and keeps it for the LocalVehicle
 * property. The other overrides defer to the base manager or do nothing, and the virtual lookups
 * return null here so subclasses can supply them.
 */
using UnityEngine;

public class CarGameManager : GameManager
{
	 public Light DirectionalLight; 
	 public Camera MainCamera;
     protected GameObject _localVehicle;    
	 public int LocalTestVehicle = -1;

    protected override void Awake()
    {
        base.Awake();      
    }

    public override void EnableCharacter(bool enable, bool input)
    {
    }

    public virtual TrafficWaypoint GetPlayerVehicleWaypoint()
    {
        return null;
    }

    protected virtual Transform GetSpawnPoint()
    {
        return null;
    }

    bool PossibleCollision(Vector3 pos)
    {
        return false;
    }

    protected virtual void SpawnLocalVehicle(int vehicleID, GameObject spPoint)
    {
        // Any exception while spawning is swallowed, leaving _localVehicle as it was when the
        // failure happened.
        try
        {
            // Spawns at most once; later calls leave the existing vehicle in place.
            if (_localVehicle == null)
            {
				if(WelcomeSheet.HAVE_MAP_CELL  ){
					RaycastHit hit;
					Transform sp = GetSpawnPoint();
					Vector3 p = sp.position;
					// Casts down at most 10 units against layer 12 only. On a hit the spawn point
					// drops to the hit point plus 0.8 up, so a point at y 5 over ground at y 2
					// spawns the vehicle at y 2.8.
					if (Physics.Raycast(p, Vector3.down, out hit, 10f, 1 << 12))
					{
						sp.position = hit.point;
						sp.Translate(0.8f * Vector3.up);
					}
					
					_localVehicle = Instantiate(GameData.GetVehicle(vehicleID).Prefab, sp.position, sp.rotation) as GameObject;
					_localVehicle.SetActive(true);
					// Restores the spawn point so the ground snap does not build up over later
					// spawns.
					sp.position = p;
					Renderer[] renderers = _localVehicle.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in renderers)
					{
						r.useLightProbes = true;
					}
				}else{
					Transform sp =spPoint.transform;
					Vector3 p = sp.position;
					
					_localVehicle = Instantiate(GameData.GetVehicle(vehicleID).Prefab, sp.position, sp.rotation) as GameObject;
					_localVehicle.SetActive(true);
					sp.position = p;
					Renderer[] renderers = _localVehicle.GetComponentsInChildren<Renderer>();
					foreach (Renderer r in renderers)
					{
						r.useLightProbes = true;
					}
					
				}
                // For a wrapper prefab, the tracked vehicle becomes its main object, the listed
                // objects move to the scene root, and the wrapper is destroyed at once.
                ExtractChildObjects ec = _localVehicle.GetComponent<ExtractChildObjects>();
                if (ec != null)
                {
                    _localVehicle = ec.MainObject;
                    foreach (GameObject g in ec.Objects)
                    {
                        g.transform.parent = null;
                    }
                    DestroyImmediate(ec.gameObject);
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

    protected override void Start()
    {
        base.Start();         
    }

    protected override void Update()
    {
        base.Update();
    }

    public GameObject LocalVehicle { get { return _localVehicle; } }
}
