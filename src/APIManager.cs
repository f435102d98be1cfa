/*
 * An empty component; Game attaches one to the game manager object.
 */
using UnityEngine;

public class APIManager : MonoBehaviour
{
}
