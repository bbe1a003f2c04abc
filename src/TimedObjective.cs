using UnityEngine;
using System;

// Countdown of a timed level, on the "ScoreBoardTimer" object: Value seconds from the restart, shown in "LblTimeValue#".
public class TimedObjective : MonoBehaviour {

	public int Value;			// seconds the timer runs from its restart
	public bool TimeIsUp;

	private float ElapsedTime = 0;
	private bool Running = false;
	private int ShownSeconds = -1;

	public void StartTimer()
	{
		Running = true;
	}

	public void StopTimer()
	{
		Running = false;
	}

	public void RestartTimer()
	{
		ElapsedTime = 0;
		TimeIsUp = false;
	}

	// the time balloon gives Seconds more to play
	public void intElapsedTime(float Seconds)
	{
		ElapsedTime -= Seconds;
		TimeIsUp = ElapsedTime >= Value;
	}

	void Update()
	{
		if (Running && !TimeIsUp)
		{
			ElapsedTime += Time.deltaTime;
			if (ElapsedTime >= Value)
			{
				ElapsedTime = Value;
				TimeIsUp = true;
				Util.WriteLog("TimedObjective: time is up");
			}
		}

		int Seconds = (int) Math.Ceiling(Value - ElapsedTime);
		if (Seconds == ShownSeconds)
			return;
		ShownSeconds = Seconds;
		Util.SetTextMeshText("LblTimeValue#", (Seconds / 60) + ":" + (Seconds % 60).ToString("00"));
	}
}
