// Stand-in for UnityEngine's script attributes (Unity engine), for running the game's scripts outside Unity.
using System;

namespace UnityEngine
{
	/// <summary>Editor only: no effect here.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	/// <summary>Editor only: no effect here.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
