/*
 * Plain data for one fader step: the target state, its timing, and either a plain action or a
 * parametrized action with its argument array.
 */
using System;
using ScreenFaderComponents.Actions;
using ScreenFaderComponents.Enumerators;

namespace ScreenFaderComponents
{
    /// <summary>
    /// Task containing information about fading screen state
    /// </summary>
    public class FaderTask
    {
        public FadeState State;
        public float Time;
        public float PostDelay;
        public IAction action;
        public IParametrizedAction pAction;
        public Object[] pActionParameters;
    }
}
