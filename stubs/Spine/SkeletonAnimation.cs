// Stand-in for Spine's Unity runtime components, written for this project from their callers: they hold their state and draw nothing.
using UnityEngine;
using Spine;

public class SkeletonRenderer : MonoBehaviour
{
	public Skeleton skeleton;

	public Skeleton Skeleton
	{
		get
		{
			if (skeleton == null)
				skeleton = new Skeleton();
			return skeleton;
		}
	}
}

public class SkeletonAnimation : SkeletonRenderer
{
	public float timeScale = 1f;
	public bool loop;

	public string AnimationName { get; set; }
	public float Alpha { get; set; } = 1f;

	public void PlayAnimation(string name, bool loop)
	{
		AnimationName = name;
		this.loop = loop;
	}
}
