/*
 * Actions a fader runs when the screen reaches a state: starting a coroutine from an enumerator or
 * by method name, loading a scene, or toggling a logo flag. Each one exposes Completed so the
 * caller can poll it. The coroutine actions keep their FaderCoroutine, so repeated Execute calls
 * start the coroutine only once. Arguments arrive as an untyped object array, and each action
 * checks their count and order itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ScreenFaderComponents.Actions
{
    /// <summary>
    /// Enumerator enumerator action. Executed when screen faded to 'Fading' or to 'Clear'. Supports exceptions in called coroutine
    /// </summary>
    public class EnumeratorCoroutineAction : IParametrizedAction
    {
        /// <summary>
        /// Set on the first Execute; once it is non-null the coroutine is already running and is
        /// not started again.
        /// </summary>
        private FaderCoroutine result;

        public void Execute(params object[] parameters)
        {
            // parameters[0] must be the MonoBehaviour that hosts the coroutine and parameters[1]
            // the enumerator; fewer than two entries are rejected before any cast.
            if (parameters == null || parameters.Length < 2) throw new ArgumentOutOfRangeException();
            MonoBehaviour f = parameters[0] as MonoBehaviour;
            System.Collections.IEnumerator m = parameters[1] as System.Collections.IEnumerator;
            
            if (f == null || m == null) throw new ArgumentNullException();

            if (result == null)
            {
                // start coroutine only at first execution - Execute method is called every frame when 'Execute' task completed
                result = new FaderCoroutine();
 
                // start internal coroutine, it stops when sended enumertor is complete
                result.coroutine = f.StartCoroutine(result.IntCoroutine(m));
            }
            // Action is completed when coroutine is completed
            Completed = result.Completed;
        }

        /// <summary>
        /// Stays false until the wrapped enumerator finishes; if it threw, reading result.Completed
        /// rethrows that exception out of Execute.
        /// </summary>
        public bool Completed { get; set; }
    }



    /// <summary>
    /// Coroutine action. Executed when screen faded to 'Fading' or to 'Clear'
    /// </summary>
    public class CoroutineAction : IParametrizedAction
    {
        private FaderCoroutine result;

        public void Execute(params object[] parameters)
        {
            if(parameters==null || parameters.Length<2) throw new ArgumentOutOfRangeException();
            MonoBehaviour f = parameters[0] as MonoBehaviour;
            String s = parameters[1] as String;
            
            if (f == null || s==null) throw new ArgumentNullException();

            if(result==null)
            {
                // start coroutine only at first execution - Execute method is called every frame when 'Execute' task completed
                result = new FaderCoroutine();
                result.coroutine = f.StartCoroutine(s);
            }
            // Set at once, unlike EnumeratorCoroutineAction, because a coroutine started by name
            // can't be tracked, so the fader does not wait for it to end.
            Completed = true;
        }

        public bool Completed { get; set; }
    }




    /// <summary>
    /// Coroutine action. Executed when screen faded to 'Fading' or to 'Clear'
    /// </summary>
    public class ParametrizedCoroutineAction : IParametrizedAction
    {
        private FaderCoroutine result;

        public void Execute(params object[] parameters)
        {
            if (parameters == null || parameters.Length < 3) throw new ArgumentOutOfRangeException();
            MonoBehaviour f = parameters[0] as MonoBehaviour;
            String s = parameters[1] as String;
            // May be null; it is passed as the single argument to the named coroutine.
            object o = parameters[2];

            if (f == null || s == null) throw new ArgumentNullException();

            if (result == null)
            {
                // start coroutine only at first execution - Execute method is called every frame when 'Execute' task completed
                result = new FaderCoroutine();
                result.coroutine = f.StartCoroutine(s, o);
            }
            Completed = true;
        }

        public bool Completed { get; set; }
    }


    /// <summary>
    /// Load scene action. Executed when screen faded to 'Fading' or to 'Clear'
    /// </summary>
    public class LoadSceneAction : IParametrizedAction
    {
        public void Execute(params object[] args)
        {
            // args[0] is turned into text with ToString, so any object is accepted, but a null
            // first element throws NullReferenceException.
            if (args == null || args.Length==0) throw new ArgumentNullException();

            string scene = args[0].ToString();

            int sceneNumber = 0;
            // A numeric string such as "3" loads build index 3; anything else, such as "Menu", is
            // treated as a scene name.
            if(int.TryParse(scene, out sceneNumber))
            {
                Application.LoadLevel(sceneNumber);
            }
            else
            {
                Application.LoadLevel(scene);
            }

            Completed = true;
        }

        public bool Completed { get; set; }
    }


    /// <summary>
    /// Show logo action. Changes visiblity of logo on last executing fading state.
    /// Example: Screen fades from invisible to visible. In middle of fading logo becomes visible. At end of fading IsLogoVisible = 'True'
    /// Example 2: Screen fades from visible to invisible. In middle of fasing logo becomes invisible. At end of fading IsLogoVisible = 'False'
    /// </summary>
    public class ShowLogoAction : IAction
    {
        public bool Completed { get; set; }
        public void Execute()
        {
            if(Completed)
                return;

            // Each run toggles the flag once; the Completed guard keeps later Execute calls from
            // toggling it again while Completed stays true.
            IsLogoVisible = !IsLogoVisible;

            Completed = true;
        }

        public bool IsLogoVisible { get; protected set; }
    }
}
