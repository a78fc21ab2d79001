// Stand-in for the standard CombineChildren script that the game uses but does not hold. Mesh
// combining is the renderer's work, which is not rebuilt, so it is an empty behaviour.
using UnityEngine;

public class CombineChildren : MonoBehaviour
{
}
