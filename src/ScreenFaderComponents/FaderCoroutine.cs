/*
 * Wraps an enumerator so that a coroutine can report when it ends and pass back exceptions.
 * IntCoroutine steps the inner enumerator inside try/catch. Completed lets a poller see that it
 * ended, or rethrows what was caught.
 */
using System;
using System.Collections;
using UnityEngine;

namespace ScreenFaderComponents
{
    /// <summary>
    /// Fader coroutine wrapper. Allows to catch exception inside enumerator and track is this enumerator completed
    /// </summary>
    class FaderCoroutine
    {
        private Boolean completed;
        private Exception exception;
        public Coroutine coroutine;

        public Boolean Completed
        {
            get
            {
                // A caught exception is rethrown on every read, so the polling caller sees the
                // failure rather than the coroutine runner.
                if (exception != null) throw exception;
                return completed;
            }
        }

        /// <summary>
        /// Internal coroutine. Handles exceptions and completed status. Yields until internal enumerator is complete
        /// </summary>
        /// <param name="coroutine">Enumerator coroutine</param>
        /// <returns></returns>
        public IEnumerator IntCoroutine(IEnumerator coroutine)
        {
            while (true)
            {
                try
                {
                    if (coroutine.MoveNext() == false)
                    {
                        completed = true;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                    completed = true;
                    break;
                }

                // C# forbids yield return inside a try that has a catch, so only MoveNext is
                // guarded. The yielded value is forwarded here so inner waits still pause the
                // outer coroutine.
                yield return coroutine.Current;
            }
        }
    }
}
