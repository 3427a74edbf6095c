// Stand-in for Spine's runtime types, written for this project from their callers.
using UnityEngine;

namespace Spine
{
	public class Skeleton
	{
		public Color color = Color.white;

		public void SetColor(Color color)
		{
			this.color = color;
		}
	}

	public class ExposedList<T>
	{
	}

	public class Event
	{
	}

	public class AtlasPage
	{
	}
}
