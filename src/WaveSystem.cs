/*
 * Runs a wave-based enemy spawner: after a warmup countdown it fills up to four groups of enemy
 * prefabs for the current wave and deals each group out, one prefab at a time, to randomly chosen
 * child Spawner queues. Update works as a state machine on warmupTimer and groupTimer, where a
 * timer that drops below zero fires its action once and is reset to zero. Waves 1 to 5 use fixed
 * lists in group 0 only. Later waves draw random enemies by weight into four groups, released
 * after random delays.
 */
using System.Linq;
using UnityEngine;

public class WaveSystem : MonoBehaviour
{
	[System.Serializable]
	public class EnemyInfo
	{
		public GameObject Prefab;
		public float Weight;
	};

	public EnemyInfo SlowWeak;
	public EnemyInfo SlowStrong;
	public EnemyInfo FastWeak;
	public EnemyInfo FastStrong;
	public Transform EnemyParent;
	public FadingText WaveLbl;
	public float MinGroupTime;
	public float MaxGroupTime;
	public float WaveTimeGap;

	Spawner[] spawners;
	int groupIdx;
	public int waveNum;
	float warmupTimer;
	float groupTimer;
	System.Collections.Generic.Queue<GameObject>[] groups;

	void Start()
	{
		spawners = GetComponentsInChildren<Spawner>();
		waveNum = 1;
		warmupTimer = 4;
		groups = new System.Collections.Generic.Queue<GameObject>[4];
		for (int i = 0; i < groups.Length; ++i)
		{
			groups[i] = new System.Collections.Generic.Queue<GameObject>();
		}

		WaveLbl.ShowText("Prepare for Wave 1");
	}

	void Update()
	{
		if (warmupTimer > 0)
		{
			warmupTimer -= Time.deltaTime;
			return;
		}

		if (warmupTimer < 0)
		{
			warmupTimer = 0;
			setupWave();
			groupIdx = 0;
			scatterGroup();
			WaveLbl.ShowText("Wave " + waveNum + " Started!");
		}

		if (groupTimer > 0)
		{
			groupTimer -= Time.deltaTime;
			return;
		}

		if (groupTimer < 0)
		{
			groupTimer = 0;
			scatterGroup();
		}

		if (spawners.All(s => s.Queue.Count == 0))
		{
			if (waveNum < 6) // before endless mode
			{
				// Static waves fill only group 0, so the wave jumps straight to its end check.
				groupIdx = groups.Length;
			}
			else
			{
				++groupIdx;
			}

			if (groupIdx < groups.Length)
			{
				groupTimer = Random.Range(MinGroupTime, MaxGroupTime);
			}
			else
			{
				if (EnemyParent.childCount > 0)
				{
					// Undoing the step means the next frame, with queues still empty, moves back
					// to groups.Length and checks again until EnemyParent has no children left.
					--groupIdx;
					return;
				}

				warmupTimer = WaveTimeGap;
				++waveNum;
				WaveLbl.ShowText("Prepare for Wave " + waveNum);
			}
		}
	}

	void setupWave()
	{
		groups[0].Clear();
		groups[1].Clear();
		groups[2].Clear();
		groups[3].Clear();

		if (waveNum < 6) // static waves
		{
			setupStaticwaves();
			return;
		}

		// Budget example: wave 6 gives 2*30 + 0 = 60, wave 7 gives 72, wave 11 gives 3*30 + 0 =
		// 90.
		int toSpawn = (Mathf.CeilToInt(waveNum / 5f))*30 + ((waveNum-1) % 5) * 12;
		// For wave 8, log2 is 3, so pSlowWeak = 0.425, pFastWeak ≈ 0.244 and pFastStrong ≈ 0.223,
		// which leaves about 0.108 for SlowStrong.
		float pSlowWeak = 0.05f + 1.5f / (Mathf.Log(waveNum, 2) + 1);
		float pFastWeak = (1 - pSlowWeak) * (0.05f + 1.5f / (Mathf.Log(waveNum, 2) + 1));
		float pFastStrong = (1 - pSlowWeak - pFastWeak) * (0.05f +2.5f / (Mathf.Log(waveNum, 2) + 1));

		float[] toSpawnGroup = new float[groups.Length];
		toSpawnGroup[0] = 0.15f * toSpawn;
		toSpawnGroup[1] = 0.25f * toSpawn;
		toSpawnGroup[2] = 0.5f * toSpawn;
		toSpawnGroup[3] = 0.1f * toSpawn;

		for (int i = 0; i < groups.Length; ++i)
		{
			while (toSpawnGroup[i] > 0)
			{
				float value = Random.value;
				EnemyInfo enemy = null;
					
				if (value < pSlowWeak)
				{
					enemy = SlowWeak;
				}
				else if (value < pSlowWeak + pFastWeak)
				{
					enemy = FastWeak;
				}
				else if (value < pSlowWeak + pFastWeak + pFastStrong)
				{
					enemy = FastStrong;
				}
				else
				{
					// The leftover probability goes to SlowStrong.
					enemy = SlowStrong;
				}

				groups[i].Enqueue(enemy.Prefab);
				// A group's budget is spent by enemy Weight rather than by count, so Weight must
				// be positive or this loop never ends.
				toSpawnGroup[i] -= enemy.Weight;
			}
		}
	}

	void setupStaticwaves()
	{
		// 1 slow weak X 10
		// 2 slow weak X 8 + fast weak X 4
		// 3 slow weak X 13 + fast weak X 7
		// 4 slow weak X 15 + fast weak X 5 + fast strong X 5
		// 5 slow weak X 10 + fast weak X 7 + fast strong X 5 + slow strong X 4
		switch (waveNum)
		{
			case 1:
				for (int i = 0; i < 10; ++i) groups[0].Enqueue(SlowWeak.Prefab);
				break;
			case 2:
				for (int i = 0; i < 8; ++i) groups[0].Enqueue(SlowWeak.Prefab);
				for (int i = 0; i < 4; ++i) groups[0].Enqueue(FastWeak.Prefab);
				break;
			case 3:
				for (int i = 0; i < 13; ++i) groups[0].Enqueue(SlowWeak.Prefab);
				for (int i = 0; i < 7; ++i) groups[0].Enqueue(FastWeak.Prefab);
				break;
			case 4:
				for (int i = 0; i < 15; ++i) groups[0].Enqueue(SlowWeak.Prefab);
				for (int i = 0; i < 5; ++i) groups[0].Enqueue(FastWeak.Prefab);
				for (int i = 0; i < 5; ++i) groups[0].Enqueue(FastStrong.Prefab);
				break;
			case 5:
				for (int i = 0; i < 10; ++i) groups[0].Enqueue(SlowWeak.Prefab);
				for (int i = 0; i < 7; ++i) groups[0].Enqueue(FastWeak.Prefab);
				for (int i = 0; i < 5; ++i) groups[0].Enqueue(FastStrong.Prefab);
				for (int i = 0; i < 4; ++i) groups[0].Enqueue(SlowStrong.Prefab);
				break;
		}
	}

	void scatterGroup()
	{
		// Drains the current group fully, and the integer Random.Range excludes spawners.Length,
		// so each index is valid.
		while (groups[groupIdx].Count > 0)
		{
			int idx = Random.Range(0, spawners.Length);
			spawners[idx].Queue.Enqueue(groups[groupIdx].Dequeue());
		}
	}
}
