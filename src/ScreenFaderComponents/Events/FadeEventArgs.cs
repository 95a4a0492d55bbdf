/*
 * Event payload that carries only the direction of the fade that raised it.
 */
using System;
using ScreenFaderComponents.Enumerators;

namespace ScreenFaderComponents.Events
{
    /// <summary>
    /// Fader event arguments container
    /// </summary>
    public class FadeEventArgs : EventArgs
    {
        public FadeDirection Direction;
    }
}
