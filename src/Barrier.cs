using UnityEngine;

//Marks a shield's collider object (named "Barrier"), which stops beams and absorbs shots
public class Barrier : MonoBehaviour
{
}
