// Stand-in for the Screen Fader asset's core: the IFader chain and the kept fader singleton that runs its queued steps one after another.
using System;
using System.Collections;
using System.Collections.Generic;
using ScreenFaderComponents;
using ScreenFaderComponents.Actions;
using ScreenFaderComponents.Enumerators;
using UnityEngine;

public interface IFader
{
	/// <summary>Queues covering the screen over the given seconds.</summary>
	IFader FadeIn(float time);
	/// <summary>Queues clearing the screen over the given seconds.</summary>
	IFader FadeOut(float time);
	/// <summary>Queues running the enumerator as a coroutine of owner; the next step waits until it has finished.</summary>
	IFader StartCoroutine(MonoBehaviour owner, IEnumerator routine);
	/// <summary>Queues a one-second fade in the given direction.</summary>
	void Fade(FadeDirection direction);
	FadeState State { get; }
}

/// <summary>
/// The fader: a component on a kept object (DontDestroyOnLoad), so a chain goes on across Application.LoadLevel.
/// Steps run in the order queued; each frame the current step advances (fades on unscaled time, so a paused game
/// still fades) and a finished step hands over to the next one on the following frame.
/// </summary>
public abstract class Fader : MonoBehaviour, IFader
{
	static Fader instance;

	/// <summary>The fader in the world, or a new DefaultScreenFader on a kept object when there is none.</summary>
	public static IFader Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (Fader)FindObjectOfType(typeof(Fader));
				if (instance == null) instance = new GameObject("ScreenFader").AddComponent<DefaultScreenFader>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	readonly Queue<FaderTask> tasks = new Queue<FaderTask>();
	FaderTask current;
	/// <summary>Cover of the screen, 0 clear to 1 covered. A new fader starts covered, as the player starts on a black screen.</summary>
	protected float alpha = 1f;

	public FadeState State { get { return current != null ? current.State : FadeState.None; } }

	public IFader FadeIn(float time)
	{
		tasks.Enqueue(new FaderTask { State = FadeState.In, Time = time });
		return this;
	}

	public IFader FadeOut(float time)
	{
		tasks.Enqueue(new FaderTask { State = FadeState.Out, Time = time });
		return this;
	}

	public IFader StartCoroutine(MonoBehaviour owner, IEnumerator routine)
	{
		tasks.Enqueue(new FaderTask { State = FadeState.Execute, pAction = new EnumeratorCoroutineAction(), pActionParameters = new object[] { owner, routine } });
		return this;
	}

	public void Fade(FadeDirection direction)
	{
		if (direction == FadeDirection.In) FadeIn(1f); else FadeOut(1f);
	}

	void Update()
	{
		if (current == null)
		{
			if (tasks.Count == 0) return;
			current = tasks.Dequeue();
		}
		bool done;
		try { done = Advance(current, Time.unscaledDeltaTime); }
		catch (Exception e)
		{
			// a step whose enumerator threw is dropped so the chain goes on; the throw is kept with the scripts' exceptions
			Engine.Report(e);
			done = true;
		}
		if (done) current = null;
	}

	bool Advance(FaderTask task, float dt)
	{
		switch (task.State)
		{
			case FadeState.In:
				alpha = task.Time > 0f ? Mathf.Min(1f, alpha + dt / task.Time) : 1f;
				return alpha >= 1f;
			case FadeState.Out:
				alpha = task.Time > 0f ? Mathf.Max(0f, alpha - dt / task.Time) : 0f;
				return alpha <= 0f;
			default:
				if (task.action != null) task.action.Execute();
				if (task.pAction != null) task.pAction.Execute(task.pActionParameters);
				return (task.action == null || task.action.Completed) && (task.pAction == null || task.pAction.Completed);
		}
	}
}
