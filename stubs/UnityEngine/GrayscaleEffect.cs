// A stand-in for the Unity engine's Standard Assets image effect that turns the camera's image grey.
// Nothing is drawn here: it is a plain Behaviour whose enabled flag the game sets.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
