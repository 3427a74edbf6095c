/*
 * Declares a bone-update delegate, plus a contract exposing a skeleton, LateUpdate and three
 * bone-update events.
 */
using UnityEngine;
using Spine;

public delegate void UpdateBonesDelegate (SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation
{	
	event UpdateBonesDelegate UpdateLocal;
	event UpdateBonesDelegate UpdateWorld;
	event UpdateBonesDelegate UpdateComplete;
	
	void LateUpdate ();
	
	Skeleton Skeleton { get; }
}
