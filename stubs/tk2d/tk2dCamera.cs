// Stand-in for 2D Toolkit's camera and sprite collection, written for this project from its callers: bare types.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
