using UnityEngine;

namespace Host
{
	public static partial class Game
	{
		static partial void BuildBoot() { }
	}
}
