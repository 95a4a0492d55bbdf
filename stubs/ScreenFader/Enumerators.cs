// Stand-in for the Screen Fader asset's core: the fading enums.
namespace ScreenFaderComponents.Enumerators
{
	/// <summary>What a fader step does, and what the fader is doing now (None when idle).</summary>
	public enum FadeState { None, In, Out, Execute }

	/// <summary>In: the screen gets covered. Out: the screen gets clear.</summary>
	public enum FadeDirection { In, Out }
}
