// Stand-in for PlayMaker (the state machine plug-in). The graph is scene data: each state sets
// moveMode and sends its action to the object every interval for its duration, then the next
// state follows, round and round, while the FSM is enabled.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
	public class FsmInt
	{
		public int Value;
	}

	public class FsmVariables
	{
		Dictionary<string, FsmInt> ints = new Dictionary<string, FsmInt> ();

		public FsmInt GetFsmInt (string name)
		{
			if (!ints.ContainsKey (name)) ints[name] = new FsmInt ();
			return ints[name];
		}
	}

	[System.Serializable]
	public class FsmState
	{
		public int moveMode;
		public string action;
		public float interval = 1f;
		public float duration = 3f;
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	public HutongGames.PlayMaker.FsmState[] states = new HutongGames.PlayMaker.FsmState[0];
	public HutongGames.PlayMaker.FsmVariables FsmVariables { get; } = new HutongGames.PlayMaker.FsmVariables ();
	int current = -1;
	float stateTime, nextAction;

	void Update ()
	{
		if (states.Length == 0) return;
		stateTime += Time.deltaTime;
		if (current < 0 || stateTime >= states[current].duration) {
			current = (current + 1) % states.Length;
			stateTime = 0f;
			nextAction = 0f;
			FsmVariables.GetFsmInt ("moveMode").Value = states[current].moveMode;
		}
		HutongGames.PlayMaker.FsmState state = states[current];
		if (stateTime >= nextAction && !string.IsNullOrEmpty (state.action)) {
			nextAction += state.interval;
			gameObject.SendMessage (state.action);
		}
	}
}
