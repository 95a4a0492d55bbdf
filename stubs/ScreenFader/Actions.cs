// Stand-in for the Screen Fader asset's core: the action interfaces that the asset's actions (src/ScreenFaderComponents/Actions) implement.
namespace ScreenFaderComponents.Actions
{
	/// <summary>A step run every frame by the fader until Completed.</summary>
	public interface IAction
	{
		bool Completed { get; set; }
		void Execute();
	}

	/// <summary>A step run every frame with its parameters by the fader until Completed.</summary>
	public interface IParametrizedAction
	{
		bool Completed { get; set; }
		void Execute(params object[] parameters);
	}
}
